/*
 * World-space modal with either a single OK button or a Yes/No pair. Each setup method turns on
 * the buttons for its style, hides the others, and gives each active button its callback.
 */
using UnityEngine;

/// <summary>
/// World space dialog (3D).
/// </summary>
public class ModalDialog : VRDialog
{
	public enum DialogStyle{Confirm, OK}
	public VRButton button_OK;
	public VRButton button_Yes;
	public VRButton button_No;
	public TextMesh titleText;
	public TextMesh bodyText;
	public GameObject centerImage;
	
	public void SetOKDialog(System.Action okAction)
	{
		button_OK.gameObject.SetActive(true);
		button_OK.Setup(okAction);
		button_Yes.gameObject.SetActive(false);
		button_No.gameObject.SetActive(false);
	}
	
	public void SetConfirmDialog(System.Action yesAction, System.Action noAction)
	{
		button_OK.gameObject.SetActive(false);
		button_Yes.gameObject.SetActive(true);
		button_Yes.Setup(yesAction);
		button_No.gameObject.SetActive(true);
		button_No.Setup(noAction);
	}
}
