using UnityEngine;

/// <summary>
/// Damage is low because each attack fires a burst of three bullets.
/// </summary>
public class StingerAI : EnemyAI {
	// Use this for initialization
	public override void Start () {
		base.Start ();
		_distanceAway = 6.0f;
		_attackRate = 1.0f;
		_runSpeed = 5.0f;
		_walkSpeed = 5.0f;
		_attackDamage = 7 + GameModel.Instance.WaveBonus ();
		SetMaxHealth (50 + GameModel.Instance.WaveBonus ());
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
	}
}
