using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives firing, reloads and pickup timers for the player's current gun, with gun numbers 1 to 7
/// kept in GameModel.Instance.gunModel.
/// </summary>
public class WeaponSystem : MonoBehaviour
{

	public GameObject Bullet;
	public GameObject leftTip, rightTip;
	public bool isFiring;
	public GameObject DamageBonus;

	// Private Variables
	private Animator _animator;
	private float _damage;
	private float _bulletSpeed;
	private float _fireRate;
	private float _reloadTime;
	private int _magazine;
	private bool _piercing;
	private bool _dualWeld;
	private float _bulletPowerBonus;
	private float _powerCountdown;
	private float _speedCountdown;
	private float _fireRateCountdown;
	private float _reloadTimeCountdown;
	private int _currentMagazineSize;
	private List<GameObject> _bullets;

	/// <summary>
	/// The bullet list must exist and the Animator must be cached before SetToPistol, which writes
	/// to the Animator.
	/// </summary>
	void Start() {
		_bullets = new List<GameObject> ();
		_animator = this.gameObject.transform.GetComponent<Animator> ();

		SetToPistol ();

		// The damage bonus indicator starts hidden and is shown only while a "Shot" pickup is
		// active.
		DamageBonus.SetActive (false);
	}

	void Update ()
	{

		// If game is paused, do nothing.
		if (GameModel.Instance.isGamePaused)
		{
			// Pausing skips every countdown, so fire, reload and bonus timers all freeze.
			return;
		}

		// Countdown to fire next bullet
		if (_fireRateCountdown > 0)
		{
			// Firing waits until the countdown reaches zero or below, so at most one shot is fired
			// per _fireRate seconds.
			_fireRateCountdown -= Time.deltaTime;
		}
		else
			// If isFiring true and mag is greater than 0, fire!
			if (isFiring == true && _currentMagazineSize > 0)
		{
			// Restart the gap before the next shot. For example, the sniper's 0.9 allows about one
			// shot every 0.9 seconds.
			_fireRateCountdown = _fireRate;

			_animator.speed = 1;
			_animator.SetTrigger ("fire_pistol");
			
			// Play gunshot SFX, depending on current gun, and remove ammo (except from pistol)
			if (GameModel.Instance.gunModel == 1)
			{
				AudioModel.Instance.PlayFX (AudioModel.Instance.GetEffectByName ("S9Togusa_Pistol"));
			} 
			else if (GameModel.Instance.gunModel == 2)
			{
				AudioModel.Instance.PlayFX (AudioModel.Instance.GetEffectByName ("S9Togusa_Pistol"));
			} 
			else if (GameModel.Instance.gunModel == 3)
			{
				AudioModel.Instance.PlayFX (AudioModel.Instance.GetEffectByName ("Lupara_Shotgun")); 
				// Spare ammo drops by one for each trigger pull. Extra burst or dual bullets take
				// only from the magazine.
				GameModel.Instance.shotgunAmmo--;
			} 
			else if (GameModel.Instance.gunModel == 4)
			{
				AudioModel.Instance.PlayFX (AudioModel.Instance.GetEffectByName ("IMI Uziel_SMG"));
				GameModel.Instance.smgAmmo-=1;
			} 
			else if (GameModel.Instance.gunModel == 5)
			{
				AudioModel.Instance.PlayFX (AudioModel.Instance.GetEffectByName ("IMI Uziel_SMG"));
				GameModel.Instance.smgAmmo-=1;
			} 
			else if (GameModel.Instance.gunModel == 6)
			{
				AudioModel.Instance.PlayFX (AudioModel.Instance.GetEffectByName ("H2 Burst_Assault_Rifle"));
				GameModel.Instance.riffleAmmo--;
			} 
			else if (GameModel.Instance.gunModel == 7)
			{
				AudioModel.Instance.PlayFX (AudioModel.Instance.GetEffectByName ("Evgeny_Sniper_Rifle"));
				GameModel.Instance.sniperAmmo--;
			}

			
			// Create first bullet
			_bullets.Add(Instantiate(this.Bullet, leftTip.transform.position, 
			                       leftTip.transform.rotation) as GameObject);
			
			// Set specs of first Bullet
			_bullets[_bullets.Count - 1].GetComponent<Bullet>().SetSpecs(_damage + _bulletPowerBonus, _bulletSpeed, _piercing);

			// Remove bullet from magazine
			_currentMagazineSize--;


			// If Burst, shoot 2 more bullets
			if (GameModel.Instance.gunModel == 6)
			{
				// The burst runs over later frames, so its two extra bullets and their magazine
				// checks come after this frame's code.
				StartCoroutine(ShootTwoMore());
			}				
			
			// If Dual Weilding, shoot another bullet
			if (_dualWeld == true)
			{
				// The second bullet comes from the right tip and also takes one round from the
				// magazine.
				_bullets.Add(Instantiate(this.Bullet, rightTip.transform.position, 
				                       rightTip.transform.rotation) as GameObject);
				
				// Set specs of second Bullet
				_bullets[_bullets.Count - 1].GetComponent<Bullet>().SetSpecs(_damage + _bulletPowerBonus, _bulletSpeed, _piercing);
				
				// Remove bullet from magazine
				_currentMagazineSize--;
				
			}


			// Check if need to reload if gun becomes empty
			CheckMag();
		}
			


		// Start reload countdown if greater than 0
		if (_reloadTimeCountdown > 0)
		{
			// The reload runs only while this countdown is positive.
			_reloadTimeCountdown -= Time.deltaTime;

			
			// Reload after reload countdown is done
			if (_reloadTimeCountdown < 0)
			{
				// Start from a full magazine. The switch below cuts it down when the gun's spare
				// ammo is smaller.
				_currentMagazineSize = _magazine;

				// Depending on the gun, we set how much ammunition we have left or not.
				switch (GameModel.Instance.gunModel)
				{
					case 1:
						_currentMagazineSize = _magazine;
					break;
					
					case 2:
						_currentMagazineSize = _magazine;
					break;
					
					case 3:
						if (GameModel.Instance.shotgunAmmo < _magazine)
						{
							// With less spare than a full magazine, all of the spare goes in. For
							// example, 3 spare and a magazine of 7 gives 3 rounds and 0 spare.
							_currentMagazineSize = GameModel.Instance.shotgunAmmo;
							GameModel.Instance.shotgunAmmo = 0;
						}
					break;
					
					case 4:
						if (GameModel.Instance.smgAmmo < _magazine)
						{
							_currentMagazineSize = GameModel.Instance.smgAmmo;
							GameModel.Instance.smgAmmo = 0;
						}
					break;     

                    case 5:
						if (GameModel.Instance.smgAmmo < _magazine)
						{
							_currentMagazineSize = GameModel.Instance.smgAmmo;
							GameModel.Instance.smgAmmo = 0;
						}
						break;

					case 6:
						if (GameModel.Instance.riffleAmmo < _magazine)
						{
							_currentMagazineSize = GameModel.Instance.riffleAmmo;
							GameModel.Instance.riffleAmmo = 0;
						}
					break;
					
					case 7:
						if (GameModel.Instance.sniperAmmo < _magazine)
						{
							_currentMagazineSize = GameModel.Instance.sniperAmmo;
							GameModel.Instance.sniperAmmo = 0;
						}
					break;
				}

				// With nothing loaded after the reload, fall back to the best pistol.
				if (_currentMagazineSize <= 0)
				{
					if (GameModel.Instance.isDualPistolUnlocked)
					{
						SetToDualPistol();
					}else
					{
						SetToPistol();
					}

				}
			}
		}

		// Start bonus power countdown if greater than 0
		if (_bulletPowerBonus != 0)
		{
			if (_powerCountdown > 0)
			{
				_powerCountdown -= Time.deltaTime;
			}else
			{
				DamageBonus.SetActive(false);
				// When the bonus runs out, damage returns to the gun's base value.
				_bulletPowerBonus = 0;

			}
		}

		// Start bonus speed countdown if greater than 0
		if (_speedCountdown > 0)
		{
			_speedCountdown -= Time.deltaTime;

			// The flag is cleared once, on the frame the countdown crosses zero.
			if (_speedCountdown <= 0)
			{
				GameModel.Instance.speedIncrease = false;
			}
		}
	}

