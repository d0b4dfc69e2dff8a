// The engine's part: the game's two levels built in code from the project's own classes, wired as
// the scripts expect. Art is blank placeholder sprites and sound is silent placeholder clips.
using UnityEngine;

/// <summary>
/// Every object here comes from Make, and Art, Circle, Box and Text then add its parts. Prefab
/// parents its objects under _prefabs, so BuildGame sets that store before its first Prefab call.
/// </summary>
public static class Levels {
	/// <summary>The level TitleAdjust_Start asks for.</summary>
	public const string Game = "LastStand";

	/// <summary>
	/// BuildTitle turns each name here into a silent mono clip through Clips. Tracks last 60
	/// seconds each, and both effect lists last 0.5 seconds. AudioModel_Init receives the names in
	/// this array order.
	/// </summary>
	public static readonly string[] Tracks = { "Last_Stand_Title", "Last_Stand_1", "Last_Stand_3", "Last_Stand_Track_4" };
	public static readonly string[] EnemyEffects = { "Barrel_Sludge", "Sludge", "Millipede", "Bristlebee_Attack", "Deathwasp_Attack",
		"Dwearian_Stinger_Attack", "Stinger_Drone_Attack", "Bunyip_Attack", "Antlion_Attack_Vortex" };
	public static readonly string[] Effects = { "UI_Confirm", "UI_Error", "Hero_Death", "Hero_Damage", "Deployment", "Gravity_Generator",
		"Expiration", "Machine_Gun_Turret_Firing_Loop", "Missle_Launch", "Missle_Impact", "Regen_Turret", "S9Togusa_Pistol", "Lupara_Shotgun",
		"Lupara_Shotgun_Reload", "IMI Uziel_SMG", "H2 Burst_Assault_Rifle", "Evgeny_Sniper_Rifle", "Evgeny_Sniper_Rilfe_Reload", "Clip_Reload" };

	/// <summary>Registers the game level and builds the title level, as the engine does at start.</summary>
	public static void Start () {
		// This only files BuildGame under the name Game. Host.Frame runs it when a queued load of
		// that name comes up, which is after that frame's scripts, coroutines and physics. A load
		// of an unregistered name is only logged as an error.
		Host.RegisterLevel (Game, BuildGame);
		// The title level is built at once, but its scripts get Awake and Start only on the next
		// Host.Frame.
		BuildTitle ();
	}

	public static void BuildTitle () {
		GameObject splash = Make ("Splash", null, 0f, 0f, -8f);
		Art (splash, "splash");
		splash.AddComponent<splashScreen> ();

		GameObject title = Make ("Title", null, 0f, 3f, -7f);
		Art (title, "title");
		title.AddComponent<TitleAdjust> ();

		GameObject loader = Make ("Loader", null, 0f, 0f, -7f);
		TitleAdjust_Start start = loader.AddComponent<TitleAdjust_Start> ();
		start.Title = title;
		// The loading text starts blank. Look lists only text that isn't blank after trimming, so
		// this line stays unlisted until a script writes to it.
		start.Loading = Text (Make ("Loading", loader.transform, 0f, -6f, 0f), "");

		AudioModel_Init sounds = new GameObject ("SoundLoader").AddComponent<AudioModel_Init> ();
		sounds.soundTracks = Clips (Tracks, 60f);
		sounds.soundEffects_enemies = Clips (EnemyEffects, 0.5f);
		sounds.soundEffects = Clips (Effects, 0.5f);
	}

	static Transform _prefabs;

