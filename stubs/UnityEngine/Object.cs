// Stands in for Unity's object model: Object, Component, Behaviour, MonoBehaviour, ScriptableObject (UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {
		string _name;
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o._destroyed; }

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public int GetInstanceID() { return base.GetHashCode(); }

		/// <summary>
		/// Destruction happens at once in this stub, so the object compares equal to null straight
		/// after the call; Unity's Destroy only marks the object and destroys it after the current
		/// Update loop.
		/// </summary>
		public static void Destroy(Object obj) {
			if (IsNull(obj)) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				go.DestroyTree();
			} else if (obj is Transform) {
				((Transform)obj).gameObject.DestroyTree();
			} else if (obj is Component) {
				((Component)obj).gameObject.RemoveComponent((Component)obj);
			} else {
				obj._destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			// For a child this stub marks its root; Unity's DontDestroyOnLoad only works on root
			// objects and logs a warning when given a child.
			if (go != null) go.transform.root.gameObject._keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }

		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) {
			var found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) { found.Add(go); continue; }
				foreach (Component c in go._components) {
					if (type.IsInstanceOfType(c)) found.Add(c);
				}
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
		public static T FindObjectOfType<T>() where T : Object {
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}
	}

	public class Component : Object {
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

		public bool CompareTag(string t) { return _gameObject.CompareTag(t); }
		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }

		public void SendMessageUpwards(string methodName, SendMessageOptions options) { _gameObject.SendMessageUpwards(methodName, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { _gameObject.BroadcastMessage(methodName, null, options); }

		/// <summary>Called by the engine when its object becomes active in the hierarchy (built-in components).</summary>
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
		/// <summary>Called by the engine each frame after Update while active (built-in components).</summary>
		internal virtual void EngineUpdate() { }
	}

	public class Behaviour : Component {
		bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (_gameObject == null || !_gameObject.activeInHierarchy || _destroyed) return;
				if (value) Engine.Enable(this); else Engine.Disable(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool _awoken, _started, _onEnableDone;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null) {
			object r = Messages.Call(this, methodName, value, false);
			return r is IEnumerator ? Engine.StartCoroutine(this, (IEnumerator)r, methodName) : null;
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject {
			T so = (T)Activator.CreateInstance(typeof(T), true);
			so.name = "";
			return so;
		}
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	/// <summary>Finds and calls message methods by name, as Unity does: private ones too, no parameter or one.</summary>
	static class Messages {
		static readonly Dictionary<string, MethodInfo[]> _cache = new Dictionary<string, MethodInfo[]>();

		static MethodInfo[] Find(Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (_cache.TryGetValue(key, out found)) return found;
			MethodInfo none = null, one = null;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethod) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && none == null) none = m;
					if (n == 1 && one == null) one = m;
				}
			}
			found = new MethodInfo[] { none, one };
			_cache[key] = found;
			return found;
		}

		public static bool Has(object target, string name) {
			MethodInfo[] m = Find(target.GetType(), name);
			return m[0] != null || m[1] != null;
		}

		/// <summary>Calls the method; a thrown exception is reported. A coroutine it returns is started when startRoutine.</summary>
		public static object Call(object target, string name, object value, bool startRoutine = true) {
			MethodInfo[] m = Find(target.GetType(), name);
			MethodInfo mi = null;
			object[] args = null;
			if (m[1] != null && (value != null ? m[1].GetParameters()[0].ParameterType.IsInstanceOfType(value) : m[0] == null)) {
				mi = m[1];
				Type pt = mi.GetParameters()[0].ParameterType;
				args = new object[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			} else if (m[0] != null) {
				mi = m[0];
			}
			if (mi == null) return null;
			try {
				object r = mi.Invoke(target, args);
				if (r is IEnumerator && startRoutine && target is MonoBehaviour) {
					Engine.StartCoroutine((MonoBehaviour)target, (IEnumerator)r, name);
				}
				return r;
			} catch (TargetInvocationException e) {
				Engine.ReportError(e.InnerException ?? e);
				return null;
			}
		}
	}
}