	// Check for collisions with powerups
	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.tag == "Shield")
		{
			this.gameObject.GetComponent<PlayerHealth>().ActivateShield();
			Destroy(coll.gameObject);
		}else if(coll.gameObject.tag == "Shot")
		{
			DamageBonus.SetActive(true);
			// The bonus equals the current gun's base damage, which doubles damage for 10 seconds.
			// For example, a shotgun bullet does 20 + 20 = 40.
			_bulletPowerBonus = _damage;
			// Picking up another "Shot" resets the timer to 10 seconds and sets the bonus again
			// from the current gun.
			_powerCountdown = 10;
			Destroy(coll.gameObject);
		}else if(coll.gameObject.tag == "Speed")
		{
			GameModel.Instance.speedIncrease = true;
			_speedCountdown = 10;
			Destroy(coll.gameObject);
		}else if(coll.gameObject.tag == "Medkit")
		{
			this.gameObject.GetComponent<PlayerHealth>().Medkit();
			Destroy(coll.gameObject);
		}

	}

	// Burst mode, shot two more bullets after, assuming mag is not too low.
	IEnumerator ShootTwoMore()
	{
		if (_currentMagazineSize > 0)
		{
			yield return new WaitForSeconds(0.02f);
			_bullets.Add(Instantiate(this.Bullet, leftTip.transform.position, 
			                        leftTip.transform.rotation) as GameObject);
			// The bonus is read when each bullet is made, so a bonus that ends mid-burst applies
			// only to the bullets made before it ended.
			_bullets[_bullets.Count - 1].GetComponent<Bullet>().SetSpecs(_damage + _bulletPowerBonus, _bulletSpeed, _piercing);
			_currentMagazineSize--;
			CheckMag();
		}

		if (_currentMagazineSize > 0)
		{
			yield return new WaitForSeconds(0.02f);
			_bullets.Add(Instantiate(this.Bullet, leftTip.transform.position, 
			                        leftTip.transform.rotation) as GameObject);
			_bullets[_bullets.Count - 1].GetComponent<Bullet>().SetSpecs(_damage + _bulletPowerBonus, _bulletSpeed, _piercing);
			_currentMagazineSize--;	
			CheckMag();
		}
	}

	// Check if weapon needs reload, play SFX and reset reload countdown if needed
	private void CheckMag()
	{
		if (_currentMagazineSize <= 0)
		{
			if (GameModel.Instance.gunModel == 1)
			{
				AudioModel.Instance.PlayFX (AudioModel.Instance.GetEffectByName("Clip_Reload"));
			} 
			else if (GameModel.Instance.gunModel == 2)
			{
				AudioModel.Instance.PlayFX (AudioModel.Instance.GetEffectByName("Clip_Reload"));
			} 
			else if (GameModel.Instance.gunModel == 3)
			{
				AudioModel.Instance.PlayFX (AudioModel.Instance.GetEffectByName ("Lupara_Shotgun_Reload"));
			} 
			else if (GameModel.Instance.gunModel == 4)
			{
				AudioModel.Instance.PlayFX (AudioModel.Instance.GetEffectByName("Clip_Reload"));
			}           
			else if (GameModel.Instance.gunModel == 5)
			{
				AudioModel.Instance.PlayFX (AudioModel.Instance.GetEffectByName("Clip_Reload"));
			}
			else if (GameModel.Instance.gunModel == 6)
			{
				AudioModel.Instance.PlayFX (AudioModel.Instance.GetEffectByName("Clip_Reload"));
			} 
			else if (GameModel.Instance.gunModel == 7)
			{
				AudioModel.Instance.PlayFX (AudioModel.Instance.GetEffectByName("Evgeny_Sniper_Rilfe_Reload"));
			} 
			// Setting this again restarts a reload that is already in progress.
			_reloadTimeCountdown = _reloadTime;
		}
	}

	/* Below Set The Weapon Function.  Sets weapon parameter including:
		- damage (how much damage bullets from this gun do), 
		- bulletSpeed (how fast the bullets are), 
		- fireRate (how fast you can shoot): 
		- reloadTime (how long the reload animation takes)
		- magazine (max capability of gun)
		- currentMag (starting capability after reload)
		- piercing (All bullets pierce or no bullets pierce)
		- dualWeild (a second bullet is fired from the right tip)
	*/
	public void SetToPistol()
	{
		// Once dual pistols are unlocked, picking the pistol always gives dual pistols.
		if (GameModel.Instance.isDualPistolUnlocked)
		{
			SetToDualPistol ();
		} else
		{
			GameModel.Instance.gunModel = 1;
			_damage = 10;
			_bulletSpeed = 9;
			_fireRate = .3f;
			_reloadTime = 1.25f;
			_magazine = 10;
			// Changing gun always gives a full magazine, whatever was left in the previous gun.
			_currentMagazineSize = _magazine;
			_piercing = false;
			_dualWeld = false;

			_animator.SetInteger ("GunModel", GameModel.Instance.gunModel);

			// The muzzle tip moves to match each gun's sprite. The longer guns use -2.5 on y.
			leftTip.transform.localPosition = new Vector3 (.5f, -1.85f, 0);
		}
	}

	public void SetToDualPistol()
	{
		GameModel.Instance.gunModel = 2;
		_damage = 10;
		_bulletSpeed = 9;
		_fireRate = .3f;
		_reloadTime = 1.75f;
		_magazine = 20;
		_currentMagazineSize = _magazine;
		_piercing = false;
		_dualWeld = true;
		
		_animator.SetInteger("GunModel", GameModel.Instance.gunModel);
		
		leftTip.transform.localPosition = new Vector3(.5f, -1.85f, 0);
	}

	public void SetToShotgun()
	{
		GameModel.Instance.gunModel = 3;
		_damage = 20;
		_bulletSpeed = 7;
		_fireRate = .5f;
		_reloadTime = 2f;
		_magazine = 7;
		_currentMagazineSize = _magazine;
		_piercing = false;
		_dualWeld = false;
		
		_animator.SetInteger("GunModel", GameModel.Instance.gunModel);
		
		leftTip.transform.localPosition = new Vector3(.5f, -2.5f, 0);
	}

	public void SetToSMG()
	{
		GameModel.Instance.gunModel = 4;
		_damage = 10;
		_bulletSpeed = 12;
		_fireRate = .15f;
		_reloadTime = 1.25f;
		_magazine = 36;
		_currentMagazineSize = _magazine;
		_piercing = false;
		_dualWeld = false;
		
		_animator.SetInteger("GunModel", GameModel.Instance.gunModel);
		
		leftTip.transform.localPosition = new Vector3(.5f, -1.85f, 0);
	}

	public void SetToDualSMG()
	{
		GameModel.Instance.gunModel = 5;
		_damage = 10;
		_bulletSpeed = 12;
		_fireRate = .4f;
		_reloadTime = 1.5f;
		_magazine = 72;
		_currentMagazineSize = _magazine;
		_piercing = false;
		_dualWeld = true;
		
		_animator.SetInteger("GunModel", GameModel.Instance.gunModel);
		
		leftTip.transform.localPosition = new Vector3(.5f, -1.85f, 0);
	}

	public void SetToRifle()
	{
		GameModel.Instance.gunModel = 6;
		_damage = 25;
		_bulletSpeed = 10;
		_fireRate = .4f;
		_reloadTime = 1.75f;
		_magazine = 24;
		_currentMagazineSize = _magazine;
		_piercing = false;
		_dualWeld = false;
		
		_animator.SetInteger("GunModel", GameModel.Instance.gunModel);
		
		leftTip.transform.localPosition = new Vector3(.5f, -2.5f, 0);
	}

	public void SetToSniper()
	{
		GameModel.Instance.gunModel = 7;
		_damage = 35;
		_bulletSpeed = 10;
		_fireRate = .9f;
		_reloadTime = 2.5f;
		_magazine = 5;
		_currentMagazineSize = _magazine;
		_piercing = true;
		_dualWeld = false;
		
		_animator.SetInteger("GunModel", GameModel.Instance.gunModel);
		
		leftTip.transform.localPosition = new Vector3(.5f, -2.5f, 0);
	}

	/* Resets game back to beginning stats: 
		No unlocked guns, pistol on hand, no ammunition besides in current magazine
	*/ 
	public void Reset()
	{
		GameModel.Instance.isDualPistolUnlocked = false;
		GameModel.Instance.isShotgunUnlocked = false;
		GameModel.Instance.isSMGUnlocked = false;
		GameModel.Instance.isRifleUnlocked = false;
		GameModel.Instance.isSniperUnlocked = false;
		GameModel.Instance.gunModel = 1;

		SetToPistol ();

		// Spare ammo is cleared after the gun switch. The pistol's 10 loaded rounds remain.
		GameModel.Instance.shotgunAmmo = 0;
		GameModel.Instance.smgAmmo = 0;
		GameModel.Instance.riffleAmmo = 0;
		GameModel.Instance.sniperAmmo = 0;
	}
}
