/*
 * Adds one volt and removes itself when an object named Player collides.
 */
using UnityEngine;

public class VoltScript : MonoBehaviour {

	void OnCollisionEnter2D(Collision2D col) {
		if(col.gameObject.name == "Player") {
			GameModel.Instance.volts++;
			Destroy(gameObject);
		}
		
	}

}
