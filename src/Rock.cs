using UnityEngine;

public class Rock : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/////////////////////
	///Collision scan///
	///////////////////
	void OnCollisionEnter2D(Collision2D coll) {
		// Tag must match the spelling "Enviroment" exactly or rocks are never removed.
		if (coll.gameObject.tag == "Enviroment") {
			
			Debug.Log("DELETE");
			if (gameObject) //Null support
				Destroy(gameObject);
		}
	}
}
