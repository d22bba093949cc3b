/*
 * Confirmation dialog for upgrading a structure: Setup shows the next item's cost, OK upgrades,
 * and both buttons hide the modal.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeDialog : MonoBehaviour {
	PlayerStructure _building;
	public Text tileText;
	public Text bodyText;

	public void Setup(PlayerStructure s) {
		_building = s;
		InventoryObject o = InventoryDatabase.NextInventoryObjectForStructure(s);
		bodyText.text = "Upgrade for $" + o.cost + "?";
	}

	public void OKClick() {
		_building.Upgrade();
		GUIManager.HideModal();
	}

	public void CancelClick() {
		GUIManager.HideModal();
	}

}
