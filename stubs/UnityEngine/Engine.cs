// Stands in for Unity's player loop: scene loading, the life cycle, frames, coroutines and Invoke; the driver the player and tests use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float _seconds;

		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour _owner;
		internal IEnumerator _routine;
		internal string _name;
		internal bool _stopped, _done;
		internal double _resumeAt;
		internal int _frame;
	}

	/// <summary>The engine's driver: loads a scene from a build callback, steps frames, and lists the texts on screen.</summary>
	public static class Engine {
		const double Eps = 1e-5;

		class InvokeEntry {
			public MonoBehaviour owner;
			public string method;
			public double due;
		}

		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<Component> _componentList = new List<Component>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
		static readonly List<string> _sceneNames = new List<string>();
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static bool _building;
		static string _pendingLevel;

		/// <summary>Raised at each scene load, after the old scene is cleared and before the new one is built.</summary>
		public static event Action SceneReset;
		/// <summary>Raised once every frame after LateUpdate (tweens and timers).</summary>
		public static event Action LateFrame;
		/// <summary>Exceptions the scripts threw since the scene loaded, in order.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		public static string sceneName { get; private set; }
		/// <summary>
		/// The index is the order in which Load first saw each scene name, not a build list as in
		/// Unity.
		/// </summary>
		internal static int sceneIndex { get { return _sceneNames.IndexOf(sceneName); } }

		/// <summary>Loads a fresh scene: clears the old one, resets time, input and the stand-ins, builds, then wakes it.</summary>
		public static void Load(string name, Action build) {
			if (!_scenes.ContainsKey(name)) _sceneNames.Add(name);
			_scenes[name] = build;
			DoLoad(name, true);
		}

		internal static void LoadLevel(string name) { _pendingLevel = name; }
		internal static void LoadLevel(int index) {
			// An index outside the scenes the driver knows is ignored silently here, where Unity
			// reports an error.
			if (index >= 0 && index < _sceneNames.Count) _pendingLevel = _sceneNames[index];
		}

		static void DoLoad(string name, bool fresh) {
			var kept = new List<GameObject>();
			if (!fresh) {
				foreach (GameObject g in _objects) {
					if (!g._destroyed && g.transform.root.gameObject._keepOnLoad) kept.Add(g);
				}
			}
			// Unloading the old scene sends OnDisable and OnDestroy, as Unity does.
			foreach (GameObject g in _objects.ToArray()) {
				if (kept.Contains(g)) continue;
				foreach (Component c in g._components.ToArray()) Shut(c, true);
			}
			foreach (GameObject g in _objects) {
				if (kept.Contains(g)) continue;
				g._destroyed = true;
				foreach (Component c in g._components) c._destroyed = true;
			}
			_objects.Clear();
			_objects.AddRange(kept);
			_componentList.RemoveAll(c => c._destroyed);
			_coroutines.RemoveAll(c => c._owner._destroyed);
			_invokes.RemoveAll(i => i.owner._destroyed);
			_pendingLevel = null;
			if (fresh) {
				errors.Clear();
				Time.Reset();
				Input.Reset();
				Application.Reset();
				LayerMask.Reset();
				Physics.Reset();
				Random.Reset();
			}
			sceneName = name;
			if (SceneReset != null) SceneReset();
			_building = true;
			try {
				_scenes[name]();
			} finally {
				_building = false;
			}
			foreach (GameObject g in _objects.ToArray()) {
				if (g.activeInHierarchy) Activate(g);
			}
		}

		/// <summary>Runs one frame.</summary>
		public static void Step() {
			Time.BeginFrame();
			Input.BeginFrame();
			foreach (Component c in _componentList.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb._started || !mb._awoken || !Runs(mb)) continue;
				mb._started = true;
				Call(mb, "Start");
			}
			// FixedUpdate runs exactly once per frame here, on that frame's deltaTime; Unity runs
			// it on its own fixed timestep, zero or more times a frame.
			CallAll("FixedUpdate");
			Physics.Simulate(Time.deltaTime);
			CallAll("Update");
			foreach (Component c in _componentList.ToArray()) {
				if (!c._destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled)) c.EngineUpdate();
			}
			RunCoroutines();
			RunInvokes();
			CallAll("LateUpdate");
			if (LateFrame != null) LateFrame();
			// OnGUI is called once a frame here, unlike Unity, which calls it once for each GUI
			// event, at least layout and repaint.
			CallAll("OnGUI");
			Input.EndFrame();
			if (_pendingLevel != null) DoLoad(_pendingLevel, false);
		}

		/// <summary>Runs the game for that many seconds of game time (60 frames a second); stops if the application quits.</summary>
		public static void Run(float seconds) {
			int frames = (int)Math.Round(seconds * 60f);
			for (int i = 0; i < frames && !Application.quitRequested; i++) Step();
		}

		/// <summary>The texts on screen: every active, enabled UI Text and visible TextMesh, by object name.</summary>
		public static List<KeyValuePair<string, string>> ScreenTexts() {
			var list = new List<KeyValuePair<string, string>>();
			foreach (Component c in _componentList) {
				if (c._destroyed || !c.gameObject.activeInHierarchy) continue;
				UI.Text t = c as UI.Text;
				if (t != null && t.enabled) list.Add(new KeyValuePair<string, string>(c.name, t.text ?? ""));
				TextMesh tm = c as TextMesh;
				if (tm != null) {
					Renderer r = tm.GetComponent<Renderer>();
					if (r == null || r.enabled) list.Add(new KeyValuePair<string, string>(c.name, tm.text ?? ""));
				}
			}
			return list;
		}

		/// <summary>Makes a prefab template: outside the scene, never awoken, only copied. Build it inside the build callback.</summary>
		public static GameObject Prefab(GameObject go) {
			go._template = true;
			return go;
		}

		internal static void Register(GameObject go) {
			_objects.Add(go);
		}
		internal static void Unregister(List<GameObject> tree) {
			foreach (GameObject g in tree) _objects.Remove(g);
			_componentList.RemoveAll(c => c._destroyed);
		}
		internal static void RegisterComponent(Component c) {
			_componentList.Add(c);
		}
		internal static IEnumerable<GameObject> SceneObjects() {
			foreach (GameObject g in _objects.ToArray()) {
				if (g.inScene) yield return g;
			}
		}

		internal static List<Component> SceneComponents<T>() {
			return _componentList.FindAll(c => c is T && !c._destroyed && c.gameObject.inScene);
		}

		static bool Runs(MonoBehaviour mb) { return !mb._destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static void CallAll(string message) {
			foreach (Component c in _componentList.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb._started || !Runs(mb)) continue;
				Call(mb, message);
			}
		}

		static void Call(MonoBehaviour mb, string message) {
			if (Messages.Has(mb, message)) Messages.Call(mb, message, null);
		}

		/// <summary>The component's object became active (or it was added to an active one): Awake, then OnEnable.</summary>
		internal static void Wake(Component c) {
			if (_building || c._destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) {
				if (!(c is Behaviour) || ((Behaviour)c).enabled) c.EngineEnable();
				return;
			}
			if (!mb._awoken) {
				mb._awoken = true;
				Call(mb, "Awake");
			}
			if (!mb._onEnableDone && Runs(mb)) {
				mb._onEnableDone = true;
				Call(mb, "OnEnable");
			}
		}

		/// <summary>The component's object became inactive, or it is destroyed: OnDisable (and OnDestroy).</summary>
		internal static void Shut(Component c, bool destroying) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) {
				c.EngineDisable();
				return;
			}
			Disable(mb);
			StopCoroutines(mb, null);
			if (destroying) {
				CancelInvoke(mb, null);
				if (mb._awoken) Call(mb, "OnDestroy");
			}
		}

		internal static void Activate(GameObject go) {
			if (_building) return;
			foreach (Component c in go._components.ToArray()) {
				if (go.activeInHierarchy) Wake(c);
			}
		}
		internal static void Deactivate(GameObject go) {
			if (_building) return;
			foreach (Component c in go._components.ToArray()) Shut(c, false);
		}

		internal static void Enable(Behaviour b) {
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null) { b.EngineEnable(); return; }
			Wake(mb);
		}
		internal static void Disable(Behaviour b) {
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null) { b.EngineDisable(); return; }
			if (mb._onEnableDone) {
				mb._onEnableDone = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void ReportError(Exception e) {
			errors.Add(e);
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			if (!owner.gameObject.activeInHierarchy) {
				ReportError(new InvalidOperationException("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"));
				return null;
			}
			var co = new Coroutine { _owner = owner, _routine = routine, _name = name };
			_coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co) {
			co._frame = Time.frameCount;
			co._resumeAt = 0;
			bool more;
			try {
				more = co._routine.MoveNext();
			} catch (Exception e) {
				ReportError(e);
				more = false;
			}
			if (!more) { co._done = true; return; }
			object y = co._routine.Current;
			// Only WaitForSeconds delays a routine; any other yielded value, a Coroutine included,
			// resumes it on the next frame, whereas Unity waits for a yielded Coroutine to finish.
			if (y is WaitForSeconds) co._resumeAt = Time._time + ((WaitForSeconds)y)._seconds;
		}

		static void RunCoroutines() {
			foreach (Coroutine co in _coroutines.ToArray()) {
				if (co._done || co._stopped || co._frame == Time.frameCount) continue;
				if (co._resumeAt > 0 && Time._time + Eps < co._resumeAt) continue;
				Advance(co);
			}
			_coroutines.RemoveAll(c => c._done || c._stopped);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name) {
			foreach (Coroutine co in _coroutines) {
				if (co._owner == (object)owner && (name == null || co._name == name)) co._stopped = true;
			}
		}

		// Invoke

		internal static void AddInvoke(MonoBehaviour owner, string method, float time) {
			_invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time._time + time });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method) {
			_invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes() {
			foreach (InvokeEntry i in _invokes.ToArray()) {
				if (!_invokes.Contains(i) || Time._time + Eps < i.due) continue;
				_invokes.Remove(i);
				if (!i.owner._destroyed) Messages.Call(i.owner, i.method, null);
			}
		}
	}
}
