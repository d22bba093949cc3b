/*
 * Yes/No hover prompt for repairing a structure, priced by the StructureItem on that structure's
 * GameObject. OK hides the prompt, spends the repair cost, plays a sound and repairs. Both choices
 * clear the current structure.
 */
using UnityEngine;
using UnityEngine.UI;

public class HoverRepairDialog : HoverChoice {
	PlayerStructure _building;

	public void Setup(PlayerStructure building)
	{
		StructureItem item = building.gameObject.GetComponent<StructureItem>();
		titleText.text = "Repair?";
		bodyText.text = "Repair for $ " + item.repairCost;
		_building = building;
	}

	public override void OnOKClick()
	{
		// Clicks are ignored while canTap is false.
		if(!canTap)
			return;
		GUIManager.HideHoverModal();
		StructureItem item = _building.gameObject.GetComponent<StructureItem>();
		PlayerManager.SpendMoney(item.repairCost);
		SoundManager.PlaySFX("B_PK_ProductEnd", false);
		_building.Repair();
		AnalyticsManager.LogEvent("Input", "OK", "Select", 0);
		GUIManager.ClearCurrentStructure();
	}

	public override void OnNoClick()
	{
		if(!canTap)
			return;
		AnalyticsManager.LogEvent("Input", "NO", "Select", 0);
		GUIManager.HideHoverModal();
		GUIManager.ClearCurrentStructure();
	}

	public override void Hide()
	{
		PreHide();
		GUIManager.ClearCurrentStructure();
	}
}
