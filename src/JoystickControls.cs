/*
 * Turns touches into twin-stick control of the player. A finger that lands on the left 40% of the
 * screen drives movement and makes the camera follow, and one landing on the right 40% turns on
 * firing and rotates the player to aim. Each stick remembers the fingerId that owns it, with -99
 * meaning free, so later fingers on the same side are ignored until the owner lifts. Every frame
 * Update reads all touches, claims sticks on Began, releases them on Ended or Canceled, then moves
 * the knob sprites and applies velocity or rotation. When no touches remain, both sticks are
 * released at once, and nothing is read while GameModel reports the game paused.
 */
using UnityEngine;

public class JoystickControls : MonoBehaviour {

	public GameObject Player;
	
	Animator _animator;
	
	public Animator PlayersFeetAnimator;
	
	public GameObject MainCamera;
	
	public GameObject JoystickLeft;
	public GameObject JoystickRight;
	
	Vector3  _jsLeftStartPosition;
	Vector3  _jsRightStartPosition;
	Vector3  _touchStartPositionLeft;
	Vector3  _touchPosition;
	Vector3  _touchPositionForJS;
	
	Vector3  _jsLeftCurrentPosition;
	Vector3  _jsRightCurrentPosition;

	GameObject _jsLeftStartGO;
	GameObject _jsRightStartGO;
		
	/// <summary>
	/// -99 marks a stick with no owning finger; both release paths set it back to this value.
	/// </summary>
	int _jsLeftID = -99;
	int _jsRightID = -99;



	/// <summary>
	/// Maximum knob travel in world units from where the stick was touched down; the right stick
	/// uses this divided by 1.8.
	/// </summary>
	float _joystickRadius = 1.1f;
	Vector3 _joystickOffset = new Vector3(-18.5f, 11f , 0f);
	float _walkSpeed = 5f ;
	float _walkSpeedBonus;
	/// <summary>
	/// While positive, the right finger's aiming is skipped; it counts down by deltaTime on each
	/// frame the owning finger is seen.
	/// </summary>
	float _touchCooldown = 0.2f;
	
	Rigidbody2D _rigidBody;
	
	public WeaponSystem weaponSystem;

	bool _is16x10Set = false;

	void Start () {
		
		_rigidBody = Player.GetComponent<Rigidbody2D>();
		_animator = Player.GetComponent<Animator>();

		// Freezes the feet animation until the left stick is first used.
		PlayersFeetAnimator.speed = 0f;

		_jsLeftStartPosition = JoystickLeft.transform.localPosition;
		_jsRightStartPosition = JoystickRight.transform.localPosition;

		//create start Joysticks Pos GO Left
		_jsLeftStartGO = new GameObject("Left Joystick Start");
		// Empty anchors parented to this object mark where each stick was touched down; their
		// positions are the centres that knob travel is clamped around.
		_jsLeftStartGO.transform.parent = this.gameObject.transform; 
		//create start Joysticks Pos GO Right
		_jsRightStartGO = new GameObject("Right Joystick Start");
		_jsRightStartGO.transform.parent = this.gameObject.transform; 
		
		Input.multiTouchEnabled = true;

	}
	
