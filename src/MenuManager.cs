/*
 * Drives the title, options and death screens from mouse clicks, using 2D raycasts to find which
 * named button is under the pointer. A button acts only if it is pressed and released over a
 * collider with the same name, and only while the right screens are showing; every release clears
 * all pending presses. Each frame it also polls GameModel to show the death screen. Play and
 * Restart unpause the game or reset progress through GameModel and switch music through
 * AudioModel.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {
	
	public GameObject TitleScreen;
	public GameObject OptionScreen;
	public GameObject DeathScreen;
	
	bool _playClicked;
	bool _restartClicked;
	bool _optionsClicked;
	bool _resumeClicked;
	
	float _waitForTitleScreen;
	
	// Use this for initialization
	void Start () {
		DeathScreen.SetActive(false);
		OptionScreen.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameModel.Instance.isDead == true) {
			// The death screen is moved to this object's x and y, keeping its own z, so it appears
			// wherever this object is.
			DeathScreen.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, DeathScreen.transform.position.z);
			DeathScreen.SetActive(true);
		}
		
		if(DeathScreen.activeSelf == false && GameModel.Instance.isReset == true) {
			DeathScreen.SetActive(false);
		}
		
		// Starts at 0, counts down, and stops once at or below -0.5; clicks are read only while it
		// is negative, so nothing is read until a frame with a positive deltaTime has passed.
		if( _waitForTitleScreen > -.5) {
			_waitForTitleScreen -= Time.deltaTime;
		}
		
		if( _waitForTitleScreen < 0) {
		
		if(Input.GetMouseButtonDown(0)) 
		{
			
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero); //grab button type

			
			if (hit.collider != null){

				// Play counts only on the title screen, and not while the options screen is open
				// over it.
				if(hit.collider.gameObject.transform.name == "Play" && TitleScreen.activeSelf == true && OptionScreen.activeSelf == false){
					_playClicked = true;
				}
				
				if(hit.collider.gameObject.transform.name == "Restart" && DeathScreen.activeSelf  == true && OptionScreen.activeSelf == false){
					_restartClicked = true;
					// The title music starts on the press, before the release confirms Restart.
					AudioModel.Instance.StopAllMusic();
					AudioModel.Instance.PlayMusic(AudioModel.Instance.GetTrackByName("Last_Stand_Title"));
				}
				
				// Options can be pressed from either the death screen or the title screen.
				if(hit.collider.gameObject.transform.name == "Options" && DeathScreen.activeSelf  == true) {
					_optionsClicked = true;
				}
				
				if(hit.collider.gameObject.transform.name == "Options" && TitleScreen.activeSelf == true) {
					_optionsClicked = true;
				}
				
				if(hit.collider.gameObject.transform.name == "Resume" && OptionScreen.activeSelf == true) {
					_resumeClicked = true;
				}
			}
		}
		
		if(Input.GetMouseButtonUp(0)){
			RaycastHit2D hitUp = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero); //grab button type
			
			if (hitUp.collider != null) {
				if(hitUp.collider.gameObject.transform.name == "Play" && _playClicked == true){
				    AudioModel.Instance.PlayEffectByName("UI_Confirm");
					AudioModel.Instance.StopMusic(AudioModel.Instance.GetTrackByName("Last_Stand_Title"));
					AudioModel.Instance.PlayMusic(AudioModel.Instance.GetTrackByName("Last_Stand_1"));
					// Unpausing here is what lets the joystick code start reading touches.
					GameModel.Instance.isGamePaused = false;
					TitleScreen.SetActive(false);
				}
				
				if(hitUp.collider.gameObject.transform.name == "Restart" && _restartClicked == true){
				    AudioModel.Instance.PlayEffectByName("UI_Confirm");
					// Setting isReset wipes score, volts, unlocks, ammo, turret costs and wave
					// count in GameModel; isDead is cleared so the death screen is not shown again
					// next frame.
					GameModel.Instance.isReset = true;
					GameModel.Instance.isDead = false;
					// Moving this object back to the origin means screens placed later at its
					// position appear there.
					this.gameObject.transform.position = new Vector3(0f,0f,this.gameObject.transform.position.z);
					TitleScreen.SetActive(true);
					DeathScreen.SetActive(false);
				}
				
				if(hitUp.collider.gameObject.transform.name == "Options" && _optionsClicked == true) {
				    AudioModel.Instance.PlayEffectByName("UI_Confirm");
					OptionScreen.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, OptionScreen.transform.position.z);
					OptionScreen.SetActive(true);
				}
				
				if(hitUp.collider.gameObject.transform.name == "Resume" && _resumeClicked == true) {
				    AudioModel.Instance.PlayEffectByName("UI_Confirm");
					OptionScreen.SetActive(false);
				}
			}
			
			// Cleared on every release, hit or not, so a press followed by a release elsewhere
			// does nothing.
			_playClicked = false;
			_restartClicked = false;
			_optionsClicked = false;
			_resumeClicked = false;
			
		}
	}
		
		
	}
}
