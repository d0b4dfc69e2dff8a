/*
 * Shows player health as a row of segment sprites that follow the Player object. Each
 * UpdateHealthBar call makes every segment fully opaque, restarts a per-segment coroutine that
 * fades it out after three seconds, and swaps sprites so one more segment turns empty for each
 * ten-percent band lost. Awake must run before any update, since it sizes the coroutine array and
 * starts every segment full and invisible.
 */
using UnityEngine;
using System.Collections;

public class PlayerHealthBar : MonoBehaviour {
	public GameObject Player;
    public SpriteRenderer[] healthBarSprites;
    private Coroutine[] healthBarCoroutines;
    public Sprite FullHealth;
    public Sprite EmptyHealth;

	void Awake () {
        if (Player == null) {
            Debug.LogWarning("No Player!");
        }
        // One coroutine slot per segment, so a later update can stop the fade still running on
        // that segment.
        healthBarCoroutines = new Coroutine[healthBarSprites.Length];
        for (int i = 0; i < healthBarSprites.Length; i++) {
            healthBarCoroutines[i] = null;
            healthBarSprites[i].sprite = FullHealth;
            Renderer r = healthBarSprites[i].GetComponent<Renderer>();
            Color color = r.material.color;
            color.a = 0.0f; // change alpha
            r.material.color = color;
        }
	}

    void Update() {
        if (Player != null) {
            transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y, transform.position.z);
        }
    }

	public void UpdateHealthBar (float healthPercent) {
        // Do unique Coroutine stuff and logic
        for (int i = 0; i < healthBarSprites.Length; i++) {
            Renderer r = healthBarSprites[i].GetComponent<Renderer>();
            Color color = r.material.color;
            color.a = 1.0f; // change alpha
            r.material.color = color;

            // Stopping the old fade keeps two coroutines from writing alpha to the same material,
            // and it restarts the three-second delay on every update.
            if (healthBarCoroutines[i] != null) {
                StopCoroutine(healthBarCoroutines[i]);
            }
            healthBarCoroutines[i] = StartCoroutine(WaitForSecondsThenFadeOutGameObject(3.0f, healthBarSprites[i]));
        }
        
        // Maps percent to a count of empty segments, counted from index 0: 55 gives 4, 85 gives 1,
        // anything above 90 stays 0, and 0 or below gives 10.
        int fillIndex = 0;
        if (healthPercent <= 90.0f && healthPercent > 80.0f) {
            fillIndex = 1;
        }else if(healthPercent <= 80.0f && healthPercent > 70.0f){
            fillIndex = 2;
        }else if(healthPercent <= 70.0f && healthPercent > 60.0f){
            fillIndex = 3;
        }else if(healthPercent <= 60.0f && healthPercent > 50.0f){
            fillIndex = 4;
        }else if(healthPercent <= 50.0f && healthPercent > 40.0f){
            fillIndex = 5;
        }else if(healthPercent <= 40.0f && healthPercent > 30.0f){
            fillIndex = 6;
        }else if(healthPercent <= 30.0f && healthPercent > 20.0f){
            fillIndex = 7;
        }else if(healthPercent <= 20.0f && healthPercent > 10.0f){
            fillIndex = 8;
        }else if(healthPercent <= 10.0f && healthPercent > 0.0f){
            fillIndex = 9;
        }else if(healthPercent <= 0.0f){
            fillIndex = 10;
        }
        for (int i = 0; i < healthBarSprites.Length; i++) {
            if (i < fillIndex) {
                healthBarSprites[i].sprite = EmptyHealth;
            }else{
                healthBarSprites[i].sprite = FullHealth;
            }
        }
	}

    IEnumerator WaitForSecondsThenFadeOutGameObject(float time, SpriteRenderer x) {
        yield return new WaitForSeconds(time);

        Renderer r = x.GetComponent<Renderer>();
        if (r != null) {
            Color color = r.material.color;
            // Alpha drops by 0.02 each frame, so a full fade takes about 50 frames. The final
            // assignment pins alpha at exactly zero, because the subtraction can end slightly
            // below it.
            while (r != null && color.a > 0.0f) {
                color.a -= .02f;
                r.material.color = color;
                yield return null; // wait one frame
            }
            color.a = 0.0f; // change alpha
            r.material.color = color;
        }
    }
}
