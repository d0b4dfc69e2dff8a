/*
 * An enemy that stays put and whose stats grow with the wave bonus. While the player is farther
 * than 5 units it spins in place; within range it turns to face the player and calls the shared
 * Attack.
 */
using UnityEngine;

public class AntlionAI : EnemyAI {
	// Use this for initialization
	public override void Start () {
		base.Start ();
		_distanceAway = 5.0f;
		_attackRate = 2.0f;
		_attackDamage = 90 + GameModel.Instance.WaveBonus ();
		_runSpeed = 0.0f;
		_walkSpeed = 0.0f;
		SetMaxHealth (70 + GameModel.Instance.WaveBonus () * 2);
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
		if (GameModel.Instance.isGamePaused) {
			return;
		}
		float distance = Vector3.Distance (transform.position, Player.transform.position);

		if (distance > _distanceAway) {
			transform.Rotate (Vector3.forward * -1.1f);
		} else {
			Vector3 targ = Player.transform.position - transform.position;
			// Atan2 of the offset gives the heading in degrees, e.g. an offset of (0, 1) yields
			// 90.
			float angle =  Mathf.Atan2(targ.y, targ.x)* Mathf.Rad2Deg;

			// Rotating.
			transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);

			// Attack
			Attack ();
		}
	}
}
