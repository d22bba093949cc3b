// Stands in for what Unity draws (UnityEngine): renderers, materials, meshes, text meshes, particles and cameras. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Shader : Object {
		/// <summary>
		/// Gives a new shader for any name, unlike Unity, which returns null when no shader has
		/// that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void WarmupAllShaders() { }
	}

	public class Texture : Object { }

	public class Material : Object {
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source) {
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			name = source.name;
		}
	}

	public class Renderer : Component {
		bool _enabled = true;
		Material[] _shared = new Material[0];
		bool _instanced;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		public Material sharedMaterial {
			get { return _shared.Length > 0 ? _shared[0] : null; }
			set { _shared = new Material[] { value }; _instanced = false; }
		}

		/// <summary>The renderer's own copy of its materials, made on first use.</summary>
		public Material material {
			get { Instance(); return _shared.Length > 0 ? _shared[0] : null; }
			set { _shared = new Material[] { value }; _instanced = true; }
		}
		public Material[] materials {
			get { Instance(); return (Material[])_shared.Clone(); }
			set { _shared = (Material[])value.Clone(); _instanced = true; }
		}

		void Instance() {
			if (_instanced) return;
			_instanced = true;
			if (_shared.Length == 0) _shared = new Material[] { new Material((Shader)null) };
			for (int i = 0; i < _shared.Length; i++) {
				if (_shared[i] != null) _shared[i] = new Material(_shared[i]) { name = _shared[i].name + " (Instance)" };
			}
		}

		public virtual Bounds bounds {
			get {
				MeshFilter mf = GetComponent<MeshFilter>();
				Bounds local = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				// The local size is scaled but not rotated, so for a rotated object this box is
				// smaller than the world axis-aligned box around it, which is what Unity's bounds
				// gives.
				Vector3 c = transform.TransformPoint(local.center), s = Vector3.Scale(transform.lossyScale, local.size);
				return new Bounds(c, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer {
		public override Bounds bounds {
			get {
				TextMesh tm = GetComponent<TextMesh>();
				return tm != null ? tm.Bounds() : base.bounds;
			}
		}
	}

	public class LineRenderer : Renderer {
		Vector3[] _positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) {
			if (index >= _positions.Length) Array.Resize(ref _positions, index + 1);
			_positions[index] = position;
		}
	}

	public class TrailRenderer : Renderer { }

	public class Mesh : Object {
		/// <summary>
		/// These are plain fields, so the array handed out is the mesh's own and writing an element
		/// changes the mesh, unlike Unity, where reading vertices or triangles returns a copy.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		public Bounds bounds {
			get {
				if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				Bounds b = new Bounds(vertices[0], Vector3.zero);
				foreach (Vector3 v in vertices) b.Encapsulate(v);
				return b;
			}
		}

		/// <summary>Joins the meshes, each moved by its matrix, into this one.</summary>
		public void CombineMeshes(CombineInstance[] combine) {
			var verts = new List<Vector3>();
			var tris = new List<int>();
			foreach (CombineInstance ci in combine) {
				if (ci.mesh == null) continue;
				int start = verts.Count;
				foreach (Vector3 v in ci.mesh.vertices) verts.Add(ci.transform.MultiplyPoint3x4(v));
				foreach (int t in ci.mesh.triangles) tris.Add(start + t);
			}
			vertices = verts.ToArray();
			triangles = tris.ToArray();
		}
	}

	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component {
		Mesh _shared;
		bool _instanced;

		public Mesh sharedMesh { get { return _shared; } set { _shared = value; _instanced = false; } }
		/// <summary>The filter's own copy of its mesh, made on first use.</summary>
		public Mesh mesh {
			get {
				if (!_instanced) {
					_instanced = true;
					Mesh m = new Mesh { name = _shared == null ? "" : _shared.name + " Instance" };
					if (_shared != null) { m.vertices = (Vector3[])_shared.vertices.Clone(); m.triangles = (int[])_shared.triangles.Clone(); }
					_shared = m;
				}
				return _shared;
			}
			set { _shared = value; _instanced = true; }
		}
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1f;

		/// <summary>Monospaced: each character is half a unit wide and a line one unit high, times characterSize and scale.</summary>
		internal Bounds Bounds() {
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			Vector3 s = transform.lossyScale;
			Vector3 size = new Vector3(Math.Abs(longest * 0.5f * characterSize * s.x), Math.Abs(lines.Length * characterSize * s.y), 0f);
			return new Bounds(transform.position, size);
		}
	}

	public class ParticleSystem : Component {
		bool _playing;
		double _startTime;

		public float duration = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float emissionRate = 10f;
		public bool enableEmission = true;


		public void Play() { Play(true); }
		public void Play(bool withChildren) {
			_playing = true;
			_startTime = Time._time;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false);
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) {
			_playing = false;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false);
		}

		public bool IsAlive() { return IsAlive(true); }
		/// <summary>Alive while playing, for its duration unless it loops.</summary>
		public bool IsAlive(bool withChildren) {
			// No particles are simulated, so a stopped system is dead at once, unlike Unity, where
			// IsAlive stays true while emitted particles still live.
			bool alive = _playing && gameObject.activeInHierarchy && (loop || Time._time - _startTime < duration);
			if (!alive && withChildren) foreach (ParticleSystem p in Children()) alive |= p.IsAlive(false);
			return alive;
		}

		IEnumerable<ParticleSystem> Children() {
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) {
				if (p != this) yield return p;
			}
		}

		internal override void EngineEnable() { if (playOnAwake) Play(false); }
		internal override void EngineDisable() { _playing = false; }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public int pixelWidth = 1280;
		public int pixelHeight = 720;

		public static Camera main {
			get {
				foreach (GameObject go in Engine.SceneObjects()) {
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		/// <summary>A pinhole: pixels from the bottom-left corner, z the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = pixelHeight * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
			return new Vector3(pixelWidth * 0.5f + f * local.x / z, pixelHeight * 0.5f + f * local.y / z, local.z);
		}
	}

	public class Canvas : Behaviour { }

	public struct UIVertex {
		public Vector3 position;
		public Color32 color;

		public static UIVertex simpleVert {
			get { return new UIVertex { position = Vector3.zero, color = new Color32(255, 255, 255, 255) }; }
		}
	}
}