	public static void BuildGame () {
		// Every Prefab object hangs under this store. It is switched off before any frame runs, so
		// Host.Frame, which wakes only live objects, never wakes them.
		_prefabs = new GameObject ("Prefabs").transform;
		_prefabs.gameObject.SetActive (false);
		// All three shots are made by Shot and are the same except that the enemy's shot is
		// tagged.
		GameObject bullet = Shot ("Bullet"), missile = Shot ("missile"), enemyBullet = Shot ("EnemyBullet");
		enemyBullet.tag = "EnemyBullet";

		// The player faces its local -y; the tips stand ahead of its collider.
		GameObject player = Make ("Player", null, 0f, 0f, -1f);
		player.tag = "Player";
		// NameToLayer gives each new name the next free number from 8 up and then keeps it. That
		// gives Player and Enemy separate fixed layers that an OverlapCircleAll mask can test.
		player.layer = LayerMask.NameToLayer ("Player");
		Art (player, "hero");
		Circle (player, 0.9f);
		player.AddComponent<Rigidbody2D> ();
		player.AddComponent<Animator> ();
		Animator feet = Make ("Feet", player.transform, 0f, 0f, 0.05f).AddComponent<Animator> ();
		WeaponSystem weapons = player.AddComponent<WeaponSystem> ();
		weapons.Bullet = bullet;
		// With the player facing local -y, its left side is +x, which is why leftTip sits at 0.5
		// and rightTip at -0.5. Placing the tips 1.85 down clears the 0.9 collider radius by 0.95.
		weapons.leftTip = Make ("leftTip", player.transform, 0.5f, -1.85f, 0f);
		weapons.rightTip = Make ("rightTip", player.transform, -0.5f, -1.85f, 0f);
		weapons.DamageBonus = Make ("DamageBonus", player.transform, 0f, 1.2f, -0.1f);
		Art (weapons.DamageBonus, "damage bonus");

		PlayerHealth health = player.AddComponent<PlayerHealth> ();
		// The bar is not a child of the player, so it doesn't move with it. It gets the player
		// only as a reference.
		health.PlayerHBar = Make ("PlayerHealthBar", null, 0f, 0f, -2f).AddComponent<PlayerHealthBar> ();
		health.PlayerHBar.Player = player;
		health.PlayerHBar.healthBarSprites = Segments (health.PlayerHBar.transform, "Health", 1.4f);
		health.PlayerHBar.FullHealth = new Sprite ("FullHealth");
		health.PlayerHBar.EmptyHealth = new Sprite ("EmptyHealth");
		health.ShieldBar = Make ("ShieldBar", null, 0f, 0f, -2f).AddComponent<ShieldBar> ();
		health.ShieldBar.Player = player;
		health.ShieldBar.ShieldBarSprites = Segments (health.ShieldBar.transform, "Shield", 1.7f);
		// The shield row starts hidden, while the health row below it starts shown.
		foreach (SpriteRenderer segment in health.ShieldBar.ShieldBarSprites) {
			segment.gameObject.SetActive (false);
		}

		// Look skips anything at or behind this z of -10. Everything built here lies in front of
		// the camera and can be listed.
		GameObject camera = Make ("Main Camera", null, 0f, 0f, -10f);
		camera.tag = "MainCamera";
		// The view is 11 units up and down from the centre. On the default 1920x1080 screen it is
		// 11 × 1920 / 1080 ≈ 19.56 units each side, so the sticks at ±14 and the texts at ±16 all
		// fit.
		camera.AddComponent<Camera> ().orthographicSize = 11f;
		camera.AddComponent<CameraAdjust2> ();
		// As a child of the camera at local z 5, this holder sits at world z -5 and follows the
		// camera.
		JoystickControls sticks = Make ("Joysticks", camera.transform, 0f, 0f, 5f).AddComponent<JoystickControls> ();
		sticks.Player = player;
		sticks.PlayersFeetAnimator = feet;
		sticks.MainCamera = camera;
		sticks.weaponSystem = weapons;
		sticks.JoystickLeft = Make ("JoystickLeft", sticks.transform, -14f, -6f, 0f);
		sticks.JoystickRight = Make ("JoystickRight", sticks.transform, 14f, -6f, 0f);
		Art (sticks.JoystickLeft, "stick");
		Art (sticks.JoystickRight, "stick");

		ScoreManager score = new GameObject ("ScoreManager").AddComponent<ScoreManager> ();
		score.Score = Text (Make ("Score", camera.transform, -16f, 9.5f, 5f), "0");
		score.Volts = Text (Make ("Volts", camera.transform, 16f, 9.5f, 5f), "10");

		// These builders run in the same call, so everything they make exists before the next
		// frame wakes any of it.
		BuildMenus ();
		BuildWeaponMenu ();
		BuildTurretMenu (bullet, missile);
		BuildGround ();
		BuildWaves (player, camera.transform, enemyBullet);
		BuildLoot ();
	}

