/*
 * Checks the static InventoryDatabase catalogue in two states: the entries built into the code,
 * and those read from the itemdatabase.json resource, which replace them when the file is present.
 * Both tests reset to the built-in set through BuiltIn, the second also in its finally block. As a
 * result, tests after it never see the JSON entries or a moved file.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CatalogueTests {
	// Clears the static catalogue, so a scene's InventoryDatabase builds the built-in entries again.
	static void BuiltIn() {
		typeof(InventoryDatabase).GetField("_invDictionary", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Engine.Load("Catalogue", () => new GameObject("Db").AddComponent<InventoryDatabase>());
		Engine.Step();
	}

	static string Names(ArrayList list) {
		string s = "";
		foreach (InventoryObject o in list) s += o.objectName + " ";
		return s;
	}

	[Fact]
	public void BuiltInEntriesAnswerEveryLookUp() {
		BuiltIn();
		Assert.Equal("Gun Laser Refinery Supply ", Names(InventoryDatabase.GetAllBaseObjects()));
		InventoryObject gun = InventoryDatabase.GetInventoryObjectByPrefabName("Gun_1");
		Assert.Equal("Gun_2", InventoryDatabase.GetNextLevelObject(gun).resourceName);
		Assert.Null(InventoryDatabase.GetNextLevelObject(InventoryDatabase.GetInventoryObjectByPrefabName("Gun_2")));
		// In the built-in set, id 3 is the same Gun_1 object that the prefab-name lookup returns;
		// with the JSON resource, id 3 is Laser_2.
		Assert.Same(gun, InventoryDatabase.GetInventoryObjectById(3));
		// The by-name lookup hands back a separate object, so changing its cost leaves the
		// catalogue's Gun at 150.
		InventoryObject copy = InventoryDatabase.GetInventoryObjectByName("Gun_1");
		copy.cost = 1;
		Assert.Equal(150, gun.cost);
		Assert.Equal("Gun", copy.objectName);
		// POWER_STRUCTURE lists Refinery and Supply twice each.
		Assert.Equal("Refinery Refinery Supply Supply ", Names(InventoryDatabase.GetAllObjectsOfType((int)InventoryObject.ItemType.POWER_STRUCTURE)));
	}

	[Fact]
	public void ItemDatabaseResourceReplacesTheBuiltInEntriesUnlessItIsMissing() {
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "itemdatabase.json");
		try {
			// With the file moved aside, setup keeps the built-in entries and Battery_L1 is found.
			// Once the file is moved back, setup replaces them and Battery_L1 is no longer found.
			File.Move(file, file + ".away");
			InventoryDatabase.SetupInventoryFromDatabase();
			Assert.NotNull(InventoryDatabase.GetInventoryObjectByPrefabName("Battery_L1"));
			File.Move(file + ".away", file);
			InventoryDatabase.SetupInventoryFromDatabase();
			Assert.Null(InventoryDatabase.GetInventoryObjectByPrefabName("Battery_L1"));
			InventoryObject laser = InventoryDatabase.GetInventoryObjectById(3);
			Assert.Equal("Laser_2", laser.resourceName);
			Assert.Equal(400, laser.cost);
			Assert.Same(laser, InventoryDatabase.GetNextLevelObject(InventoryDatabase.GetInventoryObjectByPrefabName("Laser_1")));
		} finally {
			// The file is restored if an assert failed while it was moved away, and the built-in
			// catalogue is rebuilt.
			if (File.Exists(file + ".away")) File.Move(file + ".away", file);
			BuiltIn();
		}
	}
}
