using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the game, through the levels as the example builds them.</summary>
public class Jobs {
	[Fact]
	public void StartUpShowsLoadingPlaysTheTitleTrackAndFadesTheSplash () {
		// One frame after Levels.Start the loading text must read 0%. After 0.1 s the title and
		// loading objects must be gone. At 2.6 s in total the splash must still be fully opaque,
		// and by 4.1 s its alpha must be zero or below.
		Play.Clear ();
		Levels.Start ();
		Host.Frame (Play.Step);
		Assert.Equal ("Loading: 0%", Play.Get<TextMesh> ("Loading").text);
		Assert.True (Play.Playing ("Last_Stand_Title"));
		Play.Wait (0.1f);
		Assert.Null (Play.Find ("Title"));
		Assert.Null (Play.Find ("Loading"));
		Assert.True (Play.Find ("TitleScreen").activeSelf);
		Play.Wait (2.5f);
		Assert.Equal (1f, Play.Get<Renderer> ("Splash").material.color.a);
		Play.Wait (1.5f);
		Assert.True (Play.Get<Renderer> ("Splash").material.color.a <= 0f);
		// Play.Clear is given no size here, and the flag is expected to stay false; the next test
		// sets 1920 by 1200.
		Assert.False (GameModel.Instance.is16x10);
	}

	[Fact]
	public void NarrowScreensShrinkTheTitleAndAreFlagged () {
		// 1920 by 1200 is a 1.6 ratio (16:10), against about 1.78 for 1920 by 1080, so the title
		// is expected at scale 0.95 and the flag set after one frame.
		Play.Clear (1920, 1200);
		Levels.Start ();
		Host.Frame (Play.Step);
		Assert.Equal (0.95f, Play.Find ("Title").transform.localScale.x);
		Assert.True (GameModel.Instance.is16x10);
	}

	[Fact]
	public void AnEmptyClipListIsLogged () {
		Play.Clear ();
		Levels.Start ();
		// The clip list is swapped after Levels.Start but before the first frame runs. The error
		// must be logged while the title track still plays.
		Play.Get<AudioModel_Init> ("SoundLoader").soundEffects = new AudioClip[0];
		Host.Frame (Play.Step);
		Assert.Contains ("Error: NO SOUND EFFECTS LISTED", Play.Log);
		Assert.True (Play.Playing ("Last_Stand_Title"));
	}

	[Fact]
	public void PlaySwapsTheTitleTrackHidesTheTitleAndUnpauses () {
		Play.Start ();
		Assert.True (GameModel.Instance.isGamePaused);
		// No wait comes between the tap and the checks. The confirm sound, the track swap, the
		// removed title screen and the unpaused game must all follow from the tap alone.
		Play.Tap ("Play");
		Assert.True (Play.Playing ("UI_Confirm"));
		Assert.False (Play.Playing ("Last_Stand_Title"));
		Assert.True (Play.Playing ("Last_Stand_1"));
		Assert.Null (Play.Find ("TitleScreen"));
		Assert.False (GameModel.Instance.isGamePaused);
	}

	[Fact]
	public void OptionsOpensAndResumeClosesTheOptionScreen () {
		Play.Start ();
		Play.Tap ("Options");
		Assert.NotNull (Play.Find ("OptionScreen"));
		// After Resume the option screen is gone and the title screen is still there.
		Play.Tap ("Resume");
		Assert.Null (Play.Find ("OptionScreen"));
		Assert.NotNull (Play.Find ("TitleScreen"));
	}

	[Fact]
	public void APressReleasedOffItsButtonDoesNothing () {
		Play.Start ();
		Play.Press (Play.Find ("Play").transform.position);
		// The press ends with a release away from the button, at (8, 8). The second release over
		// the button has no press of its own, so none of Play's effects may follow.
		Play.Release (new Vector3 (8f, 8f, 0f));
		Play.Release (Play.Find ("Play").transform.position);
		Assert.NotNull (Play.Find ("TitleScreen"));
		Assert.True (GameModel.Instance.isGamePaused);
		Assert.False (Play.Playing ("UI_Confirm"));
	}

