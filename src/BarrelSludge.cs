using UnityEngine;

/// <summary>
/// Stat block only; movement and attack come from EnemyAI.
/// </summary>
public class BarrelSludge : EnemyAI {
	// Use this for initialization
	public override void Start () {
		base.Start ();
		_distanceAway = 4.0f;
		_attackRate = 2.0f;
		// Damage and health scale with the wave bonus, e.g. bonus 5 gives 45 damage and 45 health.
		_attackDamage = 40 + GameModel.Instance.WaveBonus ();
		_runSpeed = 2.0f;
		_walkSpeed = 1.7f;
		SetMaxHealth (40 + GameModel.Instance.WaveBonus ());
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
	}
}
