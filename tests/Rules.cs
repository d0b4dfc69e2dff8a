/*
 * Checks the game and sound models and the weapon and bullet scripts on objects each test builds
 * for itself, after Play.Clear resets the shared engine state. Tests reach the models through the
 * singletons GameModel.Instance and AudioModel.Instance and drive time by stepping Host frames of
 * Play.Step, either one at a time or through Play.Wait. Sounds and Gunner do the setup that
 * several tests share, and the assertions count the active objects by name or read the volume and
 * time of their AudioSource.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, on objects made here and run through the stand-in's frames.</summary>
public class Rules {
	/// <summary>
	/// Makes a silent mono clip at 44100 Hz, so its length in seconds is the one asked for: 1f
	/// gives 44100 samples, one second.
	/// </summary>
	static AudioClip Clip (string name, float seconds) { return AudioClip.Create (name, (int)(44100 * seconds), 1, 44100, false); }

	/// <summary>
	/// Clears the scene and gives the sound manager two one-second effects and a two-second track,
	/// stepping one frame before the caller plays anything.
	/// </summary>
	static AudioModel Sounds () {
		Play.Clear ();
		AudioModel sounds = AudioModel.Instance;
		sounds.SetSoundEffects (new[] { Clip ("Boom", 1f), Clip ("Hum", 1f) });
		sounds.SetSoundTracks (new[] { Clip ("Theme", 2f) });
		Host.Frame (Play.Step);
		return sounds;
	}

	/// <summary>
	/// Keeps the order of Host.ActiveObjects, so [0] and [1] in the tests are the first and second
	/// matching sources in that list.
	/// </summary>
	static AudioSource[] Sources (string name) {
		return Play.All (name).Select (o => o.GetComponent<AudioSource> ()).ToArray ();
	}

	[Fact]
	public void TurretPurchasesTakeTheCostOnlyWhenVoltsSuffice () {
		Play.Clear ();
		GameModel model = GameModel.Instance;
		// Gravity costs 20 here: 25 volts leave 5, which then pays for none of the other three
		// turrets, and the failed attempts take nothing.
		model.volts = 25;
		Assert.True (model.CanMakeTurretGravity ());
		Assert.Equal (5, model.volts);
		Assert.False (model.CanMakeTurretGun () || model.CanMakeTurretMissle () || model.CanMakeTurretRegen ());
		Assert.Equal (5, model.volts);
		// Gun, missile and regen together cost exactly 60, since buying all three from 60 leaves
		// 0.
		model.volts = 60;
		Assert.True (model.CanMakeTurretGun () && model.CanMakeTurretMissle () && model.CanMakeTurretRegen ());
		Assert.Equal (0, model.volts);
	}

	[Fact]
	public void ResetRestoresTheRunDefaultsAndClearingItChangesNothing () {
		Play.Clear ();
		GameModel model = GameModel.Instance;
		model.score = 300;
		model.volts = 42;
		model.gunModel = 6;
		model.isRifleUnlocked = true;
		model.riffleAmmo = 50;
		model.GunCost = 35;
		model.speedIncrease = true;
		model.WaveCount = 9;
		// Setting isReset to false leaves volts at 42, while setting it to true restores the
		// defaults, including a RegenCost the test never changed.
		model.isReset = false;
		Assert.Equal (42, model.volts);
		model.isReset = true;
		Assert.Equal (new object[] { 0, 10, 1, false, 0, 10, 10, false, 1 }, new object[] { model.score, model.volts, model.gunModel,
			model.isRifleUnlocked, model.riffleAmmo, model.GunCost, model.RegenCost, model.speedIncrease, model.WaveCount });
	}

	[Fact]
	public void AGunModelOutsideOneToSevenIsRefusedAndLogged () {
		Play.Clear ();
		// Only 7 is accepted; 8 and 0 are each refused and each logs the error once, counted as
		// the split pieces minus one.
		GameModel.Instance.gunModel = 7;
		GameModel.Instance.gunModel = 8;
		GameModel.Instance.gunModel = 0;
		Assert.Equal (7, GameModel.Instance.gunModel);
		Assert.Equal (2, Play.Log.Split ("Error: INVAILD GUN MODEL VALUE").Length - 1);
	}

	[Fact]
	public void TheWaveBonusIsHalfTheWaveRoundedDown () {
		Play.Clear ();
		GameModel.Instance.WaveCount = 5;
		// WaveCount 5 gives 5 / 2 = 2.5, rounded down to 2.
		Assert.Equal (2f, GameModel.Instance.WaveBonus ());
	}

	[Fact]
	public void NamesPlayWhateverTheirCaseAndOneShotsGoWhenTheyEnd () {
		AudioModel sounds = Sounds ();
		// "boom" finds Boom whatever the case, "Bang" matches no clip and starts nothing, so just
		// Boom and Theme have sources.
		sounds.PlayEffectByName ("boom");
		sounds.PlayEffectByName ("Bang");
		sounds.PlayTrackByName ("THEME");
		Assert.Single (Play.All ("FX: Boom"));
		Assert.Equal (2, Host.ActiveObjects ().Count (o => o.GetComponent<AudioSource> () != null));
		Assert.Equal (0.6f, Sources ("FX: Boom")[0].volume);
		// After 1.1 s the one-second shot has gone. After 2.2 s in all, the two-second track is
		// still playing near 0.2 s, so it wraps around instead of stopping.
		Play.Wait (1.1f);
		Assert.Empty (Play.All ("FX: Boom"));
		Play.Wait (1.1f);
		Assert.True (Sources ("MUSIC: Theme")[0].isPlaying);
		Assert.InRange (Sources ("MUSIC: Theme")[0].time, 0.1f, 0.3f);
	}

	[Fact]
	public void StopEndsTheFirstSourceOfAClipOrAGivenSourceOrAll () {
		AudioModel sounds = Sounds ();
		AudioClip hum = sounds.GetEffectByName ("Hum");
		sounds.PlayLoop (hum, "fx");
		sounds.PlayLoop (hum, "fx");
		sounds.PlayLoop (sounds.GetEffectByName ("Boom"), "fx");
		// StopSound ends only the first of the two Hum loops. The 0.05 s waits give the removal
		// frames to happen before the objects are counted.
		sounds.StopSound (hum);
		Play.Wait (0.05f);
		Assert.Single (Play.All ("FX: Hum"));
		sounds.StopAllfx ();
		Play.Wait (0.05f);
		Assert.DoesNotContain (Host.ActiveObjects (), o => o.name.StartsWith ("FX"));

		sounds.PlayMusic (sounds.GetTrackByName ("Theme"));
		sounds.PlayMusic (sounds.GetTrackByName ("Theme"));
		// Passing the second source stops that one and leaves the first playing.
		sounds.StopMusic (Sources ("MUSIC: Theme")[1]);
		Play.Wait (0.05f);
		Assert.Single (Play.All ("MUSIC: Theme"));
		sounds.StopAllMusic ();
		Play.Wait (0.05f);
		Assert.Empty (Play.All ("MUSIC: Theme"));
	}

	[Fact]
	public void PauseKeepsTheTimeAndResumePlaysOn () {
		AudioModel sounds = Sounds ();
		sounds.PlayMusic (sounds.GetTrackByName ("Theme"));
		sounds.PlayLoop (sounds.GetEffectByName ("Hum"), "fx");
		Play.Wait (0.5f);
		sounds.PlayEffectByName ("Boom");
		// Paused for 0.5 s, the track keeps its time of 0.5 s. On resume the one-shot Boom plays
		// at once, and after 0.25 s the track reads 0.75 s.
		sounds.pauseMusic ();
		sounds.pauseFX ();
		Play.Wait (0.5f);
		AudioSource music = Sources ("MUSIC: Theme")[0], hum = Sources ("FX: Hum")[0], boom = Sources ("FX: Boom")[0];
		Assert.False (music.isPlaying || hum.isPlaying || boom.isPlaying);
		Assert.Equal (0.5f, music.time, 2);
		sounds.unpauseMusic ();
		sounds.unpauseFX ();
		Assert.True (boom.isPlaying);
		Play.Wait (0.25f);
		Assert.True (music.isPlaying && hum.isPlaying);
		Assert.Equal (0.75f, music.time, 2);
	}

	[Fact]
	public void VolumesAreStoredAndAppliedToWhatPlays () {
		AudioModel sounds = Sounds ();
		sounds.PlayMusic (sounds.GetTrackByName ("Theme"));
		sounds.PlayLoop (sounds.GetEffectByName ("Hum"), "fx");
		// Each volume affects only its own kind: music goes to 0.3 while Hum keeps the default
		// 0.6, and both values are saved to PlayerPrefs.
		sounds.musicVolume = 0.3f;
		Assert.Equal (0.3f, Sources ("MUSIC: Theme")[0].volume);
		Assert.Equal (0.6f, Sources ("FX: Hum")[0].volume);
		sounds.fxVolume = 0.9f;
		Assert.Equal (0.9f, Sources ("FX: Hum")[0].volume);
		Assert.Equal (new[] { 0.3f, 0.9f }, new[] { PlayerPrefs.GetFloat ("musicVolume"), PlayerPrefs.GetFloat ("fxVolume") });

		// A new sound manager starts from the stored volumes.
		Object.Destroy (sounds.gameObject);
		// Object.Destroy takes effect at the end of the frame, so this step removes the old
		// manager before Instance makes a new one, which then reads the saved values.
		Host.Frame (Play.Step);
		sounds = AudioModel.Instance;
		Host.Frame (Play.Step);
		Assert.Equal (new[] { 0.3f, 0.9f }, new[] { sounds.musicVolume, sounds.fxVolume });
	}

	[Fact]
	public void AVoiceOverDucksEverythingElseUntilItEnds () {
		AudioModel sounds = Sounds ();
		sounds.PlayMusic (sounds.GetTrackByName ("Theme"));
		sounds.PlayLoop (sounds.GetEffectByName ("Hum"), "fx");
		sounds.fxVolume = 0.8f;
		// While the voice-over plays, music and other effects drop to 0.2 and the voice-over
		// itself plays at fxVolume. Once the one-second clip has ended, music returns to 0.6 and
		// Hum to 0.8.
		sounds.PlayVoiceOver (sounds.GetEffectByName ("Boom"), "fx");
		Assert.Equal (new[] { 0.2f, 0.2f, 0.8f }, new[] { Sources ("MUSIC: Theme")[0].volume, Sources ("FX: Hum")[0].volume, Sources ("FX: Boom")[0].volume });
		Play.Wait (1.1f);
		sounds.pauseFX ();
		Assert.Equal (new[] { 0.6f, 0.8f }, Sources ("MUSIC: Theme").Concat (Sources ("FX: Hum")).Select (s => s.volume));
	}

	[Fact]
	public void FadesStepTheVolumeEachFrame () {
		AudioModel sounds = Sounds ();
		// The fade-in reaches 0.301 after 300 frames, about 0.001 a frame, and stops at 0.6.
		sounds.PlayFadeInMusic (sounds.GetTrackByName ("Theme"));
		AudioSource fadeIn = Sources ("MUSIC: Theme")[0];
		Play.Wait (5f);
		Assert.Equal (0.301f, fadeIn.volume, 3);
		Play.Wait (5.5f);
		Assert.Equal (0.6f, fadeIn.volume);

		// The fade-out holds 0.6 for the first 51 frames of the one-second clip, then drops 0.004
		// a frame, 5 steps in the next 6 frames.
		sounds.PlayFadeOutFX (sounds.GetEffectByName ("Boom"));
		AudioSource fadeOut = Sources ("FX: Boom")[0];
		Play.Wait (0.85f);
		Assert.Equal (0.6f, fadeOut.volume);
		Play.Wait (0.1f);
		Assert.Equal (0.6f - 5 * 0.004f, fadeOut.volume, 3);
	}

	/// <summary>A player with its tips and the effect clips, and the game running.</summary>
	static WeaponSystem Gunner () {
		Play.Clear ();
		// Gives every effect name in Levels.Effects a half-second clip so that weapon sounds
		// resolve.
		AudioModel.Instance.SetSoundEffects (Levels.Effects.Select (name => Clip (name, 0.5f)).ToArray ());
		// An inactive parent keeps the Bullet template out of the active objects and stops its
		// script from running, so Bullets counts only fired clones.
		GameObject prefabs = new GameObject ("Prefabs");
		prefabs.SetActive (false);
		GameObject bullet = new GameObject ("Bullet");
		bullet.transform.parent = prefabs.transform;
		bullet.AddComponent<Bullet> ();
		GameObject player = new GameObject ("Player");
		player.AddComponent<Animator> ();
		WeaponSystem weapons = player.AddComponent<WeaponSystem> ();
		weapons.Bullet = bullet;
		weapons.leftTip = new GameObject ("leftTip");
		weapons.rightTip = new GameObject ("rightTip");
		weapons.DamageBonus = new GameObject ("DamageBonus");
		weapons.leftTip.transform.parent = weapons.rightTip.transform.parent = weapons.DamageBonus.transform.parent = player.transform;
		weapons.rightTip.transform.localPosition = new Vector3 (-0.5f, -1.85f, 0f);
		// Weapons fire only while the game is not paused.
		GameModel.Instance.isGamePaused = false;
		Host.Frame (Play.Step);
		return weapons;
	}

	static int Bullets () { return Play.All ("Bullet(Clone)").Count; }

	[Fact]
	public void ThePistolFiresAtItsRateAndReloadsAfterItsMagazine () {
		WeaponSystem weapons = Gunner ();
		weapons.isFiring = true;
		Play.Wait (1f);
		// The pistol fires 4 shots in the first second and stops at its 10-round magazine, fires
		// nothing during the reload, and has fired once more by 4.3 s.
		Assert.Equal (4, Bullets ());
		Play.Wait (2f);
		Assert.Equal (10, Bullets ());
		Play.Wait (1f);
		Assert.Equal (10, Bullets ());
		Play.Wait (0.3f);
		Assert.Equal (11, Bullets ());
	}

	[Fact]
	public void DualGunsFireFromBothTipsAndTheRifleInBursts () {
		WeaponSystem weapons = Gunner ();
		weapons.SetToDualPistol ();
		weapons.isFiring = true;
		Play.Wait (0.05f);
		// Within three frames each tip has fired one bullet, at x 0.5 and -0.5.
		Assert.Equal (new[] { 0.5f, -0.5f }, Play.All ("Bullet(Clone)").Select (b => b.transform.position.x));
		weapons.isFiring = false;
		Play.Wait (0.5f);
		GameModel.Instance.riffleAmmo = 24;
		weapons.SetToRifle ();
		weapons.isFiring = true;
		Play.Wait (0.1f);
		// In 0.1 s the rifle adds three bullets to the earlier two, while riffleAmmo drops by only
		// one.
		Assert.Equal (5, Bullets ());
		Assert.Equal (23, GameModel.Instance.riffleAmmo);

		// The single SMG fires from the left tip alone.
		weapons.isFiring = false;
		Play.Wait (0.5f);
		int fired = Bullets ();
		GameModel.Instance.smgAmmo = 36;
		weapons.SetToSMG ();
		weapons.isFiring = true;
		Play.Wait (0.05f);
		// The single SMG adds one bullet in three frames, where the dual guns added two.
		Assert.Equal (fired + 1, Bullets ());
	}

	[Fact]
	public void AReloadTakesWhatSpareAmmoIsLeftAndAnEmptyGunFallsBackToThePistol () {
		WeaponSystem weapons = Gunner ();
		GameModel.Instance.shotgunAmmo = 10;
		// With the dual pistol unlocked, the empty shotgun is expected to end up on gun model 2.
		GameModel.Instance.isDualPistolUnlocked = true;
		weapons.SetToShotgun ();
		weapons.isFiring = true;
		Play.Wait (4.9f);
		// After 4.9 s, 7 shells are out and the reload has left 3 spare from the 10.
		Assert.Equal (7, Bullets ());
		Assert.Equal (3, GameModel.Instance.shotgunAmmo);
		Play.Wait (3f);
		// Each pull takes a round from the spare count too, after the reload emptied it.
		Assert.Equal (-3, GameModel.Instance.shotgunAmmo);
		// Even at -3 spare, the gun stays on model 3 for a moment and has changed to 2 half a
		// second later.
		Assert.Equal (3, GameModel.Instance.gunModel);
		Play.Wait (0.5f);
		Assert.Equal (2, GameModel.Instance.gunModel);

		// After a full magazine the reload takes the 5 spare rounds; two guns fire them down to -1,
		// and the reload still comes.
		GameModel.Instance.smgAmmo = 41;
		weapons.SetToDualSMG ();
		// After 19.5 s the dual SMG has also fallen back to model 2.
		Play.Wait (19.5f);
		Assert.Equal (2, GameModel.Instance.gunModel);
	}

	[Fact]
	public void APiercingBulletFliesOnAndEnemyBulletsSpareEnemies () {
		Play.Clear ();
		new GameObject ("Player");
		GameObject enemy = new GameObject ("Sludge") { tag = "Enemy" };
		enemy.AddComponent<CircleCollider2D> ();
		EnemyAI ai = enemy.AddComponent<EnemyAI> ();
		ai.EnemyName = "Sludge";
		Bullet[] bullets = new Bullet[3];
		for (int i = 0; i < 3; i++) {
			// The shots are 2 units apart so that they never touch each other. Only the last is
			// tagged EnemyBullet, and only the first gets true as its third spec.
			GameObject o = new GameObject ("Shot" + i) { tag = i == 2 ? "EnemyBullet" : "Untagged" };
			o.transform.position = new Vector3 (0f, 3f + 2f * i, 0f);
			o.AddComponent<CircleCollider2D> ();
			o.AddComponent<Rigidbody2D> ();
			bullets[i] = o.AddComponent<Bullet> ();
			bullets[i].SetSpecs (5f, 0f, i == 0);
		}
		Host.Frame (Play.Step);
		// Each shot is moved onto the enemy in its own frame, so it is the only one hitting.
		foreach (Bullet b in bullets) {
			b.transform.position = Vector3.zero;
			Host.Frame (Play.Step);
		}
		// Unity compares a destroyed object equal to null: the first shot survives and the other
		// two are gone. Half the enemy's health is left, which the test name puts down to the two
		// friendly hits alone.
		Assert.Equal (new[] { true, false, false }, bullets.Select (b => b != null));
		Assert.Equal (0.5f, ai.GetHealthPercent ());
	}
}
