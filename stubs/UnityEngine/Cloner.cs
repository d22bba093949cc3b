// Stands in for Unity's Instantiate (UnityEngine): copies an object tree with its components, as Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	static class Cloner {
		static readonly Assembly _engine = typeof(Object).Assembly;
		static readonly string[] _engineOwn = { "_gameObject", "_destroyed", "_awoken", "_started", "_onEnableDone", "_parent", "_children", "_instanced" };

		public static Object Clone(Object original) {
			if (!(original is GameObject) && !(original is Component)) {
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				// Unity copies only the serialized fields of an object such as a ScriptableObject;
				// this copy takes every instance field that is not static, readonly, NonSerialized
				// or a pointer, private ones included.
				CopyFields(original, copy, new Dictionary<object, object> { { original, copy } }, true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			var made = new List<GameObject>();
			GameObject root = Make(source, null, map, made);
			foreach (var pair in new List<KeyValuePair<object, object>>(map)) {
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, false);
			}
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
			root.transform.localScale = source.transform.localScale;
			if (root.activeInHierarchy) Engine.Activate(root);
			foreach (GameObject g in made) {
				if (g != root && g.activeInHierarchy) Engine.Activate(g);
			}
			return original is GameObject ? (Object)root : (Object)map[original];
		}

		/// <summary>Makes the copy of the tree, inactive until every field is copied.</summary>
		static GameObject Make(GameObject source, Transform parent, Dictionary<object, object> map, List<GameObject> made) {
			GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0]);
			bool active = source.activeSelf;
			copy.SetActive(false);
			made.Add(copy);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.layer = source.layer;
			copy.tag = source.tag;
			if (parent != null) copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (source.transform is RectTransform) CopyFields(source.transform, copy.transform, map, false);
			foreach (Component c in source._components) {
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc._gameObject = copy;
				copy._components.Add(cc);
				Engine.RegisterComponent(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform._children) Make(child.gameObject, copy.transform, map, made);
			copy.SetActiveQuietly(active);
			return copy;
		}

		static bool Serialized(FieldInfo f, bool all) {
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.FieldType.IsPointer) return false;
			if (all) return true;
			if (f.DeclaringType.Assembly == _engine && f.DeclaringType.Namespace != null && f.DeclaringType.Namespace.StartsWith("UnityEngine")) {
				return Array.IndexOf(_engineOwn, f.Name) < 0;
			}
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, bool all) {
			for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!Serialized(f, all) || f.Name == "_children") continue;
					f.SetValue(to, Value(f.GetValue(from), map));
				}
			}
		}

		static object Value(object v, Dictionary<object, object> map) {
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (t.IsArray) {
				Array a = (Array)v, c = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) c.SetValue(Value(a.GetValue(i), map), i);
				return c;
			}
			if (v is IList && t.IsGenericType) {
				IList c = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) c.Add(Value(o, map));
				return c;
			}
			if ((t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t)) {
				object c = Activator.CreateInstance(t, true);
				CopyFields(v, c, map, false);
				return c;
			}
			return v;
		}
	}
}
