/*
 * Runs a tap-driven weapon menu. Each mouse-button release becomes a 2D point raycast, and the
 * name of the hit object decides what happens: a tap on "Player" toggles the menu, a tap on a
 * weapon buys or equips it, and a tap on empty space closes the menu. Purchases and refills spend
 * GameModel.Instance.volts, set unlock flags and ammo counts, and tell the player's WeaponSystem
 * which weapon to use. UpdateUnlock repaints every slot from GameModel state when the menu opens
 * and after some unlocks. The WeaponSystem reference is only assigned on a Player tap, so weapon
 * taps depend on one having happened first.
 */
using UnityEngine;

public class WeaponSelection : MonoBehaviour {
	/// <summary>
	/// Root of the menu visuals. It is hidden with z set to 10 when closed, and shown with z set to
	/// -6.15 while open.
	/// </summary>
	public GameObject Main;

	/// <summary>
	/// One renderer per slot, swapped between the locked, unlocked, selected and freestate sprites
	/// below. Once a weapon is unlocked, its parent is expected to carry an Animator with a
	/// "hasAmmo" bool.
	/// </summary>
	public SpriteRenderer p_lockState;
	public SpriteRenderer s_lockState;
	public SpriteRenderer smg_lockState;
	public SpriteRenderer r_lockState;
	public SpriteRenderer sn_lockState;
	/// <summary>
	/// Cost labels per slot. They are shown while a weapon is locked, and for the four ammo-based
	/// weapons again when an owned weapon is out of ammo.
	/// </summary>
	public GameObject p_cost;
	public GameObject s_cost;
	public GameObject smg_cost;
	public GameObject r_cost;
	public GameObject sn_cost;
	public Sprite locked;
	public Sprite unlocked;
	public Sprite selected;
	public Sprite freestate;

	/// <summary>
	/// True from a Player tap that opens the menu until the next CloseMenu; a second Player tap
	/// sees it and closes the menu instead of reopening it.
	/// </summary>
	private bool _isMenuOpen = false;
	private WeaponSystem _weaponSystem;
	/// <summary>
	/// Gun code of the selection: 2 dual pistol, 3 shotgun, 5 smg, 6 the "sub" slot, 7 sniper. It
	/// is reloaded from GameModel.Instance.gunModel on every hit and in UpdateUnlock, so its value
	/// only matters within one tap.
	/// </summary>
	private int _equipped = 1;

	/// <summary>
	/// Leaves the menu in the same hidden state CloseMenu produces, but does not touch the pause
	/// flag.
	/// </summary>
	void Start () {
		Main.transform.position = new Vector3 (Main.transform.position.x, Main.transform.position.y, 10);
		Main.SetActive (false);
	}

