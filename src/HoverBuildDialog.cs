/*
 * Lets the player cycle through the base objects from the inventory database on an empty structure
 * slot and build the chosen one. Setup must run first: it stores the slot, loads the list and
 * shows the entry at index 0. Up and down swipes move a wrapping index and redraw the name and
 * cost through SetText. OK spawns the chosen structure from the "Structures" pool at the slot's
 * pose, links it to the slot and charges the player.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Pathfinding;

public class HoverBuildDialog : HoverChoice
{
	private EmptyStructure _empty;
	public Text structureName;
	public Text costAmount;
	private InventoryObject _inventoryObject;
	private ArrayList _buildableObjects;
	private int _curIdx;
	
	public void Setup(EmptyStructure s)
	{
		_empty = s;
		_buildableObjects = InventoryDatabase.GetAllBaseObjects();
		_curIdx = 0;
		SetText((InventoryObject)_buildableObjects[_curIdx]);
	}

	/// <summary>
	/// Shows the entry's name and cost, colouring the cost green or red. The left button is enabled
	/// only when the player can afford the entry.
	/// </summary>
	private void SetText(InventoryObject o)
	{
		_inventoryObject = o;
		leftButton.enabled = true;
		rightButton.enabled = true;
		structureName.text = o.objectName;
		costAmount.text = "$"+o.cost;

		if (PlayerManager.CanAffordPurchase(o))
		{
			costAmount.color = Color.green;
			leftButton.enabled = true;
		}
		else
		{
			costAmount.color = Color.red;
			leftButton.enabled = false;
		}

		VRInputModule.ClearSelection();
	}

	public override void OnSwipeUp()
	{
		// Decrements first and then wraps to the end. With 5 items, index 0 becomes -1 and then 4.
		if((_curIdx -= 1) < 0)
		{
			_curIdx = _buildableObjects.Count-1;
		}

		SetText((InventoryObject)_buildableObjects[_curIdx]);
		VRInputModule.ClearSelection(leftButton.gameObject);
		AnalyticsManager.LogEvent("Input", "Swipe_Up", "Build");

	}

	public override void OnSwipeDown()
	{
		// Increments and wraps to the start. With 5 items, index 4 becomes 5, which is not below
		// the count, so it resets to 0.
		if((_curIdx += 1) >= _buildableObjects.Count)
		{
			_curIdx = 0;
		}


		SetText((InventoryObject)_buildableObjects[_curIdx]);
		VRInputModule.ClearSelection(leftButton.gameObject);
		SetButton(0);
		AnalyticsManager.LogEvent("Input", "Swipe_Down", "Build");

	}

	public override void OnNoClick ()
	{
		if (!canTap)
			return;

		GUIManager.HideHoverModal();
		AnalyticsManager.LogEvent("Input", "NO", "Select");
		GUIManager.ClearCurrentStructure();
	}

	public override void OnOKClick ()
	{
		if (!canTap)
			return;

		// The affordability check uses the list entry, but the money spent comes from the database
		// entry for the spawned PlayerStructure.
		if (!PlayerManager.CanAffordPurchase((InventoryObject)_buildableObjects[_curIdx]))
			return;

		Transform t = PathologicalGames.PoolManager.Pools["Structures"].Spawn(_inventoryObject.resourceName);
		t.position = _empty.transform.position;
		t.rotation = _empty.transform.rotation;

		_empty.occupyingStructure = t.GetComponent<PlayerStructure>();
		// Once the slot holds a structure, its own collider is switched to a trigger.
		_empty.GetComponent<Collider>().isTrigger = true;

		PlayerStructure ps = t.GetComponent<PlayerStructure>();
		InventoryObject inventoryObject = InventoryDatabase.InventoryObjectForStructure(ps);
		PlayerManager.SpendMoney(inventoryObject.cost);
		SoundManager.PlaySFX ("B_PK_ConstructBuildingClick", false);
		AnalyticsManager.LogEvent("Input", "OK", "Select");

		GUIManager.HideHoverModal();
		GUIManager.ClearCurrentStructure();
	}

	public override void Hide()
	{
		PreHide();
	}
}
