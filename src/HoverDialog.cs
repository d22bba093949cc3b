/*
 * World-space dialog that is moved onto the "GunUIPoint" transform when shown and returned to its
 * original parent when hidden. Taps are ignored until tapDelay seconds pass, and then the tap hint
 * appears. A tap runs the stored callback and, if dismiss-on-tap is on, hides the hover modal and
 * logs the dismissal.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// World space dialog (3D).
/// </summary>
public class HoverDialog : MonoBehaviour
{
	Transform _originalParent;
	Transform _hoverPoint;
	GameObject _dialog;
	public Text titleText;
	public Text bodyText;
	public Text tapText;
	public float tapDelay = 2.0f;
	System.Action _tapCallback;
	bool _dismissOnTap = true;
	bool _delayTap = true;
	public bool delayTap
	{
		get { return _delayTap; }
	}
	void Awake()
	{
		_dialog = transform.FindChild("Dialog").gameObject;
		_originalParent = transform.parent;
		_hoverPoint = GameObject.Find("GunUIPoint").transform;
	}
	public void OnDisable()
	{
		// Clearing the callback and cancelling a pending EndDelay keeps a later Show from picking
		// up an old callback or an unlock that was scheduled earlier.
		_tapCallback = null;
		if(tapText != null)
			tapText.gameObject.SetActive(false);
		CancelInvoke("EndDelay");
	}
	public void SetTitleText(string txt)
	{
		titleText.text = txt;
	}
	public void SetBodyText(string txt)
	{
		bodyText.text = txt;
	}
	public virtual void Show(System.Action callback)
	{
		_tapCallback = callback;
		// With no callback, dismiss-on-tap is forced on so a tap can still close the dialog; with
		// a callback, the last ToggleDismiss setting stays.
		if(_tapCallback == null)
			_dismissOnTap = true;
		transform.position = _hoverPoint.transform.position;
		transform.rotation = _hoverPoint.transform.rotation;
		transform.parent = _hoverPoint;
		_dialog.SetActive(true);
		// A tapDelay of 0 unlocks taps at once. Any other value, such as the default 2, blocks
		// taps for that many seconds until EndDelay runs.
		if(tapDelay != 0.0f)
		{
			_delayTap = true;

			if(tapText != null)
				tapText.gameObject.SetActive(false);
			Invoke("EndDelay", tapDelay);
		}
		else
		{
			if(tapText != null)
				tapText.gameObject.SetActive(true); 
			_delayTap = false;
		}
	}
	public virtual void Hide()
	{
		PreHide();
		GUIManager.ClearCurrentStructure();
		_tapCallback = null;
		if(tapText != null)
			tapText.gameObject.SetActive(false);
		CancelInvoke("EndDelay");
	}
	public virtual void OnTap()
	{
		if(!_dialog.activeSelf)
			return;
		// Taps during the delay are dropped and not queued.
		if(_delayTap)
		{
			return;
		}
		if(_tapCallback != null)
			_tapCallback();
		if(_dismissOnTap)
		{
			GUIManager.HideHoverModal();
			AnalyticsManager.LogEvent("Input", "Click", "Dismiss", 0);
		}
	}
	public void ToggleDismiss(bool on)
	{
		_dismissOnTap = on;
	}
	public void PreHide()
	{
		transform.parent = _originalParent;
		_dialog.SetActive(false);
	}
	public void EndDelay()
	{
		_delayTap = false;
		if(tapText != null)
			tapText.gameObject.SetActive(true);
	}
}