	void Update () {
		if (Input.GetMouseButtonUp (0)) {
			// A zero direction turns the cast into a point test at the cursor's world position, so
			// hit.collider is whatever 2D collider lies under the tap.
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
			if (hit.collider != null) {
				// Loads the stored gun first, so a tap that equips nothing writes the same value
				// back at the end.
				_equipped = GameModel.Instance.gunModel;
				if (hit.collider.gameObject.transform.name == "Player") {
					// The WeaponSystem is looked up once and cached; every weapon branch below
					// calls through it.
					if (!_weaponSystem) _weaponSystem = hit.collider.gameObject.transform.GetComponent<WeaponSystem> ();

					if (!_isMenuOpen) {
						_isMenuOpen = true;
						GameModel.Instance.isGamePaused = true;
						Main.SetActive (true);
						// Centres this menu object on the player before the slots are repainted.
						gameObject.transform.position = hit.collider.gameObject.transform.position;
						UpdateUnlock ();
						Main.transform.position = new Vector3 (Main.transform.position.x, Main.transform.position.y, -6.15f);
					} else {
						CloseMenu ();
					}
				} else if (hit.collider.gameObject.transform.name == "dpistol") {
					if (GameModel.Instance.isDualPistolUnlocked) {
						AudioModel.Instance.PlayEffectByName ("UI_Confirm");
						_equipped = 2;
						_weaponSystem.SetToDualPistol ();
						CloseMenu ();
					} else if (GameModel.Instance.volts >= 10) {
						AudioModel.Instance.PlayEffectByName ("UI_Confirm");
						GameModel.Instance.volts -= 10;
						_equipped = 2;
						GameModel.Instance.isDualPistolUnlocked = true;
						_weaponSystem.SetToDualPistol ();
						UpdateUnlock ();
						CloseMenu ();
					} else {
						AudioModel.Instance.PlayEffectByName ("UI_Error");
					}
				} else if (hit.collider.gameObject.transform.name == "shotgun") {
					// An owned shotgun equips for free while it has ammo; otherwise 15 volts
					// refill it to 28 rounds. The menu closes afterwards even when the refill is
					// refused.
					if (GameModel.Instance.isShotgunUnlocked) {
						if (GameModel.Instance.shotgunAmmo > 0) {
							AudioModel.Instance.PlayEffectByName ("UI_Confirm");
							_equipped = 3;
							_weaponSystem.SetToShotgun();
						} else if (GameModel.Instance.volts >= 15) {
							AudioModel.Instance.PlayEffectByName ("UI_Confirm");
							GameModel.Instance.volts -= 15;
							GameModel.Instance.shotgunAmmo = 28;
							_equipped = 3;
							_weaponSystem.SetToShotgun();
						} else {
							AudioModel.Instance.PlayEffectByName ("UI_Error");
						}
							
						CloseMenu ();
					} else if (GameModel.Instance.isDualPistolUnlocked) {
						if (GameModel.Instance.volts >= 15) {
							AudioModel.Instance.PlayEffectByName ("UI_Confirm");
							GameModel.Instance.volts -= 15;
							_equipped = 3;
							GameModel.Instance.isShotgunUnlocked = true;
							GameModel.Instance.shotgunAmmo = 28;
							_weaponSystem.SetToShotgun ();
							UpdateUnlock ();
							CloseMenu ();
						} else {
							AudioModel.Instance.PlayEffectByName ("UI_Error");
						}
					} else {
						AudioModel.Instance.PlayEffectByName ("UI_Error");
						// Returns before the gunModel write-back; nothing has changed on this
						// path.
						return;
					}
				} else if (hit.collider.gameObject.transform.name == "smg") {
					// Same pattern as the shotgun: 20 volts, 144 rounds, code 5.
					if (GameModel.Instance.isSMGUnlocked) {
						if (GameModel.Instance.smgAmmo > 0) {
							AudioModel.Instance.PlayEffectByName ("UI_Confirm");
							_equipped = 5;
							_weaponSystem.SetToDualSMG();
						} else if (GameModel.Instance.volts >= 20) {
							AudioModel.Instance.PlayEffectByName ("UI_Confirm");
							GameModel.Instance.volts -= 20;
							GameModel.Instance.smgAmmo = 144;
							_equipped = 5;
							_weaponSystem.SetToDualSMG();
						} else {
							AudioModel.Instance.PlayEffectByName ("UI_Error");
						}

						CloseMenu ();
					} else if (GameModel.Instance.isDualPistolUnlocked) {
						if (GameModel.Instance.volts >= 20) {
							AudioModel.Instance.PlayEffectByName ("UI_Confirm");
							GameModel.Instance.volts -= 20;
							_equipped = 5;
							GameModel.Instance.isSMGUnlocked = true;
							GameModel.Instance.smgAmmo = 144;
							_weaponSystem.SetToDualSMG ();
							UpdateUnlock ();
							CloseMenu ();
						} else {
							AudioModel.Instance.PlayEffectByName ("UI_Error");
						}
					} else {
						AudioModel.Instance.PlayEffectByName ("UI_Error");
						return;
					}
				}
				else if (hit.collider.gameObject.transform.name == "sub") {
					// The "sub" slot drives the rifle flag and riffleAmmo: 25 volts for 96 rounds,
					// code 6.
					if (GameModel.Instance.isRifleUnlocked) {
						if (GameModel.Instance.riffleAmmo > 0) {
							AudioModel.Instance.PlayEffectByName ("UI_Confirm");
							_equipped = 6;
							_weaponSystem.SetToRifle();
						} else if (GameModel.Instance.volts >= 25) {
							AudioModel.Instance.PlayEffectByName ("UI_Confirm");
							GameModel.Instance.volts -= 25;
							GameModel.Instance.riffleAmmo = 96;
							_equipped = 6;
							_weaponSystem.SetToRifle();
						}  else {
							AudioModel.Instance.PlayEffectByName ("UI_Error");
						}
						CloseMenu ();
					} else if (GameModel.Instance.isDualPistolUnlocked) {
						if (GameModel.Instance.volts >= 25) {
							AudioModel.Instance.PlayEffectByName ("UI_Confirm");
							GameModel.Instance.volts -= 25;
							_equipped = 6;
							GameModel.Instance.isRifleUnlocked = true;
							GameModel.Instance.riffleAmmo = 96;
							_weaponSystem.SetToRifle ();
							CloseMenu ();
						}else {
							AudioModel.Instance.PlayEffectByName ("UI_Error");
						}
					} else {
						AudioModel.Instance.PlayEffectByName ("UI_Error");
						return;
					}
				}
				else if (hit.collider.gameObject.transform.name == "sniper") {
					if (GameModel.Instance.isSniperUnlocked) {
						if (GameModel.Instance.sniperAmmo > 0) {
							AudioModel.Instance.PlayEffectByName ("UI_Confirm");
							_equipped = 7;
							_weaponSystem.SetToSniper();
						} else if (GameModel.Instance.volts >= 30) {
							// Here volts are deducted before the confirm sound plays; the order
							// has no effect on state.
							GameModel.Instance.volts -= 30;
							GameModel.Instance.sniperAmmo = 20;
							AudioModel.Instance.PlayEffectByName ("UI_Confirm");
							_equipped = 7;
							_weaponSystem.SetToSniper();
						} else {
							AudioModel.Instance.PlayEffectByName ("UI_Error");
						}
						CloseMenu ();
					} else if (GameModel.Instance.isDualPistolUnlocked) {
						if (GameModel.Instance.volts >= 30) {
							AudioModel.Instance.PlayEffectByName ("UI_Confirm");
							GameModel.Instance.volts -= 30;
							_equipped = 7;
							GameModel.Instance.isSniperUnlocked = true;
							GameModel.Instance.sniperAmmo = 20;
							_weaponSystem.SetToSniper ();
							CloseMenu ();
						} else {
							AudioModel.Instance.PlayEffectByName ("UI_Error");
						}
					} else {
						AudioModel.Instance.PlayEffectByName ("UI_Error");
						return;
					}
				}

				// Runs after every hit on a collider, not only on a purchase. A tap that equips
				// nothing writes back the gun model that _equipped was loaded with above.
				GameModel.Instance.gunModel = _equipped;
			} else if (_isMenuOpen) {
				CloseMenu ();
			}
		}
	}

