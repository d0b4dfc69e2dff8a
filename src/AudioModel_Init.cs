/*
 * Hands the clip arrays assigned in the inspector to the AudioModel singleton at startup and then
 * starts the title music. After each array is handed over, it is cleared and the field is set to
 * null. For the two effect lists, a null or empty array logs an error and pauses the editor
 * through Debug.Break. For the track list, only a null array does.
 */
using UnityEngine;

public class AudioModel_Init : MonoBehaviour {
	public AudioClip[] soundEffects;
	public AudioClip[] soundEffects_enemies;
	public AudioClip[] soundTracks;

	void Start () {
		if (soundEffects_enemies == null || soundEffects_enemies.Length == 0) {
			Debug.LogError ("NO SOUND EFFECTS LISTED");
			Debug.Break ();
		} else {
			AudioModel.Instance.SetSoundEffects_Enemy (soundEffects_enemies);
			System.Array.Clear (soundEffects_enemies, 0, soundEffects_enemies.Length);
			soundEffects_enemies = null;
		}

		if (soundEffects == null || soundEffects.Length == 0) {
			Debug.LogError ("NO SOUND EFFECTS LISTED");
			Debug.Break ();
		} else {
			AudioModel.Instance.SetSoundEffects (soundEffects);
			System.Array.Clear (soundEffects, 0, soundEffects.Length);
			soundEffects = null;
		}


		if (soundTracks == null) {
			Debug.LogError ("NO SOUND EFFECTS LISTED");
			Debug.Break ();
		} else {
			AudioModel.Instance.SetSoundTracks (soundTracks);
			System.Array.Clear (soundTracks, 0, soundTracks.Length);
			soundTracks = null;
		}

		AudioModel.Instance.PlayMusic (AudioModel.Instance.GetTrackByName("Last_Stand_Title"));
	}

}
