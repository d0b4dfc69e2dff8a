using UnityEngine;

/// <summary>
/// Flags screens narrower than 16:10, e.g. 1.5 / 1.6 = 0.94, which is below 1.
/// </summary>
public class CameraAdjust2 : MonoBehaviour {
	// Use this for initialization
	void Start () {
		float target16by10 = 1.6f;
		
		/* determine the game window's current target aspect ratio */
		float windowaspect = (float)Screen.width / (float)Screen.height;
		
		/* current viewport height should be scaled by this amount */
		float scale16by10 = windowaspect / target16by10;
		
        if (scale16by10 < 1.0f) {
        	// is 16x10
        	GameModel.Instance.is16x10 = true;
        }
	}
}
