/*
 * Runs a ten-second shield whose ten bar sprites disappear one per second while the bar follows
 * the player. ActivateShield shows all the sprites, sets ShieldIsActive and starts the countdown
 * at 10. Update then counts down while the game is unpaused, and once the timer goes below zero it
 * hides the last sprite, clears the flag and parks the timer at -1. PlayerHealth reads
 * ShieldIsActive to skip damage.
 */
using UnityEngine;

public class ShieldBar : MonoBehaviour {
    public GameObject Player;
    public SpriteRenderer[] ShieldBarSprites;

    public bool ShieldIsActive;
    /// <summary>
    /// Any value above -1 counts as running. Starting at -0.1 means the first unpaused Update hides
    /// all ten sprites and settles the timer at -1, so the bar starts hidden.
    /// </summary>
    private float _countdownTimer = -0.1f;

    void Start() {
        if (Player == null) {
            Debug.LogWarning("No Player!");
        }
    }

	void Update () {
        if (GameModel.Instance.isGamePaused) {
            return;
        }

        if (Player == null) {
            Player = GameObject.Find("Player");
        }
        if (_countdownTimer > -1.0f) {
            if (Player != null) {
                transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y, transform.position.z);
            }
            _countdownTimer -= Time.deltaTime;
            // Sprite i hides once the timer drops below 9 minus i; at 6.5 seconds left, sprites 0
            // to 2 are hidden. ShieldBarSprites needs at least ten entries.
            if (ShieldBarSprites[0].gameObject.activeSelf && _countdownTimer < 9.0f) {
                ShieldBarSprites[0].gameObject.SetActive(false);
            }
            if (ShieldBarSprites[1].gameObject.activeSelf && _countdownTimer < 8.0f) {
                ShieldBarSprites[1].gameObject.SetActive(false);
            }
            if (ShieldBarSprites[2].gameObject.activeSelf && _countdownTimer < 7.0f) {
                ShieldBarSprites[2].gameObject.SetActive(false);
            }
            if (ShieldBarSprites[3].gameObject.activeSelf && _countdownTimer < 6.0f) {
                ShieldBarSprites[3].gameObject.SetActive(false);
            }
            if (ShieldBarSprites[4].gameObject.activeSelf && _countdownTimer < 5.0f) {
                ShieldBarSprites[4].gameObject.SetActive(false);
            }
            if (ShieldBarSprites[5].gameObject.activeSelf && _countdownTimer < 4.0f) {
                ShieldBarSprites[5].gameObject.SetActive(false);
            }
            if (ShieldBarSprites[6].gameObject.activeSelf && _countdownTimer < 3.0f) {
                ShieldBarSprites[6].gameObject.SetActive(false);
            }
            if (ShieldBarSprites[7].gameObject.activeSelf && _countdownTimer < 2.0f) {
                ShieldBarSprites[7].gameObject.SetActive(false);
            }
            if (ShieldBarSprites[8].gameObject.activeSelf && _countdownTimer < 1.0f) {
                ShieldBarSprites[8].gameObject.SetActive(false);
            }
            if (ShieldBarSprites[9].gameObject.activeSelf && _countdownTimer < 0.0f) {
                ShieldBarSprites[9].gameObject.SetActive(false);
                ShieldIsActive = false;
                _countdownTimer = -1.0f;
            }
        }
	}

    public void ActivateShield() {
        if (Player != null) {
            transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y, transform.position.z);
        }
        for (int i = 0; i < ShieldBarSprites.Length; i++) {
            ShieldBarSprites[i].gameObject.SetActive(true);
        }
        ShieldIsActive = true;
        // Activating again while the shield is running refills the bar and restarts the full ten
        // seconds.
        _countdownTimer = 10.0f;
    }
}
