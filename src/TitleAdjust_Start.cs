/*
 * Applies the same narrow-screen width fix, then loads the "LastStand" scene additively and shows
 * the load progress as a percentage. Once loading completes, it destroys the title and then
 * itself.
 */
using UnityEngine;
using System.Collections;

public class TitleAdjust_Start : MonoBehaviour {
    public GameObject Title;
    public TextMesh Loading;

	void Start () {
		float targetaspect = 16.0f/9.0f;
		float windowaspect = (float)Screen.width/ (float)Screen.height;
		if (windowaspect / targetaspect < 1.0f) {
			this.gameObject.transform.localScale = new Vector3(0.95f, 1f, 1f);
		}
        StartCoroutine(LoadGame());
	}

    IEnumerator LoadGame() {
        AsyncOperation async = Application.LoadLevelAdditiveAsync("LastStand");
        Debug.Log(async.progress);
        // Polls progress every frame until it reaches 0.99; 0.456 shows "Loading: 46%". Yielding
        // the operation afterwards waits for it to finish.
        while (async.progress < 0.99) {
            Loading.text = "Loading: " + Mathf.Round(async.progress * 100) + "%";
            yield return false;
        }
        yield return async;
        Destroy(Title);
        Destroy(gameObject);
    }
}
