// Stand-in for the game engine (not the engine itself): input, screen, time, log, stored
// settings and level loading, as the scripts in src/ call them. The host (see Host.cs) sets the
// input and the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
		public int fingerId { get; internal set; }
	}

	/// <summary>Button 0 is the only mouse button.</summary>
	public static class Input {
		internal static bool held, wasHeld;
		internal static readonly List<Touch> touches = new List<Touch> ();

		public static bool multiTouchEnabled { get; set; }
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return touches.Count; } }

		/// <summary>True in the frame of the press only.</summary>
		public static bool GetMouseButtonDown (int button) { return button == 0 && held && !wasHeld; }
		/// <summary>True in the frame of the release only.</summary>
		public static bool GetMouseButtonUp (int button) { return button == 0 && !held && wasHeld; }
		public static bool GetMouseButton (int button) { return button == 0 && held; }
		public static Touch GetTouch (int index) { return touches[index]; }
	}

	public static class Screen {
		public static int width { get; internal set; } = 1920;
		public static int height { get; internal set; } = 1080;
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	/// <summary>To the console; warnings and errors are marked.</summary>
	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogWarning (object message) { Console.WriteLine ("Warning: " + message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
		public static void Break () { Console.WriteLine ("Debug.Break: there is no editor to pause"); }
	}

	/// <summary>Kept in memory.</summary>
	public static class PlayerPrefs {
		internal static readonly Dictionary<string, float> floats = new Dictionary<string, float> ();

		/// <summary>0 when unset.</summary>
		public static float GetFloat (string key) {
			float value;
			return floats.TryGetValue (key, out value) ? value : 0f;
		}

		public static void SetFloat (string key, float value) { floats[key] = value; }
	}

	public static class Application {
		/// <summary>Built at the end of the frame by the builder the host registered under that name.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync (string levelName) {
			AsyncOperation load = new AsyncOperation { level = levelName };
			Host.loads.Add (load);
			return load;
		}
	}
}

namespace UnityEngine.UI {
	// Nothing in here is called: src/splashScreen.cs names the namespace in a using, and a
	// namespace needs a type to reach another assembly.
	class Unused { }
}
