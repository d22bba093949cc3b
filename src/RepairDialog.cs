using UnityEngine;
using UnityEngine.UI;

public class RepairDialog : MonoBehaviour {
	PlayerStructure _building;
	public Text tileText;
	public Text bodyText;

	/// <summary>
	/// Reads the repair price from the StructureItem on the same object, so a structure without one
	/// cannot be shown here.
	/// </summary>
	public void Setup(PlayerStructure s) {
		_building = s;
		StructureItem si = _building.gameObject.GetComponent<StructureItem>();
		bodyText.text = "Repair for $" + si.repairCost + "?";
	}

	/// <summary>
	/// Repairs first, then closes the modal.
	/// </summary>
	public void OKClick() {
		_building.Repair();
		GUIManager.HideModal();
	}

	public void NOClick() {		//kinda silly, but I liked using O and N buttons
		GUIManager.HideModal();
	}

}
