using UnityEngine;

/// <summary>
/// Besides its close attack, EnemyAI makes this enemy fire while far away.
/// </summary>
public class BristleBeeAI : EnemyAI {
	// Use this for initialization
	public override void Start () {
		base.Start ();
		_distanceAway = 5.0f;
		_attackRate = 2.0f;
		_attackDamage = 50 + GameModel.Instance.WaveBonus ();
		_runSpeed = 2.0f;
		_walkSpeed = 1.0f;
		// Low base health of 10, so wave bonus makes up most of it later on.
		SetMaxHealth (10 + GameModel.Instance.WaveBonus ());
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
	}
}