	[Fact]
	public void DraggingASliderSetsStoresAndAppliesItsClampedVolume () {
		Play.Start ();
		Play.Tap ("Options");
		Play.Wait (0.1f);
		// Pressing the music knob, then pressing and releasing at x = 10, drags it beyond its end.
		// The knob must stop at x = 3.5 and the volume at 1, both in the model and under the
		// musicVolume key, and on the title track's source.
		Play.Press (Play.Find ("MusicButton").transform.position);
		Play.Press (new Vector3 (10f, 2f, 0f));
		Play.Release (new Vector3 (10f, 2f, 0f));
		Assert.Equal (3.5f, Play.Find ("MusicButton").transform.position.x, 3);
		Assert.Equal (1f, AudioModel.Instance.musicVolume, 3);
		Assert.Equal (1f, PlayerPrefs.GetFloat ("musicVolume"), 3);
		Assert.Equal (1f, Play.Get<AudioSource> ("MUSIC: Last_Stand_Title").volume, 3);

		Play.Press (Play.Find ("SoundButton").transform.position);
		// The music volume must still be 1 after the sound knob moves, so each knob changes only
		// its own setting.
		Play.Press (new Vector3 (-0.25f, -1f, 0f));
		Play.Release (new Vector3 (-0.25f, -1f, 0f));
		Assert.Equal (0.25f, AudioModel.Instance.fxVolume, 2);
		Assert.Equal (0.25f, PlayerPrefs.GetFloat ("fxVolume"), 2);
		Assert.Equal (1f, AudioModel.Instance.musicVolume, 3);
	}

	[Fact]
	public void TheLeftStickMovesThePlayerAndCameraAndTheRightStickAimsAndFires () {
		Play.StartGame ();
		// Finger 1 drags 100 pixels right on the left of the screen. With precision 0, both values
		// are rounded to whole numbers, so the player's x must lie roughly between 4.5 and 5.5
		// after one second.
		Play.Drag (1, 300f, 500f, 400f, 500f);
		Play.Wait (1f);
		Vector3 player = Play.Find ("Player").transform.position;
		Assert.Equal (5f, player.x, 0);
		// The camera is expected to trail the player by no more than 0.1.
		Assert.InRange (Play.Find ("Main Camera").transform.position.x, player.x - 0.1f, player.x);
		Play.Touch (1, TouchPhase.Ended, 400f, 500f);
		Play.Wait (0.5f);
		// Half a second after the finger lifts, the player's x must still round to the same tenth,
		// so movement stops with the touch.
		Assert.Equal (player.x, Play.Find ("Player").transform.position.x, 1);

		// Finger 2 on the right of the screen aims right and fires. Every bullet must be right of
		// the player, and the NotEmpty check stops Assert.All from passing on no bullets at all.
		Play.Drag (2, 1500f, 500f, 1600f, 500f);
		Play.Wait (0.2f);
		Assert.True (Play.Get<WeaponSystem> ("Player").isFiring);
		Assert.All (Play.All ("Bullet(Clone)"), b => Assert.True (b.transform.position.x > Play.Find ("Player").transform.position.x));
		Assert.NotEmpty (Play.All ("Bullet(Clone)"));
		Play.Touch (2, TouchPhase.Ended, 1600f, 500f);
		// No wait comes before this check, so lifting the finger stops firing at once.
		Assert.False (Play.Get<WeaponSystem> ("Player").isFiring);
	}

	[Fact]
	public void BulletsHurtEnemiesAndEnemyBulletsHurtThePlayer () {
		Play.StartGame ();
		// Type 0 is placed below the player, and the drag of finger 2 from y 500 to 400 points the
		// right stick downward toward it.
		EnemyAI sludge = Play.Spawn (0, new Vector3 (0f, -12f, -1f));
		Play.Drag (2, 1500f, 500f, 1500f, 400f);
		Play.Wait (1f);
		Assert.Equal (0.5f, sludge.GetHealthPercent ());
		Play.Wait (0.3f);
		Assert.True (sludge == null);
		Assert.Equal (25, GameModel.Instance.score);
		Play.Touch (2, TouchPhase.Ended, 1500f, 400f);

		// Type 2 is placed 40 units up; within 8 s its shots must empty one health segment.
		Play.Spawn (2, new Vector3 (0f, 40f, -1f));
		Play.Wait (8f);
		Assert.Equal (1, Play.Segments ("EmptyHealth"));
	}

