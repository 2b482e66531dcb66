// Part of the plain stand-in for the game engine (not the engine itself): see README.md.
// The engine's services: time, application and levels, input, screen, preferences, resources,
// logging, immediate-mode GUI buttons, downloads, render settings, gizmos and the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)World.time; } }
		public static float deltaTime { get { return World.deltaTime; } }
		public static float realtimeSinceStartup { get { return (float)World.realtime; } }

		public static float timeScale
		{
			get { return World.timeScale; }
			set { World.timeScale = Math.Max(0f, value); }
		}
	}

	public static class Application
	{
		/// <summary>
		/// A fixed value: this stub always reports a device player on an iPhone and never the
		/// editor, whatever machine it runs on, whereas Unity reports the real platform.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.IPhonePlayer; } }
		public static string loadedLevelName { get { return World.loadedLevelName; } }
		public static int loadedLevel { get { return World.loadedLevel; } }

		// The level loads at the end of the frame.
		public static void LoadLevel(string name)
		{
			World.RequestLevel(name, World.SceneIndex(name), null);
		}

		public static void LoadLevel(int index)
		{
			string name = index >= 0 && index < World.scenes.Count ? World.scenes[index].Key : index.ToString();
			World.RequestLevel(name, index, null);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			World.RequestLevel(levelName, World.SceneIndex(levelName), op);
			return op;
		}

		public static void OpenURL(string url)
		{
			// Nothing is opened: the URL is only logged and recorded for the host, while Unity
			// hands it to the system to open.
			World.Write("Application.OpenURL: " + url);
			Host.openedURLs.Add(url);
		}

		public static void Quit()
		{
			// The program keeps running: only a flag is set for the host to read, while Unity
			// closes the player.
			World.Write("Application.Quit");
			Host.quitRequested = true;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 480;
		public static int height { get; internal set; } = 320;
	}

	// Input of the current frame, as the host set it before the frame (see Host).
	public static class Input
	{
		static readonly Touch[] none = new Touch[0];
		internal static Touch[] nextTouches = none;
		static Touch[] touchesNow = none;
		internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysNow = new HashSet<KeyCode>();
		internal static Vector3 hostMouse;
		internal static bool hostHeld;
		static Vector3 mouse;
		static bool wasHeld, down, up;
		internal static Vector3 accel;
		internal static DeviceOrientation orientation = DeviceOrientation.LandscapeLeft;

		// The first touch also drives the mouse, as on the device.
		internal static void BeginFrame()
		{
			touchesNow = nextTouches;
			nextTouches = none;
			keysNow.Clear();
			keysNow.UnionWith(nextKeys);
			nextKeys.Clear();
			Vector3 pos = hostMouse;
			bool h = hostHeld;
			if (touchesNow.Length > 0)
			{
				Touch t = touchesNow[0];
				pos = t.position;
				h = t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;
				hostMouse = pos;
			}
			down = h && !wasHeld;
			up = !h && wasHeld;
			wasHeld = h;
			mouse = pos;
		}

		internal static void Reset()
		{
			nextTouches = none;
			touchesNow = none;
			nextKeys.Clear();
			keysNow.Clear();
			hostMouse = Vector3.zero;
			hostHeld = false;
			mouse = Vector3.zero;
			wasHeld = down = up = false;
			accel = Vector3.zero;
			orientation = DeviceOrientation.LandscapeLeft;
		}

		internal static bool MouseWentUp { get { return up; } }

		public static Touch[] touches { get { return (Touch[])touchesNow.Clone(); } }
		public static int touchCount { get { return touchesNow.Length; } }

		public static Touch GetTouch(int index)
		{
			return touchesNow[index];
		}

		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only button 0 is tracked, so any other button always gives false here, whereas Unity
		/// also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetKeyDown(KeyCode key) { return keysNow.Contains(key); }
		public static Vector3 acceleration { get { return accel; } }
		public static DeviceOrientation deviceOrientation { get { return orientation; } }
	}

	// In memory for the whole run (Host.Reset clears them).
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }

		public static int GetInt(string key)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : 0;
		}

		public static float GetFloat(string key)
		{
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : 0f;
		}

		public static string GetString(string key)
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : "";
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Resources
	{
		// What the host registered under that path (null if nothing).
		public static Object Load(string path)
		{
			Object asset;
			return World.resources.TryGetValue(path, out asset) ? asset : null;
		}

		// Art is not shipped: an unregistered texture, sound, font, material or animation clip is a blank placeholder.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			if (!(asset is null))
				return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
			string key = systemTypeInstance.FullName + ":" + path;
			if (World.placeholders.TryGetValue(key, out asset))
				return asset;
			if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
				asset = new Texture2D(4, 4);
			else if (systemTypeInstance == typeof(AudioClip))
				asset = new AudioClip();
			else if (systemTypeInstance == typeof(Font))
				asset = new Font();
			else if (systemTypeInstance == typeof(Material))
				asset = new Material();
			else if (systemTypeInstance == typeof(AnimationClip))
				asset = new AnimationClip();
			else
				return null;
			int slash = path.LastIndexOf('/');
			asset.name = path.Substring(slash + 1);
			World.placeholders[key] = asset;
			return asset;
		}
	}

	public static class Debug
	{
		static string Text(object message)
		{
			return message is null ? "Null" : message.ToString();
		}

		public static void Log(object message) { World.Write(Text(message)); }
		public static void LogWarning(object message) { World.Write("Warning: " + Text(message)); }

		/// <summary>
		/// These bodies are empty, as are the Gizmos calls below, so nothing is drawn, while Unity
		/// draws them in the scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static float fogDensity { get; set; } = 0.01f;

		internal static void Reset()
		{
			fog = false;
			fogDensity = 0.01f;
		}
	}

	public sealed class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public sealed class GUIStyle
	{
		public GUIStyleState normal { get; } = new GUIStyleState();
	}

	// Immediate-mode controls answer a click (host ClickGUI, or a mouse/touch release) inside their
	// rectangle during the frame's OnGUI; GUI rectangles count y from the top of the screen.
	public static class GUI
	{
		internal static Vector2? nextClick;
		internal static Vector2? click;
		internal static bool inOnGUI;

		internal static void BeginFrame()
		{
			click = nextClick;
			nextClick = null;
			if (!click.HasValue && Input.MouseWentUp)
				click = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		}

		static bool Clicked(Rect position)
		{
			return inOnGUI && click.HasValue && position.Contains(click.Value);
		}

		public static bool Button(Rect position, string text) { return Clicked(position); }

		public static bool Toggle(Rect position, bool value, string text)
		{
			return Clicked(position) ? !value : value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (!Clicked(position) || position.width <= 0f)
				return value;
			// A click moves the slider straight to the clicked spot in one frame; there is no
			// dragging of the thumb as in Unity.
			float f = Mathf.Clamp01((click.Value.x - position.x) / position.width);
			return leftValue + f * (rightValue - leftValue);
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			if (!Clicked(position) || position.height <= 0f)
				return value;
			float f = Mathf.Clamp01((click.Value.y - position.y) / position.height);
			return topValue + f * (bottomValue - topValue);
		}
	}

	// Downloads file:// and http(s):// URLs with .NET's client in the background.
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		byte[] data;
		string failure;
		Texture2D tex;

		public WWW(string url)
		{
			task = Task.Run(() => Fetch(url));
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone && !(data is null) ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		// Art is not shipped: a downloaded image is a blank placeholder texture.
		public Texture2D texture
		{
			get
			{
				if (tex is null)
					tex = new Texture2D(4, 4);
				return tex;
			}
		}

		async Task Fetch(string address)
		{
			try
			{
				Uri uri = new Uri(address);
				if (uri.IsFile)
					data = File.ReadAllBytes(uri.LocalPath);
				else if (uri.Scheme == "http" || uri.Scheme == "https")
				{
					using (HttpResponseMessage response = await client.GetAsync(uri).ConfigureAwait(false))
					{
						data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						if (!response.IsSuccessStatusCode)
							failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				else
					failure = "Unsupported URL: " + address;
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		// A coroutine that yields this download waits until it has ended.
		internal void WaitDone()
		{
			try
			{
				task.Wait();
			}
			catch (Exception)
			{
			}
		}
	}

	public static class iPhoneSettings
	{
		public static string model { get { return Host.DeviceModel; } }
		public static iPhoneNetworkReachability internetReachability { get { return Host.Reachability; } }
	}

	// The device's movie player is not rebuilt: a movie is logged and recorded for the host.
	public static class iPhoneUtils
	{
		public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode)
		{
			World.Write("iPhoneUtils.PlayMovie: " + path);
			Host.moviesPlayed.Add(path);
		}

		public static void PlayMovieURL(string url, Color bgColor, iPhoneMovieControlMode controlMode)
		{
			World.Write("iPhoneUtils.PlayMovieURL: " + url);
			Host.moviesPlayed.Add(url);
		}
	}
}
