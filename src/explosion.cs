/*
 * Queues the expiration sound after 0.4 seconds and destroys itself at that time.
 */
using UnityEngine;

public class explosion : MonoBehaviour {

	// Use this for initialization
	void Start () {
		AudioModel.Instance.WaitForSecondsThenPlayFX(0.4f,AudioModel.Instance.GetEffectByName("Expiration"));
		Destroy(gameObject, 0.4f);
	}
}