	[Fact]
	public void PowerUpsHealDoubleDamageSpeedUpAndShield () {
		Play.StartGame ();
		GameObject[] pickups = Play.Get<PickupDropSystem> ("PickupDropSystem").Pickups;
		PlayerHealth health = Play.Get<PlayerHealth> ("Player");
		// 200 damage must empty six segments. Pickup index 3 must heal back to one empty segment.
		health.ReduceHealth (200f);
		Assert.Equal (6, Play.Segments ("EmptyHealth"));
		Object.Instantiate (pickups[3], Vector3.zero, Quaternion.identity);
		Play.Wait (0.1f);
		Assert.Equal (1, Play.Segments ("EmptyHealth"));

		// Indexes 1 and 2 are expected to give the damage bonus and the speed boost.
		Object.Instantiate (pickups[1], Vector3.zero, Quaternion.identity);
		Object.Instantiate (pickups[2], Vector3.zero, Quaternion.identity);
		Play.Wait (0.1f);
		Assert.NotNull (Play.Find ("DamageBonus"));
		EnemyAI sludge = Play.Spawn (0, new Vector3 (0f, -12f, -1f));
		Play.Drag (2, 1500f, 500f, 1500f, 400f);
		// With the bonus, the same kind of enemy must die within 1 s, where it took up to 1.3 s
		// without it.
		Play.Wait (1f);
		Assert.True (sludge == null);
		Play.Touch (2, TouchPhase.Ended, 1500f, 400f);
		Play.Drag (1, 300f, 500f, 400f, 500f);
		float x = Play.Find ("Player").transform.position.x;
		Play.Wait (1f);
		// The same drag moved the player about 5 units in a second before; here it must move 8,
		// within a rounding to one decimal.
		Assert.Equal (8f, Play.Find ("Player").transform.position.x - x, 1);
		Play.Touch (1, TouchPhase.Ended, 400f, 500f);
		// After 8 s more, both the speed boost and the damage bonus must have worn off.
		Play.Wait (8f);
		Assert.False (GameModel.Instance.speedIncrease);
		Assert.Null (Play.Find ("DamageBonus"));

		// Index 0, dropped on the player, is the shield. The 100 damage that follows must leave
		// the empty segment count at one.
		Object.Instantiate (pickups[0], Play.Find ("Player").transform.position, Quaternion.identity);
		Play.Wait (0.1f);
		health.ReduceHealth (100f);
		Assert.Equal (1, Play.Segments ("EmptyHealth"));
		Play.Wait (5f);
		// Five seconds in, five shield sprites must remain active; by ten seconds the shield must
		// be off.
		Assert.Equal (5, Play.Get<ShieldBar> ("ShieldBar").ShieldBarSprites.Count (s => s.gameObject.activeSelf));
		Play.Wait (5f);
		Assert.False (Play.Get<ShieldBar> ("ShieldBar").ShieldIsActive);
	}

	[Fact]
	public void TheWeaponMenuPausesSellsGunsForVoltsAndCloses () {
		Play.StartGame ();
		// Tapping the player opens the weapon menu and pauses the game.
		Play.Tap ("Player");
		Assert.True (GameModel.Instance.isGamePaused);
		// The shotgun cannot be bought with the starting 10 volts. The dual pistol takes all 10
		// and closes the menu, which unpauses the game.
		Play.Tap ("shotgun");
		Assert.True (Play.Playing ("UI_Error"));
		Assert.False (GameModel.Instance.isShotgunUnlocked);
		Play.Tap ("dpistol");
		Assert.True (GameModel.Instance.isDualPistolUnlocked);
		Assert.Equal (0, GameModel.Instance.volts);
		Assert.Equal (2, GameModel.Instance.gunModel);
		Assert.Null (Play.Find ("Main"));
		Assert.False (GameModel.Instance.isGamePaused);

		// 14 volts are not enough for the shotgun, and the menu stays open. 15 buys it, since 15
		// leaves 0.
		GameModel.Instance.volts = 14;
		Play.Tap ("Player");
		Assert.Equal ("selected", Play.Find ("dpistol").transform.Find ("LockState").GetComponent<SpriteRenderer> ().sprite.name);
		Play.Tap ("shotgun");
		Assert.NotNull (Play.Find ("Main"));
		GameModel.Instance.volts = 15;
		Play.Tap ("shotgun");
		Assert.Equal (28, GameModel.Instance.shotgunAmmo);
		Assert.Equal (3, GameModel.Instance.gunModel);
		Assert.Equal (0, GameModel.Instance.volts);
		Play.Tap ("Player");
		// A tap at (0, -8), away from any menu entry, closes the menu.
		Play.Tap (new Vector3 (0f, -8f, 0f));
		Assert.Null (Play.Find ("Main"));
		Assert.False (GameModel.Instance.isGamePaused);
	}

	[Fact]
	public void AWeaponPickupUnlocksItsGunAndSetsItsAmmo () {
		Play.StartGame ();
		// The value 3 set beforehand must end at 20 after pickup index 8 is touched, and the
		// pickup must be gone.
		GameModel.Instance.sniperAmmo = 3;
		Object.Instantiate (Play.Get<PickupDropSystem> ("PickupDropSystem").Pickups[8], Vector3.zero, Quaternion.identity);
		Play.Wait (0.1f);
		Assert.True (GameModel.Instance.isSniperUnlocked);
		Assert.Equal (20, GameModel.Instance.sniperAmmo);
		Assert.Empty (Play.All ("SniperPickup(Clone)"));
	}

