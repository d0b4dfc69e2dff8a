/*
 * Fades the splash object out after a delay. Start waits three seconds, then lowers its renderer's
 * material alpha a fixed step each frame until it is transparent. The other two coroutines fade an
 * object out or in the same way, then destroy it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class splashScreen : MonoBehaviour {
	
	float fadeTime = 1.5f;
	
	void Start()
	{
		StartCoroutine( WaitForSecondsThenFadeOutGameObject ( 3, gameObject ) );
	}
	
	IEnumerator FadeOutGameObject ( GameObject x ) {
		
		Renderer r = x.GetComponent<Renderer>();

		if (r != null)
		{
			Color color = r.material.color;

			while ( r != null && color.a > 0f ) {
				
				// The step is applied per frame, not per second, so fading from alpha 1 takes 50
				// frames at any frame rate.
				color.a -= 0.02f;

				r.material.color = color;

				yield return null;
			}
		}
		
		Destroy(x);
	}
	
	IEnumerator WaitForSecondsThenFadeOutGameObject ( float time, GameObject x  ) {
		
		yield return new WaitForSeconds(time);

		Renderer r = x.GetComponent<Renderer>();
		
		if (r != null)
		{
			Color color = r.material.color;
			
			while ( r != null && color.a > 0f ) {
				
				color.a -= 0.02f;
				
				r.material.color = color;
				
				yield return null;
			}
		}
	}
	
	IEnumerator FadeInGameObject ( GameObject x ) {
		
		Renderer r = x.GetComponent<Renderer>();
		
		if (r != null)
		{
			Color color = r.material.color;
			
			while ( r != null && color.a < .9f) {
				
				color.a += 0.02f;
				
				r.material.color = color;
				
				yield return null;
			}			
			
			// The loop stops at 0.9, so this snaps alpha to exactly 1.
			if (r != null && color.a < 1f)
			{
				color.a = 1f;
				
				r.material.color = color;
			}
		}
		
		Destroy(x);
	}
}
