/*
 * Yes/No hover prompt that upgrades a structure by replacing it. Setup stores the structure and
 * the next inventory object. OK spawns that object from the "Structures" pool at the old
 * structure's position and rotation, charges its cost, and sends Remove to the old one.
 */
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

public class HoverUpgradeDialog : HoverChoice {

	PlayerStructure _building;
	InventoryObject _nextObject;

	public void Setup(PlayerStructure s, InventoryObject nextObject)
	{
		_nextObject = nextObject;
		_building = s;
		bodyText.text = "Upgrade for $" + nextObject.cost + "?";
	}

	public override void OnOKClick()
	{
		if(!canTap)
			return;
		_building.Upgrade();
		GUIManager.HideHoverModal();
		PlayerManager.SpendMoney(_nextObject.cost);
		SoundManager.PlaySFX("U_PK_GT_LaserCharge", false);
		Transform newBuilding = PoolManager.Pools["Structures"].Spawn(_nextObject.resourceName);
		newBuilding.position = _building.gameObject.transform.position;
		newBuilding.rotation = _building.gameObject.transform.rotation;
		// Any empty lot that still points at the old structure is repointed at the spawned
		// replacement before the old structure is sent Remove.
		foreach (EmptyStructure lot in FindObjectsOfType<EmptyStructure>())
			if (lot.occupyingStructure == _building) lot.occupyingStructure = newBuilding.GetComponent<PlayerStructure>();
		_building.gameObject.SendMessage("Remove");
		AnalyticsManager.LogEvent("Input", "OK", "Select", 0);
		GUIManager.ClearCurrentStructure();
	}

	public override void OnNoClick()
	{
		if(!canTap)
			return;
		GUIManager.HideHoverModal();
		AnalyticsManager.LogEvent("Input", "NO", "Select", 0);
		GUIManager.ClearCurrentStructure();
	}

	public override void Hide()
	{
		PreHide();
		GUIManager.ClearCurrentStructure();
	}
}