	[Fact]
	public void TheLevelKeepsRocksApartAndOffThePathsAndSpacesFiveBases () {
		Play.Start ();
		Play.Wait (0.5f);
		Transform[] rocks = Play.Find ("LevelGenerator").transform.GetComponentsInChildren<Rock> ().Select (r => r.transform).ToArray ();
		// Split gives one more piece than there are DELETE marks. So the kept rocks plus the
		// logged deletions must come to 10 placed rocks.
		Assert.Equal (10, rocks.Length + Play.Log.Split ("DELETE").Length - 1);
		Assert.Empty (Play.All ("PathClearer"));
		foreach (Transform rock in rocks) {
			// A rock of scale 2 needs |x| and |y| above 4.5, keeping it clear of both axes through
			// the origin.
			float reach = 1.5f * rock.localScale.x + 1.5f;
			Assert.True (System.Math.Abs (rock.position.x) > reach && System.Math.Abs (rock.position.y) > reach);
			// Every pair of rocks must be at least 7 apart; a rock is skipped against itself.
			Assert.All (rocks, other => Assert.True (other == rock || Vector3.Distance (other.position, rock.position) >= 7f));
		}
		Vector3[] bases = Play.All ("Turret(Clone)").Select (b => b.transform.position).ToArray ();
		Assert.Equal (5, bases.Length);
		// Each base counts itself, so a count of 1 means no other base lies within 8 units.
		Assert.All (bases, a => Assert.Equal (1, bases.Count (b => Vector3.Distance (a, b) < 8f)));
	}

	[Fact]
	public void ABaseSellsOneTurretForItsCostAndExplodesWhenItExpires () {
		Play.StartGame ();
		// The base nearest the origin is used. It opens when tapped and shows the gun turret price
		// as 20.
		GameObject pad = Play.All ("Turret(Clone)").OrderBy (b => Vector3.Distance (b.transform.position, Vector3.zero)).First ();
		TurretSelection shop = Play.Get<TurretSelection> ("TurretSelection");
		Play.Tap (pad.transform.position);
		Assert.True (pad.GetComponent<Animator> ().GetBool ("isOpen"));
		Assert.Equal ("20", shop.GunCost.text);
		// With only 10 volts the gun turret is refused: "Gun: NO" is logged, the volts are kept,
		// and the shop sits at the pad's x.
		Play.Tap ("TurretGun");
		Assert.Contains ("Gun: NO", Play.Log);
		Assert.Equal (10, GameModel.Instance.volts);
		Assert.Equal (pad.transform.position.x, shop.transform.position.x);
		Play.Press (Play.Find ("TurretGravity").transform.position);
		// Dropping the gravity turret icon on the pad changes its first child's sprite to ring. A
		// later drop on nowhere leaves it unchanged.
		Play.Release (pad.transform.position);
		Assert.Equal ("ring", Play.Find ("TurretGravity").transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite.name);
		Play.Press (Play.Find ("TurretGravity").transform.position);
		Play.Release (Play.Nowhere ());
		Assert.Equal ("ring", Play.Find ("TurretGravity").transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite.name);

		GameModel.Instance.volts = 30;
		// At 30 volts the gun turret is bought for 20, leaving 10, and the shop is parked at x =
		// -100.
		Play.Tap ("TurretGun");
		Assert.Single (Play.All ("GunTurret(Clone)"));
		Assert.Equal (10, GameModel.Instance.volts);
		Assert.True (Play.Playing ("Deployment"));
		Assert.Equal (-100f, shop.transform.position.x);
		GameModel.Instance.volts = 20;
		Play.Tap (pad.transform.position);
		// A second turret on a base that already has one is refused with a logged message.
		Play.Tap ("TurretRegen");
		Assert.Contains ("Assigned Already!", Play.Log);
		Assert.Empty (Play.All ("RegenTurret(Clone)"));

		// Fifteen seconds later the turret must be gone, leaving one explosion and a closed pad.
		Play.Wait (15f);
		Assert.Empty (Play.All ("GunTurret(Clone)"));
		Assert.Single (Play.All ("Explosion(Clone)"));
		Assert.False (pad.GetComponent<Animator> ().GetBool ("isOpen"));
		// After tapping the expired pad and then an empty spot, the pad must be closed and the
		// shop still parked.
		Play.Tap (pad.transform.position);
		Play.Tap (Play.Nowhere ());
		Assert.False (pad.GetComponent<Animator> ().GetBool ("isOpen"));
		Assert.Equal (-100f, shop.transform.position.x);
	}

