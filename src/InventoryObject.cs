using UnityEngine;

/// <summary>
/// Catalogue entry describing one structure type, its cost and its upgrade level.
/// </summary>
public class InventoryObject : ScriptableObject
{
    // types of objects the player can collect
	public enum ItemType
	{
        DEFENSE_STRUCTURE, // 0
        POWER_STRUCTURE // 1
    }

	/// <summary>
	/// Holds an ItemType value stored as an int.
	/// </summary>
	public int objectType;
	
	public int objectId;
	
	// full name of object
	public string objectName  = string.Empty;

    // resource name on disk
	public string resourceName = string.Empty;
	
	public string objectDesc = string.Empty;

	public int amount = 1;

    public int cost;

    public bool buildable = true;

    public bool upgradeable = true;

    /// <summary>
    /// Upgrade level, starting at 0; a chain runs from 0 to 2.
    /// </summary>
    public int reqLvl;

    public string subName;

    public bool consumable;

    public bool IsConsumable()
    {
        return consumable;
    }
}
