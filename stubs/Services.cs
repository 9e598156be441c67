// Stand-in for Unity's services and state-only components (UnityEngine): Time, Input, Application,
// PlayerPrefs, Debug, Resources, AudioListener, renderers, physics bodies, cameras and audio.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine {

	/// <summary>
	/// Scaled time: deltaTime, time and timeSinceLevelLoad follow timeScale.
	/// </summary>
	public static class Time {
		public static float timeScale = 1.0f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }

		internal static void Advance(float realSeconds) {
			deltaTime = realSeconds * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}

		internal static void Reset() {
			timeScale = 1.0f;
			deltaTime = 0;
			time = 0;
			timeSinceLevelLoad = 0;
		}
	}

	public enum KeyCode { None, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	/// <summary>
	/// A pressed key is down in the next frame and up in the one after; touches last one frame.
	/// </summary>
	public static class Input {
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> up = new HashSet<KeyCode>();
		static Touch[] touches = new Touch[0];
		static Touch[] nextTouches = new Touch[0];

		public static bool GetKeyDown(KeyCode key) {
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key) {
			return up.Contains(key);
		}

		public static int touchCount {
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index) {
			return touches[index];
		}

		/// <summary>
		/// Press and SetTouches have no counterpart in Unity's Input. They queue input that
		/// BeginFrame makes visible on the next frame.
		/// </summary>
		public static void Press(KeyCode key) {
			pressed.Add(key);
		}

		public static void SetTouches(params Touch[] frameTouches) {
			nextTouches = frameTouches;
		}

		internal static void BeginFrame() {
			up = down;
			down = new HashSet<KeyCode>(pressed);
			pressed.Clear();
			touches = nextTouches;
			nextTouches = new Touch[0];
		}

		internal static void Reset() {
			pressed.Clear();
			down.Clear();
			up.Clear();
			touches = new Touch[0];
			nextTouches = new Touch[0];
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// Loads at the end of the frame; an unknown name logs an error and loads nothing.
		/// </summary>
		public static void LoadLevel(string name) {
			if (name != null && Engine.Scenes.ContainsKey(name)) {
				Engine.pendingLevel = name;
			} else {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			}
		}

		public static void OpenURL(string url) {
			// Only prints the address, where Unity's OpenURL hands it to the system to open.
			Console.WriteLine("Opening URL " + url);
		}

		public static void Quit() {
			Console.WriteLine("Application quits");
			// Unity ends the running player here. This stub only prints and sets
			// Engine.QuitRequested for the loop to see.
			Engine.QuitRequested = true;
		}
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) {
			return values.ContainsKey(key);
		}

		public static int GetInt(string key) {
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
		}

		public static string GetString(string key) {
			object value;
			return values.TryGetValue(key, out value) && value is string ? (string)value : string.Empty;
		}

		public static void SetString(string key, string value) {
			values[key] = value;
		}

		public static void DeleteAll() {
			values.Clear();
		}

		/// <summary>
		/// One line a key: key, tab, "int" or "string", tab, value.
		/// </summary>
		public static IEnumerable<string> Lines() {
			// Unity keeps PlayerPrefs on disk by itself, but here they live in memory and move in
			// and out only through Lines and Load.
			return values.Select(v => v.Key + "\t" + (v.Value is int ? "int" : "string") + "\t" + v.Value).ToList();
		}

		public static void Load(IEnumerable<string> lines) {
			foreach (string[] parts in lines.Select(l => l.Split('\t')).Where(p => p.Length == 3)) {
				values[parts[0]] = parts[1] == "int" ? (object)int.Parse(parts[2], CultureInfo.InvariantCulture) : parts[2];
			}
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
			Engine.Errors.Add(message.ToString());
		}

		public static void LogException(Exception exception) {
			// Unity logs the whole exception with its stack trace, but this stub logs only the
			// type name and message, through LogError.
			LogError(exception.GetType().Name + ": " + exception.Message);
		}
	}

	public static class Resources {
		/// <summary>
		/// The game ships no resources, so this is null, as Unity answers for a missing one.
		/// </summary>
		public static Object Load(string path) {
			return null;
		}
	}

	public static class AudioListener {
		public static bool pause;
	}

	public class Material {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string name, Color color) {
			colors[name] = color;
		}

		public override string ToString() {
			return string.Join(", ", colors.Select(c => c.Key + " " + c.Value));
		}
	}

	public class Renderer : Behaviour {
		Material ownMaterial;

		/// <summary>
		/// This renderer's own material.
		/// </summary>
		public Material material {
			get { return ownMaterial ?? (ownMaterial = new Material()); }
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SpriteRenderer : Renderer {
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool freezeRotation;
	}

	public class Collider : Component {
	}

	public class Collision {
		public Collision(GameObject other) {
			gameObject = other;
		}

		public GameObject gameObject { get; private set; }
	}

	public class Camera : Behaviour {
	}

	public class Sprite : Object {
		public Sprite(string name) {
			this.name = name;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool playOnAwake = true;
		public bool isPlaying;

		public void Play() {
			// isPlaying stays true from here on, with or without a clip, where Unity clears it
			// when the clip ends.
			isPlaying = true;
		}
	}
}
