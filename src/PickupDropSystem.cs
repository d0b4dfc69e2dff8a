using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Leaves a volt where an enemy dies and, on a roll against DropChance, one pickup beside it.
/// Everything dropped is kept, so a reset can clear what still lies about.
/// </summary>
public class PickupDropSystem : MonoBehaviour {
	public static PickupDropSystem instance;

	public GameObject Volt;
	// Pickups handled on contact with the player: tags Shield, Shot, Speed and Medkit, and WeaponPickup.
	public GameObject[] Pickups;
	public float DropChance = 0.25f;

	private List<GameObject> _dropped = new List<GameObject> ();

	void Awake () {
		instance = this;
	}

	public void DropLoot (Vector3 position) {
		_dropped.Add (Instantiate (Volt, position, Quaternion.identity) as GameObject);

		if (Random.Range (0f, 1f) < DropChance) {
			// Beside the volt, so both can be seen and picked up.
			_dropped.Add (Instantiate (Pickups [Random.Range (0, Pickups.Length)], position + new Vector3 (1.2f, 0f, 0f), Quaternion.identity) as GameObject);
		}
	}

	public void RESET () {
		// Picked up ones are already destroyed and compare as null.
		for (int i = 0; i < _dropped.Count; i++) {
			if (_dropped [i] != null) {
				Destroy (_dropped [i]);
			}
		}
		_dropped.Clear ();
	}
}
