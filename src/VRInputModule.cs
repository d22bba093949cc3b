/*
 * Custom EventSystem input module that turns gaze aiming and taps into UI events. Aiming code
 * calls SetTargetObject, which sends pointer-exit to the old target and pointer-enter to the new
 * one; Process then sends submit to the target on a tap. When a HoverChoice dialog is registered,
 * HoverProcess takes over instead: it follows the dialog's currentButton, moves selection and
 * enter and exit events with it, and submits on tap. The static tap flag is cleared at the end of
 * each Process, so one tap submits at most once. Static methods use the singleton set in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VRInputModule : BaseInputModule {

	public static GameObject targetObject;
	static VRInputModule _singleton;

	//a target per frame for UI highlighting based on VR aiming
	public static bool tap;
	public static void SetTargetObject(GameObject obj) {

		// Exit goes only to a previous target that differs from the new one; null as the new
		// target just exits the old one.
		if (targetObject != null && (targetObject != obj)) {
			var eventData = new PointerEventData (_singleton.eventSystem);
			eventData.worldPosition = TalrarexCrosshair3D.GetRaycastStart();
			ExecuteEvents.Execute (targetObject, eventData, ExecuteEvents.pointerExitHandler);
		}

		if (obj != null) {
			// Re-aiming at the current target returns early, so it gets no repeated enter event.
			if (obj == targetObject) return;
			var eventData = new PointerEventData (_singleton.eventSystem);
			eventData.pointerEnter = obj;
			eventData.worldPosition = TalrarexCrosshair3D.GetRaycastStart();
			ExecuteEvents.Execute (obj, eventData, ExecuteEvents.pointerEnterHandler);
		}
		targetObject = obj;
	}

	protected override void Awake()
	{
		_singleton = this;
	}

	public override void Process() {
		// A registered hover dialog takes priority; the gaze target gets no submit while it is
		// set.
		if (HoverProcess()) return;

		// With nothing aimed at, a pending tap is dropped rather than kept for a later target.
		if (targetObject == null) { tap = false; return; }

		if (tap || InputManager.tap) {
			BaseEventData eventData = GetBaseEventData();
			eventData.selectedObject = targetObject;
			ExecuteEvents.Execute(targetObject, eventData, ExecuteEvents.submitHandler);
		}
		tap = false;
	}

	/// <summary>
	/// Reports the pointer as over a UI object whenever any gaze target is set, whatever the
	/// pointer id.
	/// </summary>
	public override bool IsPointerOverGameObject(int pointerId) {
		if (targetObject != null) return true;
		return false;
	}

	#region HOVER
	static GameObject _hoverSelected;
	static HoverChoice _hoverChoice;
	public static void SetHoverChoiceDialog(HoverChoice hc, GameObject selected = null) {
		_hoverChoice = hc;

		// Passing null unregisters the dialog but leaves the current hover selection as it is.
		if (_hoverChoice == null) return;
		if (_hoverSelected != null && (_hoverSelected != _hoverChoice.currentButton)) {
			ClearSelection();
		}
		_hoverSelected = selected;
		if (_hoverSelected != null) {
			// Clearing the selection first makes the EventSystem send select events again even
			// when the same object is reselected.
			_singleton.eventSystem.SetSelectedGameObject(null);
			_singleton.eventSystem.SetSelectedGameObject(_hoverSelected);

			var pointer = new PointerEventData(_singleton.eventSystem);
			pointer.pointerEnter = _hoverSelected;
			pointer = ExecuteEvents.ValidateEventData<PointerEventData>(pointer);
			ExecuteEvents.Execute(_hoverSelected, pointer, ExecuteEvents.pointerEnterHandler);		
		} else {
			ClearSelection();
		}

	}

	bool HoverProcess() {
		if (_hoverChoice == null) return false;
		
		// The dialog's current button has moved away from the selected one, so the old one is
		// deselected and sent pointer-exit.
		if (_hoverSelected != null && (_hoverSelected != _hoverChoice.currentButton)) {
			eventSystem.SetSelectedGameObject (null);
			var data = new PointerEventData (eventSystem);
			data = ExecuteEvents.ValidateEventData<PointerEventData> (data);
			ExecuteEvents.Execute<IPointerExitHandler> (_hoverSelected, data, ExecuteEvents.pointerExitHandler);
		}

		// Follows the dialog's current button, reselecting it and sending pointer-enter as in
		// SetHoverChoiceDialog.
		if (_hoverSelected != _hoverChoice.currentButton) {
			if (_hoverChoice.currentButton != null) {
				_hoverSelected = _hoverChoice.currentButton.gameObject;

				if (_hoverSelected != null) {
					eventSystem.SetSelectedGameObject (null);
					eventSystem.SetSelectedGameObject (_hoverSelected);

					var pointer = new PointerEventData (eventSystem);
					pointer.pointerEnter = _hoverSelected;
					pointer = ExecuteEvents.ValidateEventData<PointerEventData> (pointer);
					ExecuteEvents.Execute (_hoverSelected, pointer, ExecuteEvents.pointerEnterHandler);
				}
			}
		}
			
		if (_hoverSelected != null) {
			if (tap || InputManager.tap) {
				BaseEventData eventData = GetBaseEventData ();
				eventData.selectedObject = _hoverSelected;
				eventData = ExecuteEvents.ValidateEventData<BaseEventData> (eventData);
				ExecuteEvents.Execute<ISubmitHandler> (_hoverSelected, eventData, ExecuteEvents.submitHandler);
			}
		}

		// Returning true makes Process skip its own gaze-target handling for this frame.
		tap = false;
		return true;
	}

	/// <summary>
	/// Deselects everything, sends pointer-exit to the hover selection and to the optional extra
	/// object, then forgets the hover selection.
	/// </summary>
	public static void ClearSelection(GameObject unselectThis = null) {
		_singleton.eventSystem.SetSelectedGameObject (null);
		var data = new PointerEventData (_singleton.eventSystem);
		data = ExecuteEvents.ValidateEventData<PointerEventData> (data);
		ExecuteEvents.Execute<IPointerExitHandler> (_hoverSelected, data, ExecuteEvents.pointerExitHandler);

		if (unselectThis != null) {
			ExecuteEvents.Execute<IPointerExitHandler> (unselectThis, data, ExecuteEvents.pointerExitHandler);
		}
		
		_hoverSelected = null;
	}

	#endregion
}
