/*
 * Deals a fixed 60 damage to any enemy or player when the tail first touches it.
 */
using UnityEngine;

public class BunyipTail : MonoBehaviour {
	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "Enemy") {
			coll.transform.GetComponent<EnemyAI> ().ReduceHealth (60f);
		} else if (coll.gameObject.tag == "Player") {
			coll.transform.GetComponent<PlayerHealth> ().ReduceHealth (60f);
		}
	}
}
