using UnityEngine;

/// <summary>
/// Fast melee enemy: 1.25 s attacks and the same walk and run speed.
/// </summary>
public class DeathwaspAI : EnemyAI {
	// Use this for initialization
	public override void Start () {
		base.Start ();
		_distanceAway = 3.5f;
		_attackRate = 1.25f;
		_attackDamage = 60 + GameModel.Instance.WaveBonus ();
		_runSpeed = 4.5f;
		_walkSpeed = 4.5f;
		SetMaxHealth (30 + GameModel.Instance.WaveBonus ());
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
	}
}
