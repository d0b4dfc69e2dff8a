using UnityEngine;

public class OptionsManager : MonoBehaviour
{
		
		public GameObject MusicButton;
		public GameObject SoundButton;
		
		bool _musicClicked;
		bool _soundClicked;
		
		Vector3 _movePosition;
	
		/// <summary>
		/// Both sliders span x = -1.5 to 3.5 in world space, which is 5 units wide.
		/// </summary>
		float _minPositionX = -1.5f;
		float _maxPositionX = 3.5f;
			
			// Use this for initializations
	void Start ()
		{
				_movePosition = MusicButton.transform.position; //get initial position
				// Volume 0 to 1 maps linearly onto the slider: 0.5 * 5 - 1.5 = 1.0.
				_movePosition.x = AudioModel.Instance.musicVolume * (-(_minPositionX) + _maxPositionX) - (-(_minPositionX)); //minPos + maxPos negative to compensate = 5, then for the  musicVolume (100 /100), then subtract by negative minPos; get new position
				MusicButton.transform.position = _movePosition; //apply new pos
				
				_movePosition = SoundButton.transform.position; //get initial position
				_movePosition.x = AudioModel.Instance.fxVolume * (-(_minPositionX) + _maxPositionX) - (-(_minPositionX)); //minPos + maxPos negative to compensate = 5, then for the soundVolume (100 /100), then subtract by negative minPos; get new position
				SoundButton.transform.position = _movePosition; //apply new pos
	}
	
	// Update is called once per frame
	void Update ()
		{
				if (Input.GetMouseButtonDown (0)) { //when mouse is pressed down
						RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero); //grab button type
						if (hit.collider != null) { //if they are pressing a button
								// A press grabs at most one slider. The music slider wins if both
								// overlap.
								if (hit.collider.gameObject == MusicButton) { //if the button is the music button
										_musicClicked = true; //enable music slider mode
										_movePosition = MusicButton.transform.position; //get the start position of the music button
								} else if (hit.collider.gameObject == SoundButton) { //if the button is the sound button
										_soundClicked = true; //enable sound slider mode
										_movePosition = SoundButton.transform.position; //get the start position of the sound button
								}
						}
				}
				
				if (Input.GetMouseButton (0)) { //when mouse is being pressed down (used so no 1 is executing untill 0 is true)
						if (_musicClicked) { //when _musicClicked is enabled
								// Only x follows the pointer. y and z stay at the values captured
								// on press.
								_movePosition.x = Camera.main.ScreenToWorldPoint (Input.mousePosition).x; //get the current mouse position (Click and HOLD)
								if (_movePosition.x < _minPositionX) { // if the mouse position is smaller then the min position
										_movePosition.x = _minPositionX; //set the position to min (so the image will stop moving, simulation of a slider)
								} else if (_movePosition.x > _maxPositionX) { //but if its greater then the max position
										_movePosition.x = _maxPositionX; // same logic but for max
								}
								MusicButton.transform.position = _movePosition; //apply the position changes to the Musicbutton
								// Inverse of the Start mapping: x = 1.0 gives (1.5 + 1.0) / 5 =
								// 0.5.
								AudioModel.Instance.musicVolume = (-(_minPositionX) + _movePosition.x) / (_maxPositionX + (-(_minPositionX))); //get the ratio to equal position
						} else if (_soundClicked) { // when _soundClicked is enabled
								_movePosition.x = Camera.main.ScreenToWorldPoint (Input.mousePosition).x; //get the current mouse position (Click and HOLD)
								if (_movePosition.x < _minPositionX) { // if the mouse position is smaller then the min position
										_movePosition.x = _minPositionX; //set the position to min (so the image will stop moving, simulation of a slider)
								} else if (_movePosition.x > _maxPositionX) { //but if its greater then the max position
										_movePosition.x = _maxPositionX; // same logic but for max
								}
								SoundButton.transform.position = _movePosition; //apply the position changes to the SoundButton
								AudioModel.Instance.fxVolume = (-(_minPositionX) + _movePosition.x) / (_maxPositionX + (-(_minPositionX))); //get the ratio to equal position
						}
				}
				
				// Any release ends dragging, whether or not it is over a slider.
				if (Input.GetMouseButtonUp (0)) { //when mouse is released
						_musicClicked = false; //make sure that music clicked is off 
						_soundClicked = false; // make sure that sound clicked is off
				}
		}
}
