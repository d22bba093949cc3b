/*
 * Shows a modal Yes/No dialog with a title and body set in the inspector; either answer hides the
 * modal and logs the choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionDialog : ModalDialog 
{
	public string titleContent;
	public string bodyContent;

	void Start()
	{
		SetConfirmDialog(YesCallback, NoCallback);

		// Start runs once, so later edits to these fields are not shown.
		titleText.text = titleContent;
		bodyText.text = bodyContent;
	}

	void YesCallback()
	{
		GUIManager.HideModal();

		AnalyticsManager.LogEvent("Input", "YES", "Select", 0);
	}

	void NoCallback()
	{
		GUIManager.HideModal();
		AnalyticsManager.LogEvent("Input", "NO", "Select", 0);
	}

	void Setup(string title, string body, System.Action yes, System.Action no)
	{
		titleText.text = title;
		bodyText.text = body;
		SetConfirmDialog(yes, no);
	}
}
