using UnityEngine;

public class Col : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Logs every 2D collision this object receives.
	/// </summary>
	void OnCollisionEnter2D(Collision2D coll) {
		Debug.Log ("Hit");
	}
}
