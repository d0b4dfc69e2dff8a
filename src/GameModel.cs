/*
 * Holds the game's shared state in one persistent component: weapon unlocks and ammo, wave count,
 * score, volts, turret costs, and the pause, death and reset flags that other scripts poll each
 * frame. Other code reaches it through Instance, which creates a GameObject carrying it on first
 * use if none exists yet. Turret purchases check and spend volts in a single call. Setting isReset
 * to true puts the run's progress back to starting values. is16x10 recomputes a screen-shape test
 * from the current window on every read.
 */
using UnityEngine;

public class GameModel : MonoBehaviour
{
		#region Core
		/// <summary>
		/// Backing field for Instance, set by Awake or by the lazy getter, whichever runs first.
		/// </summary>
		private static GameModel _instance;
		#endregion
		#region Upgrades
		private bool _speedIncrease; //Rocket Upgrade
		private bool _isSpeedSlowed; //Sling Shot affects
		private bool _lowHealth; //boolean that is triggered when 25% or less health is left.
		private int _shotgunAmmo;
		private int _smgAmmo;
		private int _riffleAmmo;
		private int _sniperAmmo;
		private bool _isDualPistolUnlocked;
		private bool _isShotgunUnlocked;
		private bool _isSMGUnlocked;
		private bool _isRifleUnlocked;
		private bool _isSniperUnlocked;
		#endregion

		#region Game State

		#region Default Values
		private bool _isDead;
		private bool _isReset;
		private int _score;
		#endregion
		#region Wave Management
		/// <summary>
		/// Waves count from 1, and isReset sets the count back to 1.
		/// </summary>
		private int _waveCount = 1;
		public bool isTitleScreenActive = true;
		#endregion
		#region Gun Management
		private int _gunModel = 1;
		#endregion
		#region Currency Management
		private int _volts = 10;
		#endregion
		#region Pause Management
		/// <summary>
		/// Starts true, so nothing plays until the title screen's Play button unpauses the game.
		/// </summary>
		private bool _isGamePaused = true;
		#endregion
		#region Turret Upgrades //Each turret has one upgrade.
		/// <summary>
		/// Starting price of each turret in volts; isReset sets all four to 10, not back to 20.
		/// </summary>
		private int _gravityCost = 20;
		private int _gunCost = 20;
		private int _missleCost = 20;
		private int _regenCost = 20;
		public float regenPercent = .15f;
		#endregion
		#endregion
		#region Q&A
		bool _is16x10;
		#endregion

		void Awake ()
		{
				// A second copy logs an error and returns without claiming the singleton, so
				// _instance keeps pointing at the first one and the second component is left in
				// place.
				if (_instance != null && _instance != this) {
						Debug.LogError ("Cannot have two instances of singleton. Self destruction in 3...");
						return;
				}
				_instance = this;
				// Keeps this object alive across scene loads, so the state carries over between
				// scenes.
				DontDestroyOnLoad (this);
		}

		public static GameModel Instance {
				get {
						if (_instance == null) {
								// AddComponent runs Awake at once, which already stores the new
								// component, so this assignment stores the same object and callers
								// never get null.
								_instance = new GameObject ("GameModel").AddComponent<GameModel> ();
						}
						return _instance;
				}
		}

		#region Modifiers
		public bool speedIncrease {
				get { return _speedIncrease; }
				set { _speedIncrease = value; }
		}

		public bool isSpeedSlowed {
				get { return _isSpeedSlowed; }
				set { _isSpeedSlowed = value; }
		}

		public int WaveCount {
				get { return _waveCount; }
				set { _waveCount = value; }
		}

		public bool lowHealth {
				get { return _lowHealth; }
				set { _lowHealth = value; }
		}

		/// <summary>
		/// Adds the bonus for score based off wave count
		/// </summary>
		public float WaveBonus ()
		{
				// WaveCount / 2 is integer division done before the conversion to float, so wave 5
				// gives 2 and wave 1 gives 0.
				return Instance.WaveCount / 2;
		}
		#endregion
		#region Game State Modifiers
		public int gunModel {
				get { return _gunModel; }
				set {
						// Only models 1 through 7 are accepted; any other value logs an error and
						// the previous model stays.
						if (value < 8 && value > 0) {
								_gunModel = value;
						} else {
								Debug.LogError ("INVAILD GUN MODEL VALUE");
						}
				}
		}

		#region Gun Ammo
		public int shotgunAmmo {
				get { return _shotgunAmmo; }
				set { _shotgunAmmo = value; }
		}

