/*
 * Narrows this object to 95% width when the screen is narrower than 16:9.
 */
using UnityEngine;

public class TitleAdjust : MonoBehaviour {

	void Start () {
		float targetaspect = 16.0f/9.0f;
		float windowaspect = (float)Screen.width/ (float)Screen.height;
		if (windowaspect / targetaspect < 1.0f) {
			this.gameObject.transform.localScale = new Vector3(0.95f, 1f, 1f);
		}
	}
}
