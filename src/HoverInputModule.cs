/*
 * Turns the hover choice's current button into Unity UI events: pointer exit on the previous
 * button when the hover moves, pointer enter on the current one, and submit on a tap.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HoverInputModule : BaseInputModule
{
	EventSystem _es;
	GameObject _selected;

	public static bool tap;

	public static HoverChoice hoverChoice;

	bool _first = true;

	public override void Process()
	{
		if(_first) {
			_selected = null;
			_es = gameObject.GetComponent<EventSystem>();
			_first = false;
		}
		if(hoverChoice == null) {
			return;
		}
		if(_selected != null && _selected != hoverChoice.currentButton) {
			var pointer = new PointerEventData(_es);
			ExecuteEvents.Execute(_selected, pointer, ExecuteEvents.pointerExitHandler);
		}
		_selected = hoverChoice.currentButton != null ? hoverChoice.currentButton.gameObject : null;
		if(_selected != null) {
			var pointer = new PointerEventData(_es);
			pointer.pointerEnter = _selected;
			// Enter is sent on every Process call while a button stays hovered, not only when the
			// hover first arrives.
			ExecuteEvents.Execute(_selected, pointer, ExecuteEvents.pointerEnterHandler);

		}
		if(_selected != null) {
			if(tap || InputManager.tap) {
				BaseEventData data = GetBaseEventData();
				data.selectedObject = _selected;
				ExecuteEvents.Execute(_selected, data, ExecuteEvents.submitHandler);
			}
		}
		// Only the static tap is cleared, so it submits once per set; InputManager.tap is left as
		// it is.
		tap = false;
	}

	/// <summary>
	/// pointerId is ignored; any hovered button counts as over a game object.
	/// </summary>
	public override bool IsPointerOverGameObject(int pointerId)
	{
		if(_selected != null) {
			return true;
		}
		return false;
	}
}