		public int smgAmmo {
				get { return _smgAmmo; }
				set { _smgAmmo = value; }
		}

		public int riffleAmmo {
				get { return _riffleAmmo; }
				set { _riffleAmmo = value; }
		}

		public int sniperAmmo {
				get { return _sniperAmmo; }
				set { _sniperAmmo = value; }
		}
		#endregion
		#region Gun unlock
		public bool isDualPistolUnlocked {
				get { return _isDualPistolUnlocked; }
				set { _isDualPistolUnlocked = value; }
		}

		public bool isShotgunUnlocked {
				get { return _isShotgunUnlocked; }
				set { _isShotgunUnlocked = value; }
		}

		public bool isSMGUnlocked {
				get { return _isSMGUnlocked; }
				set { _isSMGUnlocked = value; }
		}

		public bool isRifleUnlocked {
				get { return _isRifleUnlocked; }
				set { _isRifleUnlocked = value; }
		}

		public bool isSniperUnlocked {
				get { return _isSniperUnlocked; }
				set { _isSniperUnlocked = value; }
		}
		#endregion
		#region Dead State
		public bool isGamePaused {
				get { return _isGamePaused; }
				set { _isGamePaused = value; }
		}

		public bool isDead {
				get { return _isDead; }
				set { _isDead = value; }
		}

		public bool isReset {
				get { return _isReset; }
				set {
						_isReset = value;
						// Only a true value wipes progress; setting false just clears the flag,
						// and a true flag stays true until something sets it false.
						if (_isReset) {
								_score = 0;
								_volts = 10;
	
								_gunModel = 1;
	
								_isDualPistolUnlocked = false;
								_isShotgunUnlocked = false;
								_shotgunAmmo = 0;
								_isSMGUnlocked = false;
								_smgAmmo = 0;
								_isRifleUnlocked = false;
								_riffleAmmo = 0;
								_isSniperUnlocked = false;
								_sniperAmmo = 0;
	
								_gravityCost = 10;
								_gunCost = 10;
								_missleCost = 10;
								_regenCost = 10;

								_speedIncrease = false;
								_isSpeedSlowed = false;
								_waveCount = 1;
						}
				}
		}
		#endregion
		#endregion
		#region Currency
		public int volts {
				get { return _volts; }
				set { _volts = value; }
		}

		public int score {
				get { return _score; }
				set { _score = value; }
		}

		public int GravityCost {
				get { return _gravityCost; }
				set { _gravityCost = value; }
		}

		public bool CanMakeTurretGravity ()
		{
				// Checks and spends in one step: with 25 volts and a cost of 20, volts drop to 5
				// and true is returned; with 15 volts nothing changes and false is returned.
				if (_volts >= _gravityCost) {
						Debug.Log (_volts);
						_volts = _volts - _gravityCost;
						Debug.Log (_volts);
						return true;
				}
				return false;
		}

		public int GunCost {
				get { return _gunCost; }
				set { _gunCost = value; }
		}

		public bool CanMakeTurretGun ()
		{
				// Same check-and-spend as the gravity turret, against the gun cost; the missile
				// and regen purchases below follow the same pattern with their own costs.
				if (_volts >= _gunCost) {
						_volts = _volts - _gunCost;
						return true;
				}
				return false;
		}

		public int MissleCost {
				get { return _missleCost; }
				set { _missleCost = value; }
		}

		public bool CanMakeTurretMissle ()
		{
				if (_volts >= _missleCost) {
						_volts = _volts - _missleCost;
						return true;
				}
				return false;
		}

		public int RegenCost {
				get { return _regenCost; }
				set { _regenCost = value; }
		}

		public bool CanMakeTurretRegen ()
		{
				if (_volts >= _regenCost) {
						_volts = _volts - _regenCost;
						return true;
				}
				return false;
		}
		
		#endregion

		#region Q&A Properties

		public bool is16x10 {
				get { 
						// Width divided by height is compared with 1.7777778; any window
						// relatively narrower counts as true, e.g. 1920x1200 gives 1.6, a ratio of
						// 0.9, so true, while 2560x1080 gives about 2.37 and false.
						float targetaspect = 1.7777778f;
						float windowaspect = (float)Screen.width / (float)Screen.height; 
						if (windowaspect / targetaspect < 1) {
								_is16x10 = true; 
						} else {
								_is16x10 = false;
						}
						return _is16x10;
				}
				// A value set here lasts only until the next read, because the getter recomputes
				// the field from the screen size each time.
				set { _is16x10 = value; }
		}

		#endregion 

}
