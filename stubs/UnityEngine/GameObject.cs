// Stands in for Unity's GameObject (UnityEngine).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> _components = new List<Component>();
		internal bool _template;	// a prefab template: outside the scene, never awoken, only copied
		internal bool _keepOnLoad;
		bool _activeSelf = true;
		Transform _transform;

		/// <summary>
		/// Any int is kept here in this stub; Unity only accepts layers 0 to 31 and logs an error
		/// for other values.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string can be assigned in this stub; Unity's tag setter throws when the tag is not
		/// defined in the tag manager.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components) {
			this.name = name;
			Engine.Register(this);
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			_transform = (Transform)AddComponent(rect ? typeof(RectTransform) : typeof(Transform));
			foreach (Type t in components) {
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
			}
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy {
			get {
				if (_destroyed || !_activeSelf) return false;
				Transform p = _transform.parent;
				return p == null ? !_template : p.gameObject.activeInHierarchy;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		internal bool inScene { get { return !_destroyed && !_transform.root.gameObject._template; } }

		/// <summary>True when this object and its parents up to the root are set active (templates included).</summary>
		internal bool activeChain {
			get {
				for (Transform t = _transform; t != null; t = t.parent) {
					if (!t.gameObject._activeSelf) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value) {
			if (_activeSelf == value || _destroyed) return;
			var before = new List<GameObject>();
			var changed = new List<GameObject>();
			CollectTree(before);
			var was = new List<bool>();
			foreach (GameObject g in before) was.Add(g.activeInHierarchy);
			_activeSelf = value;
			for (int i = 0; i < before.Count; i++) {
				if (before[i].activeInHierarchy != was[i]) changed.Add(before[i]);
			}
			foreach (GameObject g in changed) {
				if (value) Engine.Activate(g); else Engine.Deactivate(g);
			}
		}

		/// <summary>Sets activeSelf without running the life cycle (the copier wakes the copy itself).</summary>
		internal void SetActiveQuietly(bool value) { _activeSelf = value; }

		internal void CollectTree(List<GameObject> list) {
			list.Add(this);
			foreach (Transform c in _transform._children) c.gameObject.CollectTree(list);
		}

		/// <summary>
		/// An undefined tag just gives false in this stub, unlike Unity, which also logs an error
		/// that the tag is not defined.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public static GameObject Find(string name) {
			string first = name, rest = null;
			int slash = name.IndexOf('/');
			if (slash >= 0) { first = name.Substring(0, slash); rest = name.Substring(slash + 1); }
			foreach (GameObject go in Engine.SceneObjects()) {
				if (go.name != first || !go.activeInHierarchy) continue;
				if (rest == null) return go;
				Transform t = go.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			_components.Add(c);
			Engine.RegisterComponent(c);
			if (_transform != null && activeInHierarchy) Engine.Wake(c);
			return c;
		}

		internal void RemoveComponent(Component c) {
			if (c._destroyed) return;
			if (activeInHierarchy) Engine.Shut(c, true);
			c._destroyed = true;
			_components.Remove(c);
		}

		internal void DestroyTree() {
			var tree = new List<GameObject>();
			CollectTree(tree);
			bool act = activeInHierarchy;
			foreach (GameObject g in tree) {
				bool a = g.activeInHierarchy;
				foreach (Component c in g._components.ToArray()) {
					if (a) Engine.Shut(c, true);
					c._destroyed = true;
				}
			}
			foreach (GameObject g in tree) {
				g._destroyed = true;
			}
			_transform.DetachFromParent();
			Engine.Unregister(tree);
		}

		public T GetComponent<T>() {
			foreach (Component c in _components) {
				if (c is T) return (T)(object)c;
			}
			return default(T);
		}
		public T[] GetComponents<T>() {
			var list = new List<T>();
			foreach (Component c in _components) {
				if (c is T) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) {
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var list = new List<T>();
			if (includeInactive || activeChain) Collect(list, includeInactive);
			return list.ToArray();
		}
		void Collect<T>(List<T> list, bool includeInactive) {
			foreach (Component c in _components) {
				if (c is T) list.Add((T)(object)c);
			}
			foreach (Transform child in _transform._children) {
				if (includeInactive || child.gameObject._activeSelf) child.gameObject.Collect(list, includeInactive);
			}
		}
		public T GetComponentInParent<T>() {
			for (Transform t = _transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver) {
				Engine.ReportError(new InvalidOperationException("SendMessage " + methodName + " has no receiver!"));
			}
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) {
			bool got = false;
			for (Transform t = _transform; t != null; t = t.parent) got |= t.gameObject.Deliver(methodName, null);
			if (!got && options == SendMessageOptions.RequireReceiver) {
				Engine.ReportError(new InvalidOperationException("SendMessage " + methodName + " has no receiver!"));
			}
		}
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			var tree = new List<GameObject>();
			CollectTree(tree);
			bool got = false;
			foreach (GameObject g in tree) got |= g.Deliver(methodName, parameter);
			if (!got && options == SendMessageOptions.RequireReceiver) {
				Engine.ReportError(new InvalidOperationException("BroadcastMessage " + methodName + " has no receiver!"));
			}
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		/// <summary>Calls the method on every script of this object, if the object is active.</summary>
		internal bool Deliver(string methodName, object value) {
			if (!activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in _components.ToArray()) {
				if (!(c is MonoBehaviour) || c._destroyed || !Messages.Has(c, methodName)) continue;
				got = true;
				Messages.Call(c, methodName, value);
			}
			return got;
		}
	}
}
