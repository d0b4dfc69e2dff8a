using UnityEngine;

/// <summary>
/// Heavy melee enemy with the highest base health of the regular enemies.
/// </summary>
public class DwearianAI : EnemyAI {
	// Use this for initialization
	public override void Start () {
		base.Start ();
		_distanceAway = 3.5f;
		_attackRate = 1.5f;
		_attackDamage = 80 + GameModel.Instance.WaveBonus ();
		_runSpeed = 3.0f;
		_walkSpeed = 2.5f;
		SetMaxHealth (90 + GameModel.Instance.WaveBonus ());
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
	}
}