	/// <summary>
	/// Undoes the open step: it unpauses the game, clears the menu flag and hides Main at z 10. It
	/// runs after successful picks and also after some refused refills.
	/// </summary>
	void CloseMenu () {
		GameModel.Instance.isGamePaused = false;
		_isMenuOpen = false;
		Main.transform.position = new Vector3 (Main.transform.position.x, Main.transform.position.y, 10);
		Main.SetActive (false);
	}

	void UpdateUnlock () {
		// Reassigns _equipped from GameModel.Instance.gunModel, so the highlights below follow the
		// stored value. Update later writes _equipped back to gunModel.
		_equipped = GameModel.Instance.gunModel;

		// Each slot block has three looks: locked (locked sprite, cost shown, nudged down by
		// 0.03), owned and held (selected sprite, scale 1.1), or owned but not held (scale 1).
		if (GameModel.Instance.isDualPistolUnlocked) {
			if (p_cost.activeSelf) {
				p_cost.SetActive (false);
			}
			if (_equipped == 2) {
				p_lockState.sprite = selected;
				p_lockState.gameObject.transform.localPosition = new Vector3 (0, 0, -0.1f);
				p_lockState.gameObject.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
				// The pistol has no ammo count here, so hasAmmo is always set true while it is
				// unlocked.
				p_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", true);
			} else {
				p_lockState.sprite = freestate;	
				p_lockState.gameObject.transform.localPosition = new Vector3 (0, 0, -0.1f);
				p_lockState.gameObject.transform.localScale = new Vector3 (1, 1, 1);
				p_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", true);
			}
		} else {
			if (!p_cost.activeSelf) {
				p_cost.SetActive (true);
			}

			// Locked slots never set the Animator's hasAmmo, so it keeps whatever value it last
			// had.
			p_lockState.sprite = locked;	
			p_lockState.gameObject.transform.localPosition = new Vector3 (0, -0.03f, -0.1f);
			p_lockState.gameObject.transform.localScale = new Vector3 (1, 1, 1);	
		}

		if (GameModel.Instance.isShotgunUnlocked) {
			if (s_cost.activeSelf) {
				s_cost.SetActive (false);
			}
			if (_equipped == 3) {
				s_lockState.sprite = selected;	
				s_lockState.gameObject.transform.localPosition = new Vector3 (0, 0, -0.1f);
				s_lockState.gameObject.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
				// From this slot on, hasAmmo follows the weapon's ammo count.
				if (GameModel.Instance.shotgunAmmo > 0) {
					s_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", true);
				} else {
					s_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", false);
				}
			} else {
				s_lockState.gameObject.transform.localPosition = new Vector3 (0, 0, -0.1f);
				s_lockState.gameObject.transform.localScale = new Vector3 (1, 1, 1);
				// An owned shotgun with no ammo shows the unlocked sprite and its cost label
				// again, matching the 15-volt refill in Update.
				if (GameModel.Instance.shotgunAmmo > 0) {
					s_lockState.sprite = freestate;
					s_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", true);
				} else {
					s_lockState.sprite = unlocked;
					s_cost.SetActive (true);
					s_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", false);
				}
			}
		} else {
			if (!s_cost.activeSelf) {
				s_cost.SetActive (true);
			}
			s_lockState.sprite = locked;	
			s_lockState.gameObject.transform.localPosition = new Vector3 (0, -0.03f, -0.1f);
			s_lockState.gameObject.transform.localScale = new Vector3 (1, 1, 1);	
		}

		// Same three looks as the shotgun, driven by smgAmmo and code 5.
		if (GameModel.Instance.isSMGUnlocked) {
			if (smg_cost.activeSelf) {
				smg_cost.SetActive (false);
			}
			if (_equipped == 5) {
				if (smg_cost.activeSelf) {
					smg_cost.SetActive (false);
				}
				smg_lockState.sprite = selected;	
				smg_lockState.gameObject.transform.localPosition = new Vector3 (0, 0, -0.1f);
				smg_lockState.gameObject.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
				if (GameModel.Instance.smgAmmo > 0) {
					smg_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", true);
				} else {
					smg_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", false);
				}
			} else {
				smg_lockState.gameObject.transform.localPosition = new Vector3 (0, 0, -0.1f);
				smg_lockState.gameObject.transform.localScale = new Vector3 (1, 1, 1);
				if (GameModel.Instance.smgAmmo > 0) {
					smg_lockState.sprite = freestate;
					smg_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", true);
				} else {
					// An empty smg shows its cost label again for the 20-volt refill.
					smg_lockState.sprite = unlocked;
					smg_cost.SetActive (true);
					smg_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", false);
				}
			}
		} else {
			if (!smg_cost.activeSelf) {
				smg_cost.SetActive (true);
			}
			smg_lockState.sprite = locked;
			smg_lockState.gameObject.transform.localPosition = new Vector3 (0, -0.03f, -0.1f);
			smg_lockState.gameObject.transform.localScale = new Vector3 (1, 1, 1);
		}

		// Rifle slot, driven by riffleAmmo and code 6, the code the "sub" branch in Update
		// assigns.
		if (GameModel.Instance.isRifleUnlocked) {
			if (r_cost.activeSelf) {
				r_cost.SetActive (false);
			}
			if (_equipped == 6) {
				r_lockState.sprite = selected;	
				r_lockState.gameObject.transform.localPosition = new Vector3 (0, 0, -0.1f);
				r_lockState.gameObject.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
				if (GameModel.Instance.riffleAmmo > 0) {
					r_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", true);
				} else {
					r_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", false);
				}
			} else {
				r_lockState.gameObject.transform.localPosition = new Vector3 (0, 0, -0.1f);
				r_lockState.gameObject.transform.localScale = new Vector3 (1, 1, 1);
				if (GameModel.Instance.riffleAmmo > 0) {
					r_lockState.sprite = freestate;
					r_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", true);
				} else {
					// An empty rifle shows its cost label again for the 25-volt refill.
					r_lockState.sprite = unlocked;
					r_cost.SetActive (true);
					r_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", false);
				}
			}
		} else {
			if (!r_cost.activeSelf) {
				r_cost.SetActive (true);
			}
			r_lockState.sprite = locked;
			r_lockState.gameObject.transform.localPosition = new Vector3 (0, -0.03f, -0.1f);
			r_lockState.gameObject.transform.localScale = new Vector3 (1, 1, 1);
		}

		// Sniper slot, driven by sniperAmmo and code 7.
		if (GameModel.Instance.isSniperUnlocked) {
			if (sn_cost.activeSelf) {
				sn_cost.SetActive (false);
			}
			if (_equipped == 7) {
				sn_lockState.sprite = selected;	
				sn_lockState.gameObject.transform.localPosition = new Vector3 (0, 0, -0.1f);
				sn_lockState.gameObject.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
				if (GameModel.Instance.sniperAmmo > 0) {
					sn_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", true);
				} else {
					sn_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", false);
				}
			} else {
				
				sn_lockState.gameObject.transform.localPosition = new Vector3 (0, 0, -0.1f);
				sn_lockState.gameObject.transform.localScale = new Vector3 (1, 1, 1);
				if (GameModel.Instance.sniperAmmo > 0) {
					sn_lockState.sprite = freestate;
					sn_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", true);
				} else {
					// An empty sniper shows its cost label again for the 30-volt refill.
					sn_lockState.sprite = unlocked;
					sn_cost.SetActive (true);
					sn_lockState.gameObject.transform.parent.GetComponent<Animator>().SetBool("hasAmmo", false);
				}
			}
		} else {
			if (!sn_cost.activeSelf) {
				sn_cost.SetActive (true);
			}
			sn_lockState.sprite = locked;	
			sn_lockState.gameObject.transform.localPosition = new Vector3 (0, -0.03f, -0.1f);
			sn_lockState.gameObject.transform.localScale = new Vector3 (1, 1, 1);	
		}

	}
}
