/*
 * Drives a turret build menu through mouse presses and releases. A press and then a release on a
 * TurretBase-tagged object opens that base's doors, moves this menu onto it and records it. A
 * later press on a named icon highlights its ring, and releasing on that same icon spawns the
 * matching turret prefab for the base if the game model allows it. Pressing anything else, or
 * empty space, closes the doors and parks the menu off-screen. The selection flags last only from
 * one press to its release.
 */
using UnityEngine;

public class TurretSelection : MonoBehaviour {
	public Sprite OrigRing;
	public Sprite HighlightRing;
	public GameObject GravityTurret;
	public GameObject GunTurret;
	public GameObject MissleTurret;
	public GameObject RegenTurret;

	public TextMesh GravityCost;
	public TextMesh GunCost;
	public TextMesh MissleCost;
	public TextMesh RegenCost;

	/// <summary>
	/// Set together with _turretBaseID when a base opens; both are cleared whenever the menu
	/// closes.
	/// </summary>
	private TurretBase _turretBase;
	/// <summary>
	/// True between a press that may open a base and its release; a release opens a base only when
	/// this is set.
	/// </summary>
	private bool _isTouched = false;
	private bool _isGravity;
	private bool _isGun;
	private bool _isMissle;
	private bool _isRegen;
	/// <summary>
	/// Instance ID of the open base's GameObject, or -1 when no base is open; it decides whether a
	/// press is read as an icon choice or a base choice.
	/// </summary>
	private int _turretBaseID = -1;
	/// <summary>
	/// Icon pressed while a base is open, kept so its ring can be restored on release even if the
	/// pointer has moved off it.
	/// </summary>
	private Transform _pressedIcon;

