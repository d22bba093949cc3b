/*
 * Base for two-button hover dialogs driven by head lean, tap or swipe. Enabling registers the
 * dialog with VRInputModule and disabling unregisters it. LateUpdate turns each frame's input into
 * a selected button or a call to the virtual swipe hooks. canTap ignores clicks for 0.25 seconds
 * after the dialog is enabled.
 */
using UnityEngine;
using UnityEngine.UI;


public class HoverChoice : HoverDialog 
{
	public Button leftButton;
	public Button rightButton;
	private Button _selectedButton;
	private float _creationTimestamp;

	private void Start()
	{
		VRInputModule.SetHoverChoiceDialog(this);
		ToggleDismiss(false);
		VRInputModule.ClearSelection();
		_selectedButton = null;
	}

	private void OnEnable()
	{
		VRInputModule.SetHoverChoiceDialog(this);
		_creationTimestamp = Time.time;
		VRInputModule.ClearSelection();
		_selectedButton = null;
	}

	private void OnDisable()
	{
		VRInputModule.SetHoverChoiceDialog(null);
	}

	private void LateUpdate()
	{
		// On Cardboard the lean direction sets the selection every frame. A tap with no lean acts
		// as a swipe up.
		if (GameManager.isCardboard)
		{
			if (NodGUI.leanLeft)
			{
				_selectedButton = leftButton;
			}
			else if (NodGUI.leanRight)
			{
				_selectedButton = rightButton;
			}
			else
			{
				_selectedButton = null;
			}
			
			if (_selectedButton != null)
			{
				VRInputModule.SetTargetObject(_selectedButton.gameObject);
			}
			else
			{
				VRInputModule.SetTargetObject (null);
				VRInputModule.ClearSelection ();
			}

			if (InputManager.tap && _selectedButton == null)
			{
				OnSwipeUp();
			}
		}
		
	  if (InputManager.swipeLeft || InputManager.swipeRight)
	  {
			// With nothing selected, the right button is chosen first and the else branch then
			// moves to left. The first swipe therefore selects left if it is enabled, or stays on
			// right if not.
			if (_selectedButton == null)
			{
				_selectedButton = rightButton;
			}

	    if (_selectedButton == leftButton)
	    {
				if(rightButton.enabled)
					_selectedButton = rightButton;
	    }
      else
      {
				if(leftButton.enabled)
					_selectedButton = leftButton;
      }

	  	VRInputModule.SetTargetObject(_selectedButton.gameObject);
	  }
	  else if (InputManager.swipeUp)
	  {
	    OnSwipeUp();
	  }
	  else if (InputManager.swipeDown)
	  {
	    OnSwipeDown();
	  }
	}

	public virtual void OnOKClick()
	{
		Debug.Log ("OK!");
	}

	public virtual void OnNoClick()
	{
		Debug.Log ("NO!!!");
		GUIManager.ClearCurrentStructure();
	}

	public virtual void OnSwipeUp()
	{
		Debug.Log ("SWIPE UP!");
	}

	public virtual void OnSwipeDown()
	{
		Debug.Log ("SWIPE DOWN!");
	}

	public override void OnTap()
	{
	}

	public void SetButton(int buttonPosition)
	{
		// 0 selects the right button, and any other value selects the left.
		if (buttonPosition == 0)
			_selectedButton = rightButton;
		else
			_selectedButton = leftButton;
		VRInputModule.SetHoverChoiceDialog(this, _selectedButton.gameObject);
	}

	public Button currentButton
	{
		get { return _selectedButton; }
	}

	public bool canTap
	{
		get { return Time.time - _creationTimestamp > 0.25f; }
	}
}