	[Fact]
	public void TurretsShootSlowAndHealWithinRangeThenGo () {
		Play.StartGame ();
		TurretSelection shop = Play.Get<TurretSelection> ("TurretSelection");
		// Type 5 targets stand 4 units from the gun turret and 7 from the missile turret. The
		// slowed enemy starts 15 units above the gravity turret, and the healed one 2 units from
		// the regen turret.
		EnemyAI gunTarget = Play.Spawn (5, new Vector3 (12f, 0f, -1f)), missileTarget = Play.Spawn (5, new Vector3 (-15f, 0f, -1f));
		EnemyAI slowed = Play.Spawn (0, new Vector3 (0f, 25f, -1f)), healed = Play.Spawn (0, new Vector3 (0f, 3f, -1f));
		Object.Instantiate (shop.GunTurret, new Vector3 (8f, 0f, -1f), Quaternion.identity);
		Object.Instantiate (shop.MissleTurret, new Vector3 (-8f, 0f, -1f), Quaternion.identity);
		Object.Instantiate (shop.GravityTurret, new Vector3 (0f, 10f, -1f), Quaternion.identity);
		Play.Wait (0.05f);
		// The regen turret goes in only after the damage, so the healing it gives can be seen.
		healed.ReduceHealth (10f);
		Play.Get<PlayerHealth> ("Player").ReduceHealth (100f);
		Object.Instantiate (shop.RegenTurret, new Vector3 (0f, 1f, -1f), Quaternion.identity);
		Play.Wait (0.1f);
		Assert.Equal (0.65f, healed.GetHealthPercent (), 3);
		Assert.Equal (1, Play.Segments ("EmptyHealth"));
		Play.Wait (0.3f);
		// Lost health is taken as 90 minus the percent times 90. For 0.5 that is 45, three gun
		// hits of 15 or neither a whole number of 20-point missiles.
		float shot = 90f - gunTarget.GetHealthPercent () * 90f, missiles = 90f - missileTarget.GetHealthPercent () * 90f;
		Assert.True (shot > 0f && shot % 15f == 0f && missiles > 0f && missiles % 20f == 0f);
		Play.Wait (3f);
		// By 3.4 s after the regen turret is placed, the player's one empty segment must be
		// healed.
		Assert.Equal (0, Play.Segments ("EmptyHealth"));

		Play.Wait (1.8f);
		float y = slowed.transform.position.y;
		Play.Wait (1f);
		// Slowed to a quarter of walk speed for half of each second, at walk speed for the rest.
		Assert.Equal (1.3f, y - slowed.transform.position.y, 1);
		// Ten more seconds must remove every turret and both fields.
		Play.Wait (10f);
		foreach (string turret in new[] { "GunTurret", "MissileTurret", "GravityTurret", "RegenTurret", "GravityField", "RegenField" }) {
			Assert.Empty (Play.All (turret + "(Clone)"));
		}
	}

	[Fact]
	public void WavesCountDownSpawnAtEveryPointAndRewardEachClearedWave () {
		Play.StartGame ();
		TextMesh banner = Play.Get<WaveManager> ("WaveManager").WaveText, countdown = Play.Get<WaveManager> ("WaveManager").WaveCountDownText;
		// Before the first wave, the banner shows the starting text and the countdown shows 4.
		Assert.Equal ("STARTING IN...", banner.text);
		Assert.Equal ("4", countdown.text);
		Play.Wait (5f);
		Assert.Equal (4, Enemies ().Count ());
		Assert.All (Enemies (), e => Assert.True (e.EnemyName == "Sludge" || e.EnemyName == "BarrelSludge"));

		// 100 points fit four kills at 25, the score one type 0 kill gave above. The volts must
		// rise from 10 to 12.
		KillAll ();
		Assert.Equal ("WAVE 2", banner.text);
		Assert.Equal (12, GameModel.Instance.volts);
		Assert.Equal (100, GameModel.Instance.score);
		Play.Wait (10.1f);
		Assert.Single (Play.All ("AntlionPit(Clone)"));

		// WaveCount is set just before the clear, so the wave that follows is reached without the
		// waves between. The music must switch from track 1 to track 3.
		GameModel.Instance.WaveCount = 9;
		KillAll ();
		Play.Wait (0.05f);
		Assert.True (Play.Playing ("Last_Stand_3"));
		Assert.False (Play.Playing ("Last_Stand_1"));
		Play.Wait (15.1f);
		Assert.Single (Play.All ("AntlionPit(Clone)"));
		Assert.Equal (4, Enemies ().Count (e => e.EnemyName != "Antlion"));

		// The later waves must bring one Antlion pit, and then one Bunyip pit as well.
		GameModel.Instance.WaveCount = 11;
		KillAll ();
		Play.Wait (15.1f);
		Assert.Single (Play.All ("AntlionPit(Clone)"));
		Assert.Single (Play.All ("BunyipPit(Clone)"));
	}

