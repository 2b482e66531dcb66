// Part of the plain stand-in for the game engine (not the engine itself): see README.md.
// The host's side: plays the engine's part for the example, the tests and anyone driving the game.
// Scenes are not shipped: a scene builder creates the scene's objects and sets their fields, as the
// engine's scene file would; Awake/OnEnable of what it builds run when it returns.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<string> log = new List<string>();
		internal static readonly List<string> errors = new List<string>();
		internal static readonly List<string> levelsLoaded = new List<string>();
		internal static readonly List<string> openedURLs = new List<string>();
		internal static readonly List<string> moviesPlayed = new List<string>();
		internal static bool quitRequested;

		// Destroys everything and clears time, prefs, input, registrations, records and the log.
		public static void Reset()
		{
			World.Reset();
			PlayerPrefs.DeleteAll();
			Input.Reset();
			GUI.nextClick = null;
			GUI.click = null;
			GUI.inOnGUI = false;
			RenderSettings.Reset();
			log.Clear();
			errors.Clear();
			levelsLoaded.Clear();
			openedURLs.Clear();
			moviesPlayed.Clear();
			quitRequested = false;
			Screen.width = 480;
			Screen.height = 320;
			DeviceModel = "";
			Reachability = iPhoneNetworkReachability.ReachableViaLocalAreaNetwork;
			Random.InitState(1);
		}

		// The build index of a scene is the order of registration (0, 1, ...).
		public static void RegisterScene(string name, Action builder)
		{
			int i = World.SceneIndex(name);
			if (i >= 0)
				World.scenes[i] = new KeyValuePair<string, Action>(name, builder);
			else
				World.scenes.Add(new KeyValuePair<string, Action>(name, builder));
		}

		public static void RegisterResource(string path, Object asset)
		{
			World.resources[path] = asset;
		}

		// A template outside the scene: no messages, not found by Find, its scripts do not wake.
		// Build it like a scene (add components, set fields, parent children to it); Instantiate
		// puts copies into the scene. Parent a child to it before adding scripts to the child, or
		// build it inside Build/a scene builder, so that the child's scripts do not wake.
		public static GameObject Prefab(string name)
		{
			return new GameObject(name, false);
		}

		// Runs a builder into the current scene; Awake/OnEnable of what it adds run when it returns.
		public static void Build(Action builder)
		{
			World.RunBuilder(builder);
		}

		// Loads the scene right now, as a level load at the end of a frame would.
		public static void LoadScene(string name)
		{
			World.LoadLevelNow(name, World.SceneIndex(name), false);
		}

		public static float FrameLength
		{
			get { return World.frameLength; }
			set { World.frameLength = value; }
		}

		public static void Step()
		{
			World.Step();
		}

		// Frames for that many seconds of frame time (unscaled, so it ends even when time is stopped).
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / World.frameLength - 1e-4);
			for (int i = 0; i < frames; i++)
				World.Step();
		}

		public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f)
		{
			int frames = (int)Math.Ceiling(maxSeconds / World.frameLength - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				if (condition())
					return true;
				World.Step();
			}
			return condition();
		}

		// Touches for the next frame only.
		public static void SetTouches(params Touch[] touches)
		{
			Input.nextTouches = (Touch[])touches.Clone();
		}

		// A Began touch on one frame and an Ended touch on the next (finger 0); steps both frames.
		public static void Tap(Vector2 screenPos)
		{
			SetTouches(new Touch(0, screenPos, TouchPhase.Began, Vector2.zero, 1));
			World.Step();
			SetTouches(new Touch(0, screenPos, TouchPhase.Ended, Vector2.zero, 1));
			World.Step();
		}

		// The mouse from the next frame on; GetMouseButtonDown is true on the frame it goes down.
		public static void SetMouse(Vector3 position, bool held)
		{
			Input.hostMouse = position;
			Input.hostHeld = held;
		}

		// Down one frame, up the next; steps both frames.
		public static void ClickMouse(Vector3 position)
		{
			SetMouse(position, true);
			World.Step();
			SetMouse(position, false);
			World.Step();
		}

		// GetKeyDown/GetKey are true on the next frame only.
		public static void PressKey(KeyCode key)
		{
			Input.nextKeys.Add(key);
		}

		// GUI.Button etc. whose rectangle holds it answer true during the next frame's OnGUI (y from the top).
		public static void ClickGUI(Vector2 guiPosition)
		{
			GUI.nextClick = guiPosition;
		}

		public static Vector3 Acceleration
		{
			get { return Input.accel; }
			set { Input.accel = value; }
		}

		public static DeviceOrientation Orientation
		{
			get { return Input.orientation; }
			set { Input.orientation = value; }
		}

		public static void SetScreen(int w, int h)
		{
			Screen.width = w;
			Screen.height = h;
		}

		public static string DeviceModel { get; set; } = "";
		public static iPhoneNetworkReachability Reachability { get; set; } = iPhoneNetworkReachability.ReachableViaLocalAreaNetwork;

		public static string LoadedLevel { get { return World.loadedLevelName; } }
		// The levels that the game loaded (Application.LoadLevel/LoadLevelAsync), in order; not LoadScene's.
		public static List<string> LevelsLoaded { get { return levelsLoaded; } }
		public static bool QuitRequested { get { return quitRequested; } }
		public static List<string> OpenedURLs { get { return openedURLs; } }
		public static List<string> MoviesPlayed { get { return moviesPlayed; } }
		public static List<string> Log { get { return log; } }
		// Exceptions from scripts and the engine's error messages (e.g. a message with no receiver).
		public static List<string> Errors { get { return errors; } }
	}
}
