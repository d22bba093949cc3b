// Stands in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events): graphics, texts, images and buttons. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { _listeners.Add(call); }
		public void Invoke() {
			foreach (UnityAction a in _listeners.ToArray()) a();
		}
	}
}

namespace UnityEngine.UI {
	public abstract class Graphic : UIBehaviour {
		Color _color = Color.white;
		bool _dirty = true;
		readonly List<UIVertex> _vertices = new List<UIVertex>();

		public Material material;

		public Color color { get { return _color; } set { _color = value; SetVerticesDirty(); } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		/// <summary>The vertices of the last rebuild.</summary>
		public List<UIVertex> vertices { get { return _vertices; } }

		public virtual void SetVerticesDirty() { _dirty = true; }

		/// <summary>Default: one quad over the rect.</summary>
		protected virtual void OnFillVBO(List<UIVertex> vbo) {
			vbo.Clear();
			RectTransform rt = rectTransform;
			Rect r = rt == null ? new Rect(0f, 0f, 0f, 0f) : rt.rect;
			UIVertex v = UIVertex.simpleVert;
			v.color = _color;
			foreach (Vector2 p in new Vector2[] { new Vector2(r.x, r.y), new Vector2(r.x, r.y + r.height), new Vector2(r.x + r.width, r.y + r.height), new Vector2(r.x + r.width, r.y) }) {
				v.position = p;
				vbo.Add(v);
			}
		}

		protected override void OnEnable() { SetVerticesDirty(); }

		/// <summary>The canvas rebuilds a changed graphic once a frame.</summary>
		internal override void EngineUpdate() {
			if (!_dirty) return;
			_dirty = false;
			OnFillVBO(_vertices);
		}
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic { }

	/// <summary>Takes submit (a click) and pointer enter and exit (hover).</summary>
	public class Button : UIBehaviour, IPointerEnterHandler, IPointerExitHandler, ISubmitHandler {
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public bool isHovered { get; private set; }

		public virtual void OnPointerEnter(PointerEventData eventData) { isHovered = true; }
		public virtual void OnPointerExit(PointerEventData eventData) { isHovered = false; }
		public virtual void OnSubmit(BaseEventData eventData) { onClick.Invoke(); }
	}
}