	/// <summary>Title, options and death screens at the origin, in front of the scene; a button is a named collider.</summary>
	static void BuildMenus () {
		// The pages sit at world z -6.1, -6.5 and -7, and their buttons sit 0.1 nearer. Raycast
		// keeps the lowest z among the live colliders that hold a point. So when the option screen
		// is active it wins presses over a title-screen button at -6.2.
		MenuManager menu = Make ("Menu", null, 0f, 0f, -6f).AddComponent<MenuManager> ();
		menu.TitleScreen = Page (menu.transform, "TitleScreen", -0.1f);
		Button (menu.TitleScreen, "Play", -1f);
		Button (menu.TitleScreen, "Options", -4f);
		menu.DeathScreen = Page (menu.transform, "DeathScreen", -0.5f);
		Button (menu.DeathScreen, "Restart", -1f);
		Button (menu.DeathScreen, "Options", -4f);
		menu.OptionScreen = Page (menu.transform, "OptionScreen", -1f);
		OptionsManager options = menu.OptionScreen.AddComponent<OptionsManager> ();
		options.MusicButton = Make ("MusicButton", menu.OptionScreen.transform, 0f, 2f, -0.1f);
		options.SoundButton = Make ("SoundButton", menu.OptionScreen.transform, 0f, -1f, -0.1f);
		foreach (GameObject slider in new[] { options.MusicButton, options.SoundButton }) {
			Art (slider, "slider");
			Circle (slider, 0.6f);
		}
		Button (menu.OptionScreen, "Resume", -5f);
	}

