using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is global, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Drives the levels as the example builds them through the host's members, as a player would.</summary>
static class Play {
	public const float Step = 1f / 60f;
	static StringWriter _log = new StringWriter ();

	/// <summary>What the game has logged since the start.</summary>
	public static string Log { get { return _log.ToString (); } }

	/// <summary>A clear scene at time 0 with the log captured.</summary>
	public static void Clear (int width = 1920, int height = 1080) {
		Host.Clear ();
		Host.SetScreen (width, height);
		_log = new StringWriter ();
		Console.SetOut (_log);
		UnityEngine.Random.InitState (7);
	}

	/// <summary>The title level built and the game level loaded and laid out behind the title screen.</summary>
	public static void Start (int width = 1920, int height = 1080) {
		Clear (width, height);
		Levels.Start ();
		Wait (0.5f);
	}

	/// <summary>Started, with Play pressed and released.</summary>
	public static void StartGame () {
		Start ();
		Tap ("Play");
	}

	public static void Wait (float seconds) {
		for (int i = (int)Math.Round (seconds / Step); i > 0; i--) {
			Host.Frame (Step);
		}
	}

	public static void Press (Vector3 world) { Mouse (world, true); }
	public static void Release (Vector3 world) { Mouse (world, false); }

	public static void Tap (Vector3 world) {
		Press (world);
		Release (world);
	}

	public static void Tap (string name) { Tap (Find (name).transform.position); }

	static void Mouse (Vector3 world, bool held) {
		Vector2 p = Levels.ToScreen (world);
		Host.SetMouse (p.x, p.y, held);
		Host.Frame (Step);
	}

	public static void Touch (int finger, TouchPhase phase, float x, float y) {
		Host.SetTouch (finger, phase, x, y);
		Host.Frame (Step);
	}

	/// <summary>A point near the camera with no collider under it.</summary>
	public static Vector3 Nowhere () {
		for (float y = -9f; ; y += 0.5f) {
			for (float x = -17f; x < 17f; x += 0.5f) {
				if (Physics2D.Raycast (new Vector2 (x, y), Vector2.zero).collider == null) {
					return new Vector3 (x, y, 0f);
				}
			}
		}
	}

	/// <summary>A finger put down at one pixel and moved to another, where it stays down.</summary>
	public static void Drag (int finger, float x, float y, float toX, float toY) {
		Touch (finger, TouchPhase.Began, x, y);
		Touch (finger, TouchPhase.Moved, toX, toY);
	}

	public static GameObject Find (string name) { return GameObject.Find (name); }

	public static T Get<T> (string name) { return Find (name).GetComponent<T> (); }

	public static List<GameObject> All (string name) { return Host.ActiveObjects ().FindAll (o => o.name == name); }

	/// <summary>Whether a source plays that clip.</summary>
	public static bool Playing (string clip) {
		return Host.ActiveObjects ().Exists (o => o.GetComponent<AudioSource> () is AudioSource s && s.isPlaying && s.clip.name == clip);
	}

	/// <summary>Health bar segments showing that sprite.</summary>
	public static int Segments (string sprite) {
		return Array.FindAll (Get<PlayerHealthBar> ("PlayerHealthBar").healthBarSprites, s => s.sprite.name == sprite).Length;
	}

	/// <summary>One of the wave manager's enemies, placed and pointed at the player as the wave manager does.</summary>
	public static EnemyAI Spawn (int kind, Vector3 at) {
		WaveManager waves = Get<WaveManager> ("WaveManager");
		GameObject o = (GameObject)UnityEngine.Object.Instantiate (waves.Enemies[kind], at, Quaternion.identity);
		EnemyAI ai = kind < 7 ? o.GetComponent<EnemyAI> () : o.transform.Find (kind == 7 ? "Antlion" : "Bunyip").GetComponent<EnemyAI> ();
		ai.Player = waves.Player;
		ai.EnemyName = kind < 7 ? waves.Enemies[kind].name : ai.name;
		return ai;
	}
}
