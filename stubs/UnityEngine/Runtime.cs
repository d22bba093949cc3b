// Stands in for Unity's runtime services (UnityEngine): time, input, application, logging, prefs, resources, layers, the microphone and attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	/// <summary>60 frames a second of game time; deltaTime is scaled by timeScale.</summary>
	public static class Time {
		public const float FrameLength = 1f / 60f;
		internal static double _time, _unscaledTime;
		static float _deltaTime;
		static float _timeScale = 1f;
		static int _frameCount;

		internal static void Reset() {
			_time = 0;
			_unscaledTime = 0;
			_deltaTime = 0f;
			_timeScale = 1f;
			_frameCount = 0;
		}
		internal static void BeginFrame() {
			_frameCount++;
			_deltaTime = FrameLength * _timeScale;
			_time += _deltaTime;
			_unscaledTime += FrameLength;
		}

		public static float time { get { return (float)_time; } }
		public static float deltaTime { get { return _deltaTime; } }
		public static int frameCount { get { return _frameCount; } }
		public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
	}

	public enum KeyCode { None, Escape }

	/// <summary>The driver sets what happens in the next frame; the getters answer for that frame only.</summary>
	public static class Input {
		static HashSet<KeyCode> _keysUp = new HashSet<KeyCode>(), _nextKeysUp = new HashSet<KeyCode>();
		static HashSet<string> _buttonsUp = new HashSet<string>(), _nextButtonsUp = new HashSet<string>();
		static bool _mouse, _mousePrev, _nextMouse;
		static Vector3 _mousePosition;

		internal static void Reset() {
			_keysUp.Clear();
			_nextKeysUp.Clear();
			_buttonsUp.Clear();
			_nextButtonsUp.Clear();
			_mouse = _mousePrev = _nextMouse = false;
			_mousePosition = Vector3.zero;
		}
		internal static void BeginFrame() {
			_keysUp = _nextKeysUp;
			_nextKeysUp = new HashSet<KeyCode>();
			_buttonsUp = _nextButtonsUp;
			_nextButtonsUp = new HashSet<string>();
			_mousePrev = _mouse;
			_mouse = _nextMouse;
		}
		internal static void EndFrame() { }

		/// <summary>The key is released in the next frame.</summary>
		public static void SetKeyUp(KeyCode key) { _nextKeysUp.Add(key); }
		/// <summary>The button is released in the next frame.</summary>
		public static void SetButtonUp(string buttonName) { _nextButtonsUp.Add(buttonName); }
		/// <summary>Mouse button 0 is held from the next frame on (or released).</summary>
		public static void SetMouseButton(bool held) { _nextMouse = held; }

		public static bool GetKeyUp(KeyCode key) { return _keysUp.Contains(key); }
		public static bool GetButtonUp(string buttonName) { return _buttonsUp.Contains(buttonName); }
		public static bool GetMouseButton(int button) { return button == 0 && _mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _mouse && !_mousePrev; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !_mouse && _mousePrev; }
		public static Vector3 mousePosition { get { return _mousePosition; } set { _mousePosition = value; } }
	}

	public enum RuntimePlatform { Android }

	public static class Application {
		/// <summary>Set by Quit; the player ends when it sees it.</summary>
		public static bool quitRequested { get; private set; }
		public static int targetFrameRate = -1;
		public static RuntimePlatform platform = RuntimePlatform.Android;

		internal static void Reset() { quitRequested = false; }

		public static void Quit() { quitRequested = true; }
		public static int loadedLevel { get { return Engine.sceneIndex; } }
		/// <summary>Reloads a scene the driver has, at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.LoadLevel(index); }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
	}

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	/// <summary>Kept in memory for the run; the player sets them from --pref.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> _prefs = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) { int v; return _prefs.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { _prefs[key] = value; }
		public static void DeleteAll() { _prefs.Clear(); }
	}

	public static class Resources {
		/// <summary>Reads Resources/&lt;path&gt;.* beside the build output as a TextAsset; null when missing.</summary>
		public static T Load<T>(string path) where T : Object {
			if (typeof(T) != typeof(TextAsset) && typeof(T) != typeof(Object)) return null;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*")) {
				if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f) } as T;
			}
			return null;
		}
	}

	public struct LayerMask {
		static readonly string[] _names = new string[32];

		internal static void Reset() {
			Array.Clear(_names, 0, 32);
			_names[0] = "Default";
			_names[1] = "TransparentFX";
			_names[2] = "Ignore Raycast";
			_names[4] = "Water";
			_names[5] = "UI";
		}
		/// <summary>Project settings: names a layer.</summary>
		public static void Define(int layer, string layerName) { _names[layer] = layerName; }

		public static int NameToLayer(string layerName) { return Array.IndexOf(_names, layerName); }
	}

	public class AudioClip : Object {
		internal Func<int, float> _sample;
		public int samples;
		public int frequency;

		public bool GetData(float[] data, int offsetSamples) {
			for (int i = 0; i < data.Length; i++) {
				data[i] = _sample == null || samples == 0 ? 0f : _sample((offsetSamples + i) % samples);
			}
			return true;
		}
	}

	/// <summary>One stand-in device; it records silence except while the player shouts.</summary>
	public static class Microphone {
		static AudioClip _clip;
		static double _start, _loudFrom, _loudTo;

		static Microphone() { Engine.SceneReset += () => { _clip = null; _loudFrom = _loudTo = 0; }; }

		public static string[] devices { get { return new string[] { "Stand-in microphone" }; } }

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) {
			_start = Time._unscaledTime;
			var clip = new AudioClip { name = "Microphone", samples = lengthSec * frequency, frequency = frequency };
			clip._sample = i => {
				int pos = GetPosition(null);
				long lap = (long)((Time._unscaledTime - _start) * clip.frequency) / clip.samples;
				if (i >= pos) lap--;
				double t = _start + (lap * clip.samples + i) / (double)clip.frequency;
				return t >= _loudFrom && t < _loudTo ? 1f : 0f;
			};
			_clip = clip;
			return clip;
		}
		public static void End(string deviceName) { _clip = null; }
		public static int GetPosition(string deviceName) {
			if (_clip == null) return 0;
			return (int)((long)((Time._unscaledTime - _start) * _clip.frequency) % _clip.samples);
		}

		/// <summary>The player's shout: full-scale sound for that many seconds from now.</summary>
		public static void Shout(float seconds) {
			_loudFrom = Time._unscaledTime;
			_loudTo = _loudFrom + seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