	/// <summary>The weapon menu, which opens around the player.</summary>
	static void BuildWeaponMenu () {
		WeaponSelection weapons = new GameObject ("WeaponSelection").AddComponent<WeaponSelection> ();
		weapons.Main = Make ("Main", weapons.transform, 0f, 0f, 0f);
		// The five buttons land at x = -6 + 3i, which gives -6, -3, 0, 3 and 6. Their 2.4-unit
		// boxes leave 0.6-unit gaps between them, and their costs read 10, 15, 20, 25 and 30.
		string[] names = { "dpistol", "shotgun", "smg", "sub", "sniper" };
		SpriteRenderer[] lockStates = new SpriteRenderer[5];
		GameObject[] costs = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			GameObject button = Make (names[i], weapons.Main.transform, -6f + 3f * i, 3.5f, 0f);
			button.tag = "WeaponSelection";
			Box (button, 2.4f, 2.4f);
			button.AddComponent<Animator> ();
			lockStates[i] = Art (Make ("LockState", button.transform, 0f, 0f, -0.1f), "locked");
			costs[i] = Make ("Cost", button.transform, 0f, -1.6f, -0.1f);
			Text (costs[i], "" + (10 + 5 * i));
		}
		// These fields rely on the order of names: index 0 is dpistol, and so on up to index 4,
		// sniper.
		weapons.p_lockState = lockStates[0];
		weapons.s_lockState = lockStates[1];
		weapons.smg_lockState = lockStates[2];
		weapons.r_lockState = lockStates[3];
		weapons.sn_lockState = lockStates[4];
		weapons.p_cost = costs[0];
		weapons.s_cost = costs[1];
		weapons.smg_cost = costs[2];
		weapons.r_cost = costs[3];
		weapons.sn_cost = costs[4];
		weapons.locked = new Sprite ("locked");
		weapons.unlocked = new Sprite ("unlocked");
		weapons.selected = new Sprite ("selected");
		weapons.freestate = new Sprite ("freestate");
	}

	/// <summary>The turret menu, which opens over a base, and the turrets it deploys.</summary>
	static void BuildTurretMenu (GameObject bullet, GameObject missile) {
		TurretSelection turrets = new GameObject ("TurretSelection").AddComponent<TurretSelection> ();
		turrets.OrigRing = new Sprite ("ring");
		turrets.HighlightRing = new Sprite ("highlight ring");
		// The icons stand 5 units apart at (±2.5, ±2.5), so their 1.1 circles never overlap.
		turrets.GravityCost = Icon (turrets.transform, "TurretGravity", -2.5f, 2.5f);
		turrets.GunCost = Icon (turrets.transform, "TurretGun", 2.5f, 2.5f);
		turrets.MissleCost = Icon (turrets.transform, "TurretMissle", -2.5f, -2.5f);
		turrets.RegenCost = Icon (turrets.transform, "TurretRegen", 2.5f, -2.5f);

		turrets.GravityTurret = Prefab ("GravityTurret");
		// Each field is its own object in the store, not a child of its turret.
		turrets.GravityTurret.AddComponent<TurretGravity> ().Field = Prefab ("GravityField");
		turrets.RegenTurret = Prefab ("RegenTurret");
		turrets.RegenTurret.AddComponent<TurretRegen> ().Field = Prefab ("RegenField");
		turrets.GunTurret = Prefab ("GunTurret");
		turrets.GunTurret.AddComponent<Animator> ();
		TurretGun gun = turrets.GunTurret.AddComponent<TurretGun> ();
		gun.Bullet = bullet;
		gun.Tip = Tip (turrets.GunTurret, "Tip", 1.6f);
		turrets.MissleTurret = Prefab ("MissileTurret");
		turrets.MissleTurret.AddComponent<Animator> ();
		TurretMissile launcher = turrets.MissleTurret.AddComponent<TurretMissile> ();
		launcher.Bullet = missile;
		launcher.Tip = Tip (turrets.MissleTurret, "Tip", 1.6f);
	}

	/// <summary>Rocks, the two path clearers that cross at the origin, and the turret bases.</summary>
	static void BuildGround () {
		LevelGenerator level = new GameObject ("LevelGenerator").AddComponent<LevelGenerator> ();
		// One clearer is 60 wide and 3 high and the other 3 wide and 50 high. Rocks carry no
		// Rigidbody2D, and Host.Physics reports contacts only where at least one side has a body.
		// The clearers' bodies are therefore what let their contacts with rocks be reported.
		level.PathClearers = new[] { Make ("PathClearer", null, 0f, 0f, 0f), Make ("PathClearer", null, 0f, 0f, 0f) };
		Box (level.PathClearers[0], 60f, 3f);
		Box (level.PathClearers[1], 3f, 50f);
		foreach (GameObject clearer in level.PathClearers) {
			clearer.tag = "Enviroment";
			clearer.AddComponent<Col> ();
			clearer.AddComponent<Rigidbody2D> ();
		}
		level.Rocks = new[] { Prefab ("Rock"), Prefab ("Boulder") };
		foreach (GameObject rock in level.Rocks) {
			rock.AddComponent<Rock> ();
			Circle (rock, 1.5f);
		}
		level.Turret = Prefab ("Turret");
		level.Turret.tag = "TurretBase";
		level.Turret.AddComponent<Animator> ();
		Circle (level.Turret, 1.2f);
		GameObject blast = Prefab ("Explosion");
		blast.AddComponent<explosion> ();
		level.Turret.AddComponent<TurretBase> ().Explosion = blast;
	}

	/// <summary>The wave manager with its spawn points, texts and the nine enemy prefabs.</summary>
	static void BuildWaves (GameObject player, Transform camera, GameObject enemyBullet) {
		WaveManager waves = new GameObject ("WaveManager").AddComponent<WaveManager> ();
		waves.Player = player;
		waves.WaveText = Text (Make ("WaveText", camera, 0f, 7f, 5f), "");
		waves.WaveText.gameObject.SetActive (false);
		waves.WaveCountDownText = Text (Make ("WaveCountDownText", camera, 0f, 5f, 5f), "");
		// The spawn points sit at the four corners (±30, ±20). With the camera at the origin on a
		// 1920x1080 screen, these lie outside its 19.56 by 11 half-extents.
		waves.SpawnPoints = new[] { Make ("SpawnPoint", null, -30f, 20f, -1f), Make ("SpawnPoint", null, 30f, 20f, -1f),
			Make ("SpawnPoint", null, -30f, -20f, -1f), Make ("SpawnPoint", null, 30f, -20f, -1f) };

		// The later steps reach enemies by position: 2 and 3 are the shooters, 6 is the millipede,
		// and 7 and 8 are the pits. Reordering this list breaks them.
		waves.Enemies = new[] { Enemy<SludgeAI> ("Sludge"), Enemy<BarrelSludge> ("BarrelSludge"), Enemy<BristleBeeAI> ("BristleBee"),
			Enemy<StingerAI> ("Stinger"), Enemy<DeathwaspAI> ("Deathwasp"), Enemy<DwearianAI> ("Dwearian"), Enemy<MillipedeAI> ("Millipede"),
			Prefab ("AntlionPit"), Prefab ("BunyipPit") };
		// Each FirePosition sits at 1.2, which puts it 0.4 beyond the 0.8 collider of the enemy
		// that fires from it.
		foreach (int shooter in new[] { 2, 3 }) {
			EnemyAI ai = waves.Enemies[shooter].GetComponent<EnemyAI> ();
			ai.Bullet = enemyBullet;
			ai.FirePosition = Tip (ai.gameObject, "FirePosition", 1.2f);
		}
		for (int i = 1; i <= 3; i++) {
			// The segments trail the head at x -1, -2 and -3, one unit apart.
			Art (Make ("Segment" + i, waves.Enemies[6].transform, -i, 0f, 0f), "segment").gameObject.AddComponent<Animator> ();
		}

		// The pit itself has no EnemyAI. Only its hidden Antlion child goes through Foe.
		AntlionGameplay pit = waves.Enemies[7].AddComponent<AntlionGameplay> ();
		pit.Idle = Make ("Idle", pit.transform, 0f, 0f, 0f);
		Art (pit.Idle, "idle antlion");
		pit.Idle.AddComponent<Animator> ();
		pit.Antlion = Boss<AntlionAI> (pit.transform, "Antlion", 0f, 1.5f);
		pit.Antlion.SetActive (false);

		// The body hides 5 below its root; the tail turns about the root.
		BunyipAI bunyip = Boss<BunyipAI> (waves.Enemies[8].transform, "Bunyip", -5f, 2f).GetComponent<BunyipAI> ();
		bunyip.Tail = Make ("Tail", waves.Enemies[8].transform, 0f, 0f, 0f);
		// The tail's 36-unit box turns with the object, so it reaches 18 units each side of the
		// root. At 345° its far end lies at about (18 cos 15°, -18 sin 15°) ≈ (17.4, -4.7).
		bunyip.Tail.transform.eulerAngles = new Vector3 (0f, 0f, 345f);
		Art (bunyip.Tail, "tail");
		Box (bunyip.Tail, 36f, 1.2f);
		bunyip.Tail.AddComponent<BunyipTail> ();
	}

	/// <summary>What a dead enemy leaves: a volt, and the pickups the player's scripts handle on contact.</summary>
	static void BuildLoot () {
		PickupDropSystem loot = new GameObject ("PickupDropSystem").AddComponent<PickupDropSystem> ();
		loot.Volt = Prefab ("Volt");
		loot.Volt.AddComponent<VoltScript> ();
		Circle (loot.Volt, 0.5f);
		string[] tags = { "Shield", "Shot", "Speed", "Medkit" };
		string[] guns = { "DualPistol", "Shotgun", "SMG", "Rifle", "Sniper" };
		int[] models = { 2, 3, 5, 6, 7 };
		loot.Pickups = new GameObject[tags.Length + guns.Length];
		for (int i = 0; i < loot.Pickups.Length; i++) {
			// The first four entries take the tag names. The rest take a gun name plus "Pickup",
			// so entry 4 is DualPistolPickup and its sprite is named "dualpistolpickup".
			loot.Pickups[i] = Prefab (i < tags.Length ? tags[i] : guns[i - tags.Length] + "Pickup");
			Circle (loot.Pickups[i], 0.6f);
			if (i < tags.Length) {
				loot.Pickups[i].tag = tags[i];
			} else {
				// The GunModel values follow guns by index: DualPistol gets 2, Shotgun 3, SMG 5,
				// Rifle 6 and Sniper 7.
				loot.Pickups[i].AddComponent<WeaponPickup> ().GunModel = models[i - tags.Length];
			}
		}
	}

	/// <summary>An object under the inactive prefab store, so its scripts never run.</summary>
	static GameObject Prefab (string name) {
		GameObject o = Make (name, _prefabs, 0f, 0f, 0f);
		// The sprite takes the lowercased name, which is the name Look prints for it.
		Art (o, name.ToLower ());
		return o;
	}

	static GameObject Shot (string name) {
		GameObject o = Prefab (name);
		Circle (o, 0.2f);
		o.AddComponent<Rigidbody2D> ();
		o.AddComponent<Bullet> ();
		return o;
	}

	/// <summary>A muzzle ahead of a shooter that faces its local x; a bullet flies along the muzzle's -y.</summary>
	static GameObject Tip (GameObject shooter, string name, float x) {
		GameObject tip = Make (name, shooter.transform, x, 0f, 0f);
		// Turning by 90° carries the muzzle's -y, (0, -1), onto (1, 0), the shooter's +x.
		tip.transform.rotation = Quaternion.Euler (0f, 0f, 90f);
		return tip;
	}

	static GameObject Enemy<T> (string name) where T : EnemyAI {
		// Only these ordinary enemies get a body. Bosses made by Boss get a collider but no
		// Rigidbody2D.
		GameObject o = Foe<T> (Prefab (name), 0.8f);
		o.AddComponent<Rigidbody2D> ();
		return o;
	}

	static GameObject Boss<T> (Transform root, string name, float y, float radius) where T : EnemyAI {
		GameObject o = Make (name, root, 0f, y, 0f);
		Art (o, name.ToLower ());
		return Foe<T> (o, radius);
	}

	/// <summary>What every enemy has: tag and layer "Enemy", a collider, an Animator and its script.</summary>
	static GameObject Foe<T> (GameObject o, float radius) where T : EnemyAI {
		o.tag = "Enemy";
		o.layer = LayerMask.NameToLayer ("Enemy");
		Circle (o, radius);
		o.AddComponent<Animator> ();
		o.AddComponent<T> ();
		return o;
	}

	/// <summary>A full-screen page whose collider keeps presses off the scene behind it.</summary>
	static GameObject Page (Transform menu, string name, float z) {
		GameObject page = Make (name, menu, 0f, 0f, z);
		Art (page, name);
		// The 40 by 24 box is larger than the roughly 39.1 by 22 view at size 11 on a 1920x1080
		// screen. A centred page therefore covers the whole view.
		Box (page, 40f, 24f);
		return page;
	}

	static void Button (GameObject page, string name, float y) {
		GameObject button = Make (name, page.transform, 0f, y, -0.1f);
		// Buttons are 2 high, so buttons placed at y -1 and -4 span -2 to 0 and -5 to -3 and don't
		// touch.
		Box (button, 6f, 2f);
		Text (button, name);
	}

	/// <summary>A turret icon with its ring as child 0; gives its cost text.</summary>
	static TextMesh Icon (Transform menu, string name, float x, float y) {
		GameObject icon = Make (name, menu, x, y, -0.1f);
		Circle (icon, 1.1f);
		Art (Make ("Ring", icon.transform, 0f, 0f, -0.05f), "ring");
		// The cost text starts blank and is returned so a script can fill it in.
		return Text (Make ("Cost", icon.transform, 0f, -1.4f, -0.1f), "");
	}

	static SpriteRenderer[] Segments (Transform bar, string name, float y) {
		SpriteRenderer[] segments = new SpriteRenderer[10];
		for (int i = 0; i < 10; i++) {
			// The ten segments run from x -1.35 to 1.35 in steps of 0.3, centred on the bar.
			segments[i] = Art (Make (name + i, bar, -1.35f + 0.3f * i, y, 0f), "segment");
		}
		return segments;
	}

	/// <summary>Where a world point shows on the screen, in pixels from the bottom left.</summary>
	public static Vector2 ToScreen (Vector3 world) {
		// Camera.main is null when no live object is tagged MainCamera, so callers need a camera
		// first; Look checks for one.
		Camera camera = Camera.main;
		Vector3 c = camera.transform.position;
		float halfHeight = camera.orthographicSize, halfWidth = halfHeight * UnityEngine.Screen.width / UnityEngine.Screen.height;
		// This reverses ScreenToWorldPoint and ignores the world z. With the camera at the origin,
		// size 11 and a 1920x1080 screen, the world point (14, -6) gives (14 / 19.56 + 1) / 2 ×
		// 1920 ≈ 1647 and (-6 / 11 + 1) / 2 × 1080 ≈ 245.
		return new Vector2 (((world.x - c.x) / halfWidth + 1f) / 2f * UnityEngine.Screen.width, ((world.y - c.y) / halfHeight + 1f) / 2f * UnityEngine.Screen.height);
	}

	static GameObject Make (string name, Transform parent, float x, float y, float z) {
		GameObject o = new GameObject (name);
		// The parent is set before the position, so x, y and z count from the parent, or from the
		// world when the parent is null.
		o.transform.parent = parent;
		o.transform.localPosition = new Vector3 (x, y, z);
		return o;
	}

	static SpriteRenderer Art (GameObject o, string sprite) {
		SpriteRenderer r = o.AddComponent<SpriteRenderer> ();
		r.sprite = new Sprite (sprite);
		return r;
	}

	static void Circle (GameObject o, float radius) { o.AddComponent<CircleCollider2D> ().radius = radius; }

	static void Box (GameObject o, float width, float height) { o.AddComponent<BoxCollider2D> ().size = new Vector2 (width, height); }

	static TextMesh Text (GameObject o, string text) {
		// The MeshRenderer gives Look a renderer whose material alpha defaults to 1, so the text
		// counts as shown.
		o.AddComponent<MeshRenderer> ();
		TextMesh mesh = o.AddComponent<TextMesh> ();
		mesh.text = text;
		return mesh;
	}

	static AudioClip[] Clips (string[] names, float seconds) {
		AudioClip[] clips = new AudioClip[names.Length];
		for (int i = 0; i < names.Length; i++) {
			// The sample count is 44100 × seconds, so a 60-second track is 2,646,000 samples.
			// AudioClip.Create divides by the same 44100 to get its length back in seconds.
			clips[i] = AudioClip.Create (names[i], (int)(44100 * seconds), 1, 44100, false);
		}
		return clips;
	}
}
