// The start: does the engine's part and no more. It builds the title level, registers the game
// level, and runs frames at 60 a second of game time with the player's input from standard
// input, one command a line, until the input ends. Arguments: the screen's width and height.
using System;
using System.Globalization;
using UnityEngine;

static class Program {
	const float Step = 1f / 60f;
	const string Usage = "commands: wait S | down X Y | move X Y | up X Y | touch ID began|moved|ended X Y | look";

	static void Main (string[] args) {
		if (args.Length == 2) {
			Host.SetScreen (int.Parse (args[0]), int.Parse (args[1]));
		}
		Levels.Start ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			try {
				Run (w);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
				Console.WriteLine (Usage);
			}
		}
	}

	static void Run (string[] w) {
		switch (w.Length == 0 ? "" : w[0]) {
		case "":
			break;
		case "wait":
			for (int i = (int)Math.Round (Number (w[1]) / Step); i > 0; i--) {
				Host.Frame (Step);
			}
			break;
		case "down":
		case "move":
		case "up":
			Host.SetMouse (Number (w[1]), Number (w[2]), w[0] != "up");
			Host.Frame (Step);
			break;
		case "touch":
			Host.SetTouch (int.Parse (w[1]), (TouchPhase)Enum.Parse (typeof (TouchPhase), w[2], true), Number (w[3]), Number (w[4]));
			Host.Frame (Step);
			break;
		case "look":
			Look ();
			break;
		default:
			Console.WriteLine (Usage);
			break;
		}
	}

	static float Number (string word) { return float.Parse (word, CultureInfo.InvariantCulture); }

	/// <summary>What a screen would show: each object the camera sees with a collider, a visible sprite or a text.</summary>
	static void Look () {
		Camera camera = Camera.main;
		Console.WriteLine ("-- screen " + UnityEngine.Screen.width + "x" + UnityEngine.Screen.height + (camera == null ? ": nothing to see yet" : ""));
		if (camera == null) {
			return;
		}
		foreach (GameObject o in Host.ActiveObjects ()) {
			Renderer renderer = o.GetComponent<Renderer> ();
			SpriteRenderer sprite = o.GetComponent<SpriteRenderer> ();
			TextMesh text = o.GetComponent<TextMesh> ();
			bool shown = renderer != null && renderer.material.color.a > 0f;
			bool hasSprite = shown && sprite != null && sprite.sprite != null, hasText = shown && text != null && text.text.Trim () != "";
			Vector2 p = Levels.ToScreen (o.transform.position);
			if ((!hasSprite && !hasText && o.GetComponent<Collider2D> () == null) || o.transform.position.z <= camera.transform.position.z
				|| p.x < 0f || p.y < 0f || p.x > UnityEngine.Screen.width || p.y > UnityEngine.Screen.height) {
				continue;
			}
			Console.WriteLine (o.name + " (" + Math.Round (p.x) + ", " + Math.Round (p.y) + ")"
				+ (hasSprite ? " [" + sprite.sprite.name + "]" : "")
				+ (hasText ? " \"" + text.text + "\"" : ""));
		}
	}
}