	[Fact]
	public void EnemiesRunInWalkUpAndAttackAndTheMillipedeSheds () {
		Play.StartGame ();
		EnemyAI sludge = Play.Spawn (0, new Vector3 (0f, 14f, -1f));
		EnemyAI stinger = Play.Spawn (3, new Vector3 (0f, -30f, -1f));
		EnemyAI millipede = Play.Spawn (6, new Vector3 (40f, 0f, -1f));
		Play.Wait (0.05f);
		// 32 damage must hide segment 3 only. A total of 57 must also hide segment 2.
		millipede.ReduceHealth (32f);
		Play.Wait (0.05f);
		Assert.Equal (new[] { true, true, false }, new[] { 1, 2, 3 }.Select (i => millipede.transform.Find ("Segment" + i).gameObject.activeSelf));
		millipede.ReduceHealth (25f);
		Play.Wait (0.05f);
		Assert.Equal (new[] { true, false, false }, new[] { 1, 2, 3 }.Select (i => millipede.transform.Find ("Segment" + i).gameObject.activeSelf));

		Play.Wait (2f);
		// The enemy started at y = 14, so it must now be near 14 − 5.375 = 8.625, rounded to one
		// decimal.
		Assert.Equal (14f - 2.15f * 2.5f, sludge.transform.position.y, 1);
		Play.Wait (2.85f);
		int bullets = 0;
		bool sludgeHeard = false, stingerHeard = false;
		// Frames are stepped one by one so that short sounds and bullet counts are caught at their
		// peak, not only at the end.
		for (int frame = 0; frame < 30; frame++) {
			Host.Frame (Play.Step);
			bullets = System.Math.Max (bullets, Play.All ("EnemyBullet(Clone)").Count);
			sludgeHeard |= Play.Playing ("Sludge");
			stingerHeard |= Play.Playing ("Stinger_Drone_Attack");
		}
		// Three enemy bullets at once are expected, and one empty health segment at the end.
		Assert.Equal (3, bullets);
		Assert.True (sludgeHeard && stingerHeard);
		Assert.Equal (1, Play.Segments ("EmptyHealth"));

		// The weapon menu pauses the game; closing it sets the segments going again.
		Play.Tap ("Player");
		Play.Wait (0.1f);
		Animator segment = millipede.transform.Find ("Segment1").GetComponent<Animator> ();
		Assert.Equal (0f, segment.speed);
		Play.Tap ("Player");
		Play.Wait (0.1f);
		Assert.Equal (1f, segment.speed);
	}

	[Fact]
	public void AKilledEnemyLeavesAVoltThatThePlayerPicksUp () {
		Play.StartGame ();
		EnemyAI sludge = Play.Spawn (0, new Vector3 (0f, -6f, -1f));
		Play.Wait (0.05f);
		Vector3 died = sludge.transform.position;
		sludge.ReduceHealth (100f);
		Play.Wait (0.05f);
		// The volt is left exactly where the enemy died, and the volts stay 10 until it is picked
		// up.
		Assert.Equal (died, Play.All ("Volt(Clone)").Single ().transform.position);
		Assert.Equal (10, GameModel.Instance.volts);
		// At the 5 units a second seen above, 1.2 s moves the player 6 units down, onto the volt
		// at y = -6.
		Play.Drag (1, 300f, 500f, 300f, 400f);
		Play.Wait (1.2f);
		Assert.Empty (Play.All ("Volt(Clone)"));
		Assert.Equal (11, GameModel.Instance.volts);
	}

	[Fact]
	public void PickupsTurnUpOverSeveralKillsAndDoWhatTheySay () {
		Play.StartGame ();
		// Twelve kills of type 1 at (6, 0) are expected to drop at least one pickup.
		for (int kill = 0; kill < 12; kill++) {
			EnemyAI enemy = Play.Spawn (1, new Vector3 (6f, 0f, -1f));
			Play.Wait (0.05f);
			enemy.ReduceHealth (100f);
			Play.Wait (0.05f);
		}
		// Only active clones that are not volts, turret bases, rocks or boulders count as pickups.
		string[] pickups = Host.ActiveObjects ().Select (o => o.name).Where (n => n.EndsWith ("(Clone)") && !n.StartsWith ("Volt") && !n.StartsWith ("Turret") && !n.StartsWith ("Rock") && !n.StartsWith ("Boulder")).ToArray ();
		Assert.NotEmpty (pickups);
		Play.Drag (1, 300f, 500f, 400f, 500f);
		Play.Wait (1.8f);
		// 22 volts means the starting 10 plus all 12 dropped volts, picked up as the player walks
		// through x = 6.
		Assert.Equal (22, GameModel.Instance.volts);
		Assert.All (pickups, name => Assert.Empty (Play.All (name)));
		foreach (string name in pickups) {
			switch (name.Replace ("(Clone)", "")) {
			case "Shield": Assert.True (Play.Get<ShieldBar> ("ShieldBar").ShieldIsActive); break;
			case "Shot": Assert.NotNull (Play.Find ("DamageBonus")); break;
			case "Speed": Assert.True (GameModel.Instance.speedIncrease); break;
			case "Medkit": Assert.Equal (0, Play.Segments ("EmptyHealth")); break;
			case "DualPistolPickup": Assert.True (GameModel.Instance.isDualPistolUnlocked); break;
			case "ShotgunPickup": Assert.Equal (28, GameModel.Instance.shotgunAmmo); break;
			case "SMGPickup": Assert.Equal (144, GameModel.Instance.smgAmmo); break;
			case "RiflePickup": Assert.Equal (96, GameModel.Instance.riffleAmmo); break;
			// Any name not listed above falls here and is checked as a sniper pickup.
			default: Assert.Equal (20, GameModel.Instance.sniperAmmo); break;
			}
		}
	}