	// Use this for initialization
	void Start () {
		// Starts far to the left so the menu is out of view until a base opens.
		gameObject.transform.position = new Vector3(-1000, 0, 10);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)) {
			// A zero-direction ray only reports the collider under the pointer's world point.
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			
			if(hit.collider != null) {
				if(_turretBaseID != -1) {
					// Assigned for any hit, but read on release only when an icon flag was set.
					_pressedIcon = hit.collider.gameObject.transform;
					if(hit.collider.gameObject.transform.name == "TurretGravity") {
						hit.collider.gameObject.transform.GetChild(0).gameObject.transform.GetComponent<SpriteRenderer>().sprite = HighlightRing;
						_isGravity = true;
					} else if(hit.collider.gameObject.transform.name == "TurretGun") {
						hit.collider.gameObject.transform.GetChild(0).gameObject.transform.GetComponent<SpriteRenderer>().sprite = HighlightRing;
						_isGun = true;
					} else if(hit.collider.gameObject.transform.name == "TurretMissle") {
						hit.collider.gameObject.transform.GetChild(0).gameObject.transform.GetComponent<SpriteRenderer>().sprite = HighlightRing;
						_isMissle = true;
					} else if(hit.collider.gameObject.transform.name == "TurretRegen") {
						hit.collider.gameObject.transform.GetChild(0).gameObject.transform.GetComponent<SpriteRenderer>().sprite = HighlightRing;
						_isRegen = true;
					} else {
						gameObject.transform.position = new Vector3(-100, 0, 10);
						_turretBase.CloseDoors();
						
						// If the pressed object is not the open base, _isTouched is set, so when
						// it is another base its release opens that base in the same tap; pressing
						// the open base itself only closes it.
						if(hit.collider.gameObject.GetInstanceID() != _turretBaseID) {
							_isTouched = true;
						}
						
						_turretBaseID = -1;
						_turretBase = null;
					}
				} else {
					// Costs are refreshed on press, so the menu shows current values when the
					// release opens it.
					if(hit.collider.transform.tag == "TurretBase") {
						_isTouched = true;
                        GravityCost.text = GameModel.Instance.GravityCost + "";
                        GunCost.text = GameModel.Instance.GunCost + "";
                        MissleCost.text = GameModel.Instance.MissleCost + "";
                        RegenCost.text = GameModel.Instance.RegenCost + "";
					}
				}
			} else {
				// Unity's object truth test is false both for null and for a destroyed base.
				if(_turretBase)
					_turretBase.CloseDoors();

				gameObject.transform.position = new Vector3(-100, 0, 10);
				
				_turretBaseID = -1;
				_turretBase = null;
			}
		}
		
		if(Input.GetMouseButtonUp(0)) {
			
			// Releases are ignored unless a base press is pending or a base is open.
			if(_isTouched || _turretBaseID != -1) {
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			
				if(hit.collider != null) {
					if(_turretBaseID != -1) {
						// The flag set on press is compared with the icon under the release, so
						// dragging off the icon restores the pressed icon's ring and buys nothing.
						if(_isGravity == true) {
							_pressedIcon.GetChild(0).gameObject.transform.GetComponent<SpriteRenderer>().sprite = OrigRing;
							if(hit.collider.gameObject.transform.name == "TurretGravity") {
								if(GameModel.Instance.CanMakeTurretGravity()) {
									Debug.Log("Gravity: YES");
									// The turret spawns at the menu's position, which holds the
									// base's x and y; a base that already has a turret only gets a
									// log line.
									if(_turretBase != null) {
										if(!_turretBase.isTurretSet) {
											_turretBase.SetTurret((GameObject)Instantiate(GravityTurret, 
    	                                                          gameObject.transform.position,
    	                                                          Quaternion.identity)); 
											Debug.Log("Turret Assigned!");
										} else {
											Debug.Log("Assigned Already!");
										}
									}
									
									// After a permitted purchase the menu closes whether or not a
									// turret was placed; a refused check leaves it open for
									// another choice.
									gameObject.transform.position = new Vector3(-100, 0, 10);
									_turretBaseID = -1;
									_turretBase = null;
								} else {
									Debug.Log("Gravity: NO");
								}
							}
						} else if(_isGun) {
							// Same steps as the gravity branch, with GunTurret and
							// CanMakeTurretGun.
							_pressedIcon.GetChild(0).gameObject.transform.GetComponent<SpriteRenderer>().sprite = OrigRing;
							if(hit.collider.gameObject.transform.name == "TurretGun") {
								if(GameModel.Instance.CanMakeTurretGun()) {
									Debug.Log("Gun: YES");
									
									if(_turretBase != null) {
										if(!_turretBase.isTurretSet) {
											_turretBase.SetTurret((GameObject)Instantiate(GunTurret, 
    	                                                          gameObject.transform.position,
    	                                                          Quaternion.identity)); 
											Debug.Log("Turret Assigned!");
										} else {
											Debug.Log("Assigned Already!");
										}
									}
									
									gameObject.transform.position = new Vector3(-100, 0, 10);
									_turretBaseID = -1;
									_turretBase = null;
								} else {
									Debug.Log("Gun: NO");
								}
							}
						} else if(_isMissle) {
							// Same steps again, with MissleTurret and CanMakeTurretMissle.
							_pressedIcon.GetChild(0).gameObject.transform.GetComponent<SpriteRenderer>().sprite = OrigRing;
							if(hit.collider.gameObject.transform.name == "TurretMissle") {
								if(GameModel.Instance.CanMakeTurretMissle()) {
									Debug.Log("Missle: YES");
									
									if(_turretBase != null) {
										if(!_turretBase.isTurretSet) {
											_turretBase.SetTurret((GameObject)Instantiate(MissleTurret, 
    	                                                          gameObject.transform.position,
    	                                                          Quaternion.identity)); 
											Debug.Log("Turret Assigned!");
										} else {
											Debug.Log("Assigned Already!");
										}
									}
									
									gameObject.transform.position = new Vector3(-100, 0, 10);
									_turretBaseID = -1;
									_turretBase = null;
								} else {
									Debug.Log("Missle: NO");
								}
							}
						} else if(_isRegen) {
							// Same steps again, with RegenTurret and CanMakeTurretRegen.
							_pressedIcon.GetChild(0).gameObject.transform.GetComponent<SpriteRenderer>().sprite = OrigRing;
							if(hit.collider.gameObject.transform.name == "TurretRegen") {
								if(GameModel.Instance.CanMakeTurretRegen()) {
									Debug.Log("Regen: YES");
									if(_turretBase != null) {
										if(!_turretBase.isTurretSet) {
											_turretBase.SetTurret((GameObject)Instantiate(RegenTurret, 
    	                                                          gameObject.transform.position,
    	                                                          Quaternion.identity)); 
											Debug.Log("Turret Assigned!");
										} else {
											Debug.Log("Assigned Already!");
										}
									}
									
									gameObject.transform.position = new Vector3(-100, 0, 10);
									_turretBaseID = -1;
									_turretBase = null;
								} else {
									Debug.Log("Regen: NO");
								}
							}
						} 
					} else {
						// A press on one base and a release on another still opens the second,
						// because only the tag and _isTouched are checked.
						if(hit.collider.gameObject.transform.tag == "TurretBase" && _isTouched == true) {
							hit.collider.gameObject.GetComponent<TurretBase>().OpenDoors();
							// The menu takes the base's x and y at z -6.1, and later turrets are
							// spawned at this position.
							gameObject.transform.position = new Vector3(hit.collider.gameObject.transform.position.x, hit.collider.gameObject.transform.position.y, (-6.1f));
							
							_turretBaseID = hit.collider.gameObject.GetInstanceID();

							_turretBase = hit.collider.gameObject.GetComponent<TurretBase>();
						}
					}
				} else if(_isGravity || _isGun || _isMissle || _isRegen) {
					// A release over empty space restores the pressed icon's ring as well.
					_pressedIcon.GetChild(0).gameObject.transform.GetComponent<SpriteRenderer>().sprite = OrigRing;
				}
			}
			
			// All press flags clear after every release, so each icon choice needs a fresh press.
			_isTouched = false;
			
			_isGravity = false;
			_isGun = false;
			_isMissle = false;
			_isRegen = false;
		}
	}
}