	void Update ()
	{
		//quick value ratio settings
		if (!_is16x10Set) {
			
			// Runs once, on the very first frame and even while paused: on narrower screens the
			// sticks are pulled in to x = ±6 world units and their rest positions re-recorded, so
			// releases return them there.
			if (GameModel.Instance.is16x10) { 
				_is16x10Set = true;
				JoystickLeft.transform.position = new Vector3 (-6f, JoystickLeft.transform.position.y, JoystickLeft.transform.position.z);
				JoystickRight.transform.position = new Vector3 (6f, JoystickRight.transform.position.y, JoystickRight.transform.position.z);
		
				_jsLeftStartPosition = JoystickLeft.transform.localPosition;
				_jsRightStartPosition = JoystickRight.transform.localPosition;
			} else {
				_is16x10Set = true; 
			}
				
		}
		
		#region START OF CONTROLLER
	
		if(GameModel.Instance.isGamePaused == true) 
		{
			return;
		
		}
		
		if(Input.touchCount > 0) 
		{ 
			for(int i=0; i < Input.touchCount; i++) 
			{
				Touch touch = Input.GetTouch (i);
				// Viewport coordinates, 0 to 1 across the screen, decide which side a touch is on
				// and give the movement direction; the world-space copy below places the knob
				// sprites.
				_touchPosition = Camera.main.ScreenToViewportPoint(touch.position);
				_touchPosition.z = 0f;
				
				_touchPositionForJS = Camera.main.ScreenToWorldPoint(touch.position);
				_touchPositionForJS.z = 0f;
				if (GameModel.Instance.isGamePaused == false) {
					if (touch.phase == TouchPhase.Began) { 
						RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
						
						//this bit is meant to prevent the raycast from detecting the base touch and causing problems
						//there is one for turret base and then one for the unlock buttons
						if(hit.collider != null) {
							// A new touch landing on a turret base or weapon button ends Update
							// for this frame, so it claims no stick and the remaining touches are
							// not processed until the next frame.
							if(hit.collider.gameObject.transform.tag == "TurretBase"){
								return;
							}
							else if(hit.collider.gameObject.transform.tag == "WeaponSelection") {
								return; 
							}
						}
						
						// Touches between 0.4 and 0.6 of the screen width claim neither stick.
						if(_touchPosition.x < .4f) {
							
							if(_jsLeftID == -99) {       
								// The rest position is refreshed before the knob jumps under the
								// finger, so release puts the knob back where it was.
								_jsLeftStartPosition = JoystickLeft.transform.localPosition;
								_jsLeftID = touch.fingerId;
								_touchStartPositionLeft = _touchPosition;
								// Knob positions are local to this object, so the touch's world
								// point is offset by this object's position.
								_jsLeftCurrentPosition = _touchPositionForJS - this.gameObject.transform.position;
								_jsLeftCurrentPosition.z = 0f;
								JoystickLeft.transform.localPosition = _jsLeftCurrentPosition;
								_jsLeftStartGO.transform.localPosition = _jsLeftCurrentPosition;
								_animator.SetBool("isWalking",true);
								PlayersFeetAnimator.speed = .5f;
							}
							
						} else if(_touchPosition.x > .6f) {
							
							if(_jsRightID == -99){
								_jsRightStartPosition = JoystickRight.transform.localPosition;
								_jsRightID = touch.fingerId;
								
								_jsRightCurrentPosition = _touchPositionForJS - this.gameObject.transform.position;
								_jsRightCurrentPosition.z = 0f;
															
								JoystickRight.transform.localPosition = _jsRightCurrentPosition;
								_jsRightStartGO.transform.localPosition = _jsRightCurrentPosition;
								
								weaponSystem.isFiring = true;
								// Aiming for this finger waits until this short countdown has
								// reached zero or below.
								_touchCooldown = .04f;
							}
						}
					}
				}
					
				// Release handling runs even when the pause check above fails, matching the ending
				// finger against the stored ids.
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
					
					if (touch.fingerId == _jsLeftID) {
						_jsLeftID = -99;
						// Zeroing velocity stops the player at once instead of letting the last
						// push carry on.
						_rigidBody.velocity = Vector2.zero;
						JoystickLeft.transform.localPosition = _jsLeftStartPosition;
						_animator.SetBool("isWalking",false);
						PlayersFeetAnimator.speed = 0f;
					} else if (touch.fingerId == _jsRightID) {
						_jsRightID = -99;
						JoystickRight.transform.localPosition = _jsRightStartPosition;
						weaponSystem.isFiring = false;
					}
					
				}
				
				#region Left Touch (Movement)
				if(GameModel.Instance.isGamePaused == false) // Left Touch
				{ 
					if (_jsLeftID != -99) {
						if(touch.fingerId == _jsLeftID) 
						{ 
							// The bonus is 3 with the speed upgrade and 0 without; a slow then
							// subtracts half the base speed, so the final speed is 5 normally, 8
							// boosted, 2.5 slowed and 5.5 when both apply.
							if(GameModel.Instance.speedIncrease == true){
								if(_walkSpeedBonus != 3f){
									_walkSpeedBonus = 3f; 
								}
						
							} else { 
								if(_walkSpeedBonus != 0f){
							      _walkSpeedBonus = 0f; 
								}
							}	
					
							if(GameModel.Instance.isSpeedSlowed == true){
								_walkSpeedBonus = (_walkSpeed / -2) + _walkSpeedBonus;  
							}
					
							// The two Player.position terms cancel, leaving the drag vector from
							// touch-down to the current touch; normalizing it means only its
							// direction matters, and the speed comes from the sum above.
							_rigidBody.velocity = (Player.transform.position - (_touchStartPositionLeft - _touchPosition) - Player.transform.position).normalized* (_walkSpeed + _walkSpeedBonus);
					
							// The camera follows the player, but its centre is held within ±25 on
							// x (±26.13 in the other branch) and ±20.65 on y.
							float _posX = Player.transform.position.x;
							if(_is16x10Set == true){ 
								if(_posX < 0) { 
									if(_posX < -25f){
										_posX = -25f;
									}
								}
								if(_posX > 0) {
									if(_posX > 25f){
										_posX = 25f; 
									}
								}
							} else {
								if(_posX < 0) { 
									if(_posX < -26.13f){
										_posX = -26.13f;
									}
								}
								if(_posX > 0) {
									if(_posX > 26.13f){
										_posX = 26.13f; 
									}
								}
							}
															
							float _posY = Player.transform.position.y;
							if(_posY < 0) {
								if(_posY < -20.65f){
									_posY = -20.65f;
									
								}
							} 
							if(_posY > 0) {
								if(_posY > 20.65f){
									_posY = 20.65f; 
								}	
							}

							MainCamera.transform.position = new Vector3(_posX, _posY, MainCamera.transform.position.z);
	
							_jsLeftCurrentPosition = _touchPositionForJS - this.gameObject.transform.position;
							_jsLeftCurrentPosition.z = 0f;
							// Within radius minus 0.1 (1.0 units) the knob sits under the finger;
							// beyond that it is placed on a circle of radius 1.1 around the
							// anchor, in the drag direction.
							float _distanceFromTouchToStart = Vector2.Distance(_jsLeftStartGO.transform.position, _touchPositionForJS);
							if( _distanceFromTouchToStart< (_joystickRadius  - .1f)) {
								JoystickLeft.transform.localPosition = _jsLeftCurrentPosition;
							} else {
								JoystickLeft.transform.localPosition = ((_jsLeftCurrentPosition - _jsLeftStartGO.transform.localPosition).normalized * (_joystickRadius)) + _jsLeftStartGO.transform.localPosition;
							}
			 
						}
					}
				#endregion
				#region Right Touch (Tank Rotation)
					if (_jsRightID != -99) {
						
						// While the cooldown is positive, the right finger does not aim yet; the
						// other touches are still read.
						if(_touchCooldown > 0 && touch.fingerId == _jsRightID) {
							_touchCooldown = _touchCooldown - Time.deltaTime;
							continue;
						}
						
						if(touch.fingerId == _jsRightID) {
							_jsRightCurrentPosition = _touchPositionForJS - this.gameObject.transform.position;
							_jsRightCurrentPosition.z = 0f;
							
							float _distanceFromTouchToStartRightJS = Vector2.Distance(_jsRightStartGO.transform.position, _touchPositionForJS);
							
							// The right knob moves only once the finger is past about 0.51 units
							// (1.1 / 1.8 − 0.1), and is then placed about 0.61 units from the
							// anchor toward the finger; closer in, it keeps its last position.
							if(_distanceFromTouchToStartRightJS > (_joystickRadius/ 1.8f) - .1f) {
								JoystickRight.transform.localPosition = ((_jsRightCurrentPosition - _jsRightStartGO.transform.localPosition).normalized * (_joystickRadius/ 1.8f) ) + _jsRightStartGO.transform.localPosition;
							}
							
							// Direction from the finger to the knob; when the knob sits exactly
							// under the finger this is zero, Atan2(0, 0) gives 0, and the rotation
							// becomes -90.
							Vector3 _aimDirection = JoystickRight.transform.localPosition - _jsRightCurrentPosition;
							_aimDirection.Normalize();
							float _angle = Mathf.Atan2(_aimDirection.y,_aimDirection.x) * Mathf.Rad2Deg; //Converts Radians[Unity Uses] To Degrees(standard that we use)
							// Subtracting 90 degrees turns the player's local up axis, rather than
							// its right axis, toward the aim direction.
							Player.transform.rotation = Quaternion.Euler(0,0, _angle-90);
						}
						
					}
				}else {
					MainCamera.transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y, MainCamera.transform.position.z);
				}
				#endregion
			}
		
		} else { 
			// With no touches at all, any held stick is released as on Ended, so a finger lost
			// without an end phase cannot leave the player walking or firing.
			if (_jsLeftID != -99) {
				_jsLeftID = -99;
				_rigidBody.velocity = Vector2.zero;
				JoystickLeft.transform.localPosition = _jsLeftStartPosition;
				_animator.SetBool("isWalking",false);
				PlayersFeetAnimator.speed = 0f;
			}
			if (_jsRightID != -99) {
				_jsRightID = -99;
				JoystickRight.transform.localPosition = _jsRightStartPosition;
				weaponSystem.isFiring = false;
			}
		}
		#endregion END OF CONTROLLER
	}
	
}
