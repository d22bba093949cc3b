// Stands in for Unity's event system (UnityEngine.EventSystems): the event system, input modules and ExecuteEvents.
using System;

namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

	public class UIBehaviour : MonoBehaviour {
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void OnDisable() { }
	}

	public class BaseEventData {
		readonly EventSystem _eventSystem;
		GameObject _selected;

		public BaseEventData(EventSystem eventSystem) { _eventSystem = eventSystem; }

		/// <summary>Setting it selects the object in the event system, as Unity's does.</summary>
		public GameObject selectedObject {
			// Unity's getter reads the event system's current selection; this one returns only
			// what was last set through this event data.
			get { return _selected; }
			set { _selected = value; if (_eventSystem != null) _eventSystem.SetSelectedGameObject(value); }
		}
	}

	public class PointerEventData : BaseEventData {
		public GameObject pointerEnter;
		public Vector3 worldPosition;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	/// <summary>Runs its active input module's Process once a frame and keeps the selected object.</summary>
	public class EventSystem : UIBehaviour {
		GameObject _selected;

		public GameObject currentSelectedGameObject { get { return _selected; } }

		/// <summary>
		/// Unity also sends OnDeselect to the old object and OnSelect to the new one; this only
		/// stores it.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) { _selected = selected; }

		protected virtual void Update() {
			foreach (BaseInputModule m in GetComponents<BaseInputModule>()) {
				if (!m.enabled) continue;
				// Unity ticks every module and picks one through ShouldActivateModule; here only
				// the first enabled module runs Process.
				m.Process();
				return;
			}
		}
	}

	public abstract class BaseInputModule : UIBehaviour {
		protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }

		public abstract void Process();
		public virtual bool IsPointerOverGameObject(int pointerId) { return false; }
		protected BaseEventData GetBaseEventData() { return new BaseEventData(eventSystem); }
	}

	public static class ExecuteEvents {
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static T ValidateEventData<T>(BaseEventData data) where T : class {
			T t = data as T;
			if (t == null) throw new ArgumentException("Invalid type: " + data.GetType() + " passed to event expecting " + typeof(T));
			return t;
		}

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler {
			get { return (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d)); }
		}
		public static EventFunction<IPointerExitHandler> pointerExitHandler {
			get { return (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d)); }
		}
		public static EventFunction<ISubmitHandler> submitHandler {
			get { return (h, d) => h.OnSubmit(d); }
		}

		/// <summary>Calls the handler on the target's components that implement it and are active and enabled.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler {
			if (target == null || !target.activeInHierarchy) return false;
			bool handled = false;
			foreach (Component c in target._components.ToArray()) {
				if (!(c is T) || (c is Behaviour && !((Behaviour)c).enabled)) continue;
				handled = true;
				try {
					functor((T)(object)c, eventData);
				} catch (Exception e) {
					Engine.ReportError(e);
				}
			}
			return handled;
		}
	}
}
