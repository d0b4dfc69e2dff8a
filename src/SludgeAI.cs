/*
 * Sets the Sludge's stats, with health of 20 plus the wave bonus; all of its behaviour comes from
 * the shared base.
 */
using UnityEngine;

public class SludgeAI : EnemyAI {
	public override void Start () {
		base.Start ();
		_distanceAway = 4.0f;
		_attackRate = 2.0f;
		_attackDamage = 30 + GameModel.Instance.WaveBonus ();
		_runSpeed = 2.5f;
		_walkSpeed = 2.0f;
		SetMaxHealth (20 + GameModel.Instance.WaveBonus ());
	}

	public override void Update () {
		base.Update ();
	}
}