	[Fact]
	public void RestartClearsTheLootThatLiesAbout () {
		Play.StartGame ();
		// Four enemies are spaced 2 apart, so each leaves its own volt.
		for (int kill = 0; kill < 4; kill++) {
			EnemyAI enemy = Play.Spawn (0, new Vector3 (6f, 2f * kill, -1f));
			Play.Wait (0.05f);
			enemy.ReduceHealth (100f);
		}
		Play.Wait (0.05f);
		Assert.Equal (4, Play.All ("Volt(Clone)").Count);
		Play.Get<PlayerHealth> ("Player").ReduceHealth (1000f);
		Play.Wait (0.05f);
		Play.Tap ("Restart");
		Play.Tap ("Play");
		Play.Wait (0.05f);
		// After Restart and Play, no volt, weapon pickup or power-up may remain active.
		Assert.DoesNotContain (Host.ActiveObjects (), o => o.GetComponent<VoltScript> () != null || o.GetComponent<WeaponPickup> () != null || o.tag == "Shield" || o.tag == "Shot" || o.tag == "Speed" || o.tag == "Medkit");
	}

	[Fact]
	public void TheAntlionWakesNearThePlayerPullsAttacksAndScores125 () {
		Play.StartGame ();
		// The Antlion waits hidden at x = 10 until the player has moved about 4.5 units toward it.
		EnemyAI antlion = Play.Spawn (7, new Vector3 (10f, 0f, -0.1f));
		Play.Wait (1f);
		Assert.False (antlion.gameObject.activeSelf);
		Play.Drag (1, 300f, 500f, 400f, 500f);
		Play.Wait (0.9f);
		Play.Touch (1, TouchPhase.Ended, 400f, 500f);
		Play.Wait (1f);
		Assert.True (antlion.gameObject.activeSelf);
		Play.Wait (1f);
		// Once it wakes, the pit's Idle child must be gone and the player slowed. It must then sit
		// 4.4 to 4.5 from the player and have emptied three segments.
		Assert.Null (antlion.transform.parent.Find ("Idle"));
		Assert.True (GameModel.Instance.isSpeedSlowed);
		Play.Wait (1f);
		Assert.InRange (Vector3.Distance (antlion.transform.position, Play.Find ("Player").transform.position), 4.4f, 4.5f);
		Assert.Equal (3, Play.Segments ("EmptyHealth"));
		antlion.ReduceHealth (1000f);
		Play.Wait (0.05f);
		// The kill must score 125, remove the pit and lift the slow.
		Assert.Equal (125, GameModel.Instance.score);
		Assert.Empty (Play.All ("AntlionPit(Clone)"));
		Assert.False (GameModel.Instance.isSpeedSlowed);
	}

	[Fact]
	public void TheBunyipSweepsItsTailRisesToBiteScores225AndFades () {
		Play.StartGame ();
		// The first wave is cleared first, which puts 100 on the score before the Bunyip's points.
		Play.Wait (5.1f);
		KillAll ();
		// It is placed below the player, and the player walks down about 6 units toward it.
		EnemyAI bunyip = Play.Spawn (8, new Vector3 (0f, -22.3f, -2.2f));
		Play.Drag (1, 300f, 500f, 300f, 400f);
		Play.Wait (1.2f);
		Play.Touch (1, TouchPhase.Ended, 300f, 400f);
		Play.Wait (15f);
		Assert.Equal (3, Play.Segments ("EmptyHealth"));
		// After 15 s it must have sunk 5 units below where it was placed, and have emptied three
		// segments.
		Assert.Equal (-27.3f, bunyip.transform.position.y, 3);

		Play.Drag (1, 300f, 500f, 300f, 400f);
		Play.Wait (2f);
		Play.Touch (1, TouchPhase.Ended, 300f, 400f);
		Play.Wait (3f);
		// Once the player walks closer, it must rise above y = -26 and empty seven segments.
		Assert.True (bunyip.transform.position.y > -26f);
		Assert.Equal (7, Play.Segments ("EmptyHealth"));
		// The weapon menu pauses the game, and the boss with it.
		Play.Tap ("Player");
		Play.Wait (0.5f);
		Assert.Equal (0f, bunyip.GetComponent<Animator> ().speed);
		Play.Tap ("Player");

		bunyip.ReduceHealth (1000f);
		Play.Wait (1f);
		Assert.Equal (100 + 225, GameModel.Instance.score);
		// One second after the kill, the pit's alpha must have begun to fall from 1 to between 0.9
		// and 0.95. By 16 s more the pit is gone.
		Assert.InRange (bunyip.transform.parent.GetComponent<Renderer> ().material.color.a, 0.9f, 0.95f);
		Play.Wait (16f);
		Assert.Empty (Play.All ("BunyipPit(Clone)"));
	}

	[Fact]
	public void DeathPausesAndShowsTheDeathScreenAndRestartResetsTheRun () {
		Play.StartGame ();
		PlayerHealth health = Play.Get<PlayerHealth> ("Player");
		// The dual pistol is bought first, so the reset can be seen to lock it again.
		Play.Tap ("Player");
		Play.Tap ("dpistol");
		GameModel.Instance.score = 50;
		GameModel.Instance.WaveCount = 3;
		health.ReduceHealth (150f);
		// 150 damage must empty five segments; the second 150 kills the player.
		Assert.Equal (5, Play.Segments ("EmptyHealth"));
		health.ReduceHealth (150f);
		Play.Wait (0.05f);
		Assert.True (Play.Playing ("Hero_Death"));
		Assert.True (GameModel.Instance.isGamePaused);
		Assert.NotNull (Play.Find ("DeathScreen"));

		Play.Tap ("Restart");
		Assert.Null (Play.Find ("DeathScreen"));
		Assert.NotNull (Play.Find ("TitleScreen"));
		Assert.True (Play.Playing ("Last_Stand_Title"));
		// Restart must bring back score 0, 10 volts, a locked dual pistol, a gun cost of 10, wave
		// 1 and gun model 1.
		Assert.Equal (new object[] { 0, 10, false, 10, 1, 1 }, new object[] { GameModel.Instance.score, GameModel.Instance.volts,
			GameModel.Instance.isDualPistolUnlocked, GameModel.Instance.GunCost, GameModel.Instance.WaveCount, GameModel.Instance.gunModel });
		Play.Tap ("Play");
		Play.Wait (0.05f);
		Assert.Equal (1, GameModel.Instance.gunModel);
		Assert.False (GameModel.Instance.isGamePaused);
		Assert.Contains ("RESET", Play.Log);
		Assert.Equal (0, Play.Segments ("EmptyHealth"));
		Assert.Equal ("STARTING IN...", Play.Get<WaveManager> ("WaveManager").WaveText.text);
	}

	[Fact]
	public void ScoreAndVoltsOnScreenFollowTheGameWhileItRuns () {
		Play.StartGame ();
		GameModel.Instance.score += 25;
		GameModel.Instance.volts += 1;
		Play.Wait (0.05f);
		Assert.Equal ("25", Play.Get<TextMesh> ("Score").text);
		Assert.Equal ("11", Play.Get<TextMesh> ("Volts").text);
		// While the menu pauses the game, the volts text must keep its old value of 11.
		Play.Tap ("Player");
		GameModel.Instance.volts = 5;
		Play.Wait (0.05f);
		Assert.Equal ("11", Play.Get<TextMesh> ("Volts").text);
		// Closing the menu with a tap on nowhere lets the text catch up to 5.
		Play.Tap (Play.Nowhere ());
		Play.Wait (0.05f);
		Assert.Equal ("5", Play.Get<TextMesh> ("Volts").text);
	}

	[Fact]
	public void TheSoundManagerDucksTheTitleTrackUnderAVoiceOver () {
		Play.Start ();
		AudioSource title = Play.Get<AudioSource> ("MUSIC: Last_Stand_Title");
		// A voice-over must duck the title track to 0.2 at once.
		AudioModel.Instance.PlayVoiceOver (AudioModel.Instance.GetEffectByName ("Hero_Death"), "fx");
		Assert.Equal (0.2f, title.volume);
		Play.Wait (0.6f);
		AudioModel.Instance.PlayEffectByName ("UI_Confirm");
		// After 0.6 s, the next effect must find it at 0.6.
		Assert.Equal (0.6f, title.volume);
	}

	/// <summary>The enemies in the scene, the hidden Antlion included.</summary>
	static System.Collections.Generic.List<EnemyAI> Enemies () {
		// An object with its own EnemyAI is added. Otherwise an inactive direct child named
		// Antlion is added, since it is reached only through its parent. An active Antlion child
		// is not added through its parent.
		System.Collections.Generic.List<EnemyAI> found = new System.Collections.Generic.List<EnemyAI> ();
		foreach (GameObject o in Host.ActiveObjects ()) {
			Transform hidden = o.transform.Find ("Antlion");
			if (o.GetComponent<EnemyAI> () != null) {
				found.Add (o.GetComponent<EnemyAI> ());
			} else if (hidden != null && !hidden.gameObject.activeSelf) {
				found.Add (hidden.GetComponent<EnemyAI> ());
			}
		}
		return found;
	}

	/// <summary>Every enemy takes a deadly hit, and a frame passes.</summary>
	static void KillAll () {
		foreach (EnemyAI enemy in Enemies ()) {
			enemy.ReduceHealth (1000f);
		}
		Play.Wait (0.05f);
	}
}
