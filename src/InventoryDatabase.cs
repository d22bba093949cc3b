/*
 * Holds the game's item catalogue in static dictionaries shared by every caller, keyed both by
 * resource name and by numeric id. The catalogue is filled either from the localized
 * "itemdatabase" data or, when that data is missing or this component starts with nothing loaded,
 * from a built-in default list. The static query methods read those dictionaries afterward, to
 * look items up, filter them by type or name, find the base items, or find the next upgrade level
 * of an item. One of the setup paths must run before any query, because the dictionaries start out
 * null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InventoryDatabase : MonoBehaviour
{
	/// <summary>
	/// Raw data returned by the localized lookup; each entry other than "version" is expected to be
	/// a nested string-to-object dictionary that describes one item.
	/// </summary>
	private static Dictionary<string, object> _itemDictionary;
	/// <summary>
	/// Main catalogue keyed by resourceName. Both setup paths use Add, so a repeated resourceName
	/// throws.
	/// </summary>
	private static Dictionary<string, InventoryObject> _invDictionary;
	/// <summary>
	/// Same objects as _invDictionary, keyed by the sequential objectId given during setup.
	/// </summary>
	private static Dictionary<int, InventoryObject> _invDictionaryId;
	
	void Awake () 
	{
	}
	 
	void Start () 
	{
        // If SetupInventoryFromDatabase already ran, the loaded catalogue is kept rather than
        // replaced by the defaults.
        if(_invDictionary != null)
        {
            return;
        }
		SetupInventory();
	}

    public static void SetupInventoryFromDatabase()
    {
        TalrarexUtils.Log("Setup inventory from database...");
        // Both dictionaries are rebuilt from scratch on each call, so calling this again discards
        // the earlier catalogue.
        _itemDictionary = TextManager.GetLocalizedData("itemdatabase");

        // Ids start at 0 and go up by one per item in the order the source dictionary enumerates
        // them. This value replaces any "id" read inside BuildInventoryObjectFromDictionary.
        int nextId = 0;

        _invDictionary = new Dictionary<string, InventoryObject>();
        _invDictionaryId = new Dictionary<int, InventoryObject>();
        if (_itemDictionary == null)
        {
            // With no database the defaults are loaded, so lookups still find a populated
            // catalogue.
            TalrarexUtils.Log("Can't find itemdatabase");
            SetupInventory();
            return;
        }

        // for each in the database...
        foreach (KeyValuePair<string, object> kvp in _itemDictionary)
        {
            // The "version" key holds metadata, not an item, so it gets no id and no dictionary
            // entry.
            if (kvp.Key.Equals("version"))
            {
                continue;
            }

            // build the InventoryObject
            InventoryObject tmp = BuildInventoryObjectFromDictionary((Dictionary<string, object>)kvp.Value);

            // hack: ids are not coming from the json for some reason 
            tmp.objectId = nextId++;

            TalrarexUtils.Log("res name: " + tmp.resourceName);

            // push it onto the dictionary
            _invDictionary.Add(tmp.resourceName, tmp);
            // An item whose resourceName was never set still keeps the empty-string default, so a
            // second such item makes Add throw and stops the loop.
            _invDictionaryId.Add(tmp.objectId, tmp);
            
        }

        TalrarexUtils.Log("Read in itemdatabase file.");

    }

    /// <summary>
    /// Creates a fresh InventoryObject and copies each known key into it. Every field has its own
    /// try block, so a missing key or a value of the wrong type only logs an error, and that field
    /// keeps the default from InventoryObject (amount 1, empty strings, 0, false).
    /// </summary>
    static InventoryObject BuildInventoryObjectFromDictionary(Dictionary<string, object> itemDict)
    {
		InventoryObject obj = ScriptableObject.CreateInstance<InventoryObject>();

        // amount
        try 
        {
		    // Numbers pass through ObjectToLong and are then cast to int, so values beyond the int
		    // range are truncated.
		    obj.amount = (int)TalrarexUtils.ObjectToLong(itemDict["amount"]);
        }
        catch(System.Exception e)
        {
            TalrarexUtils.Log("Not Found: " + e);
        }
        // type string
        try 
        {
		    // Whatever string is supplied, TypeForString returns the integer value of
		    // DEFENSE_STRUCTURE.
		    obj.objectType = TypeForString((string)itemDict["type"]);
        }
        catch(System.Exception e)
        {
            TalrarexUtils.Log("Not Found: " + e);
        }
        // resource
        try 
        {
		    obj.resourceName = (string)itemDict["resourcename"];
        }
        catch(System.Exception e)
        {
            TalrarexUtils.Log("Not Found: " + e);
        }
        // object name
        try 
        {
		    obj.objectName = (string)itemDict["objectname"];
        }
        catch(System.Exception e)
        {
            TalrarexUtils.Log("Not Found: " + e);
        }
        // cost
        try 
        {
		    obj.cost = (int)TalrarexUtils.ObjectToLong(itemDict["cost"]);
        }
        catch(System.Exception e)
        {
            TalrarexUtils.Log("Not Found: " + e);
        }
        // obj id
        try 
        {
		    // This value is overwritten by the sequential id assigned in
		    // SetupInventoryFromDatabase.
		    obj.objectId = (int)TalrarexUtils.ObjectToLong(itemDict["id"]);
        }
        catch(System.Exception e)
        {
            TalrarexUtils.Log("Not Found: " + e);
        }
        // req lvl
        try 
        {
		    obj.reqLvl = (int)TalrarexUtils.ObjectToLong(itemDict["reqlvl"]);
        }
        catch(System.Exception e)
        {
            TalrarexUtils.Log("Not Found: " + e);
        }
        // consumable
        try 
        {
            obj.consumable = TalrarexUtils.ObjectToBool(itemDict["consumable"]);
        }
        catch(System.Exception e)
        {
            TalrarexUtils.Log("Not Found: " + e);
        }

        return obj;
    }

    /// <summary>
    /// Ignores its argument and always returns the integer value of DEFENSE_STRUCTURE.
    /// </summary>
    static int TypeForString(string typestr)
    {
        // disabled for now
        return (int)InventoryObject.ItemType.DEFENSE_STRUCTURE;
    }

	/// <summary>
	/// Builds a fixed catalogue of 11 items, Battery_L1 through Power_2, with ids 0 to 10 in the
	/// order they are added. Each object follows the same steps: create it, set its fields, give it
	/// the next id, then add it to both dictionaries.
	/// </summary>
	static void SetupInventory ()                                                                                                                                   
	{
        TalrarexUtils.Log("Default inventory database.");
		_invDictionary = new Dictionary<string, InventoryObject>();
		_invDictionaryId = new Dictionary<int, InventoryObject>();

        int nextId = 0;		
		
		InventoryObject obj = ScriptableObject.CreateInstance<InventoryObject>();
		
		obj.objectType = (int)InventoryObject.ItemType.DEFENSE_STRUCTURE;
		obj.resourceName = "Battery_L1";
		obj.objectName = "Battery";
		obj.reqLvl = 0;
		obj.cost = 10;
        // Because of this flag GetAllBaseObjects skips Battery_L1, even though its reqLvl is 0.
        obj.buildable = false;
        obj.upgradeable = false;
        obj.objectId = nextId++;
		_invDictionary.Add (obj.resourceName, obj);
		_invDictionaryId.Add(obj.objectId, obj);
		
		obj = ScriptableObject.CreateInstance<InventoryObject>();
		obj.objectType = (int)InventoryObject.ItemType.DEFENSE_STRUCTURE;
        obj.resourceName = "Battery_L2";
		obj.objectName = "Battery";
		obj.reqLvl = 1;
		obj.cost = 10;
        obj.upgradeable = false;
        obj.objectId = nextId++;
		_invDictionary.Add (obj.resourceName, obj);
		_invDictionaryId.Add(obj.objectId, obj);
		
		obj = ScriptableObject.CreateInstance<InventoryObject>();
		obj.objectType = (int)InventoryObject.ItemType.DEFENSE_STRUCTURE;
        obj.resourceName = "Battery_L3";
		obj.objectName = "Battery";
		obj.reqLvl = 2;
		obj.cost = 10;
        obj.upgradeable = false;
        obj.objectId = nextId++;
		_invDictionary.Add (obj.resourceName, obj);
		_invDictionaryId.Add(obj.objectId, obj);

		obj = ScriptableObject.CreateInstance<InventoryObject>();
		obj.objectType = (int)InventoryObject.ItemType.DEFENSE_STRUCTURE;
		obj.resourceName = "Gun_1";
		obj.objectName = "Gun";
		obj.reqLvl = 0;
		obj.cost = 150;
        obj.objectId = nextId++;
		_invDictionary.Add (obj.resourceName, obj);
		_invDictionaryId.Add(obj.objectId, obj);
		
		obj = ScriptableObject.CreateInstance<InventoryObject>();
		obj.objectType = (int)InventoryObject.ItemType.DEFENSE_STRUCTURE;
		obj.resourceName = "Gun_2";
		obj.objectName = "Gun";
		obj.reqLvl = 1;
		obj.cost = 250;
        obj.objectId = nextId++;
		_invDictionary.Add (obj.resourceName, obj);
		_invDictionaryId.Add(obj.objectId, obj);

		obj = ScriptableObject.CreateInstance<InventoryObject>();
		obj.objectType = (int)InventoryObject.ItemType.DEFENSE_STRUCTURE;
		obj.resourceName = "Laser_1";
		obj.objectName = "Laser";
		obj.reqLvl = 0;
		obj.cost = 200;
        obj.objectId = nextId++;
		_invDictionary.Add (obj.resourceName, obj);
		_invDictionaryId.Add(obj.objectId, obj);
		
		obj = ScriptableObject.CreateInstance<InventoryObject>();
		obj.objectType = (int)InventoryObject.ItemType.DEFENSE_STRUCTURE;
		obj.resourceName = "Laser_2";
		obj.objectName = "Laser";
		obj.reqLvl = 1;
		obj.cost = 400;
        obj.objectId = nextId++;
		_invDictionary.Add (obj.resourceName, obj);
		_invDictionaryId.Add(obj.objectId, obj);

		// The Refinery and Supply items that follow are the only ones of type POWER_STRUCTURE. All
		// the other default items are DEFENSE_STRUCTURE.
		obj = ScriptableObject.CreateInstance<InventoryObject>();
		obj.objectType = (int)InventoryObject.ItemType.POWER_STRUCTURE;
		obj.resourceName = "Refinery_1";
		obj.objectName = "Refinery";
		obj.reqLvl = 0;
		obj.cost = 400;
        obj.objectId = nextId++;
		_invDictionary.Add (obj.resourceName, obj);
		_invDictionaryId.Add(obj.objectId, obj);
		
		obj = ScriptableObject.CreateInstance<InventoryObject>();
		obj.objectType = (int)InventoryObject.ItemType.POWER_STRUCTURE;
		obj.resourceName = "Refinery_2";
		obj.objectName = "Refinery";
		obj.reqLvl = 1;
		obj.cost = 800;
        obj.objectId = nextId++;
		_invDictionary.Add (obj.resourceName, obj);
		_invDictionaryId.Add(obj.objectId, obj);

		obj = ScriptableObject.CreateInstance<InventoryObject>();
		obj.objectType = (int)InventoryObject.ItemType.POWER_STRUCTURE;
		obj.resourceName = "Power_1";
		obj.objectName = "Supply";
		obj.reqLvl = 0;
		obj.cost = 150;
        obj.objectId = nextId++;
        // buildable already defaults to true, so this line restates the default.
        obj.buildable = true;
		_invDictionary.Add (obj.resourceName, obj);
		_invDictionaryId.Add(obj.objectId, obj);
		
		obj = ScriptableObject.CreateInstance<InventoryObject>();
		obj.objectType = (int)InventoryObject.ItemType.POWER_STRUCTURE;
		obj.resourceName = "Power_2";
		obj.objectName = "Supply";
		obj.reqLvl = 1;
		obj.cost = 250;
        obj.objectId = nextId++;
		_invDictionary.Add (obj.resourceName, obj);
		_invDictionaryId.Add(obj.objectId, obj);

		
	}

    /// <summary>
    /// Scans every value for a matching resourceName instead of using the key directly. It returns
    /// the shared catalogue instance, not a copy, and gives null for a null name or when nothing
    /// matches.
    /// </summary>
    public static InventoryObject GetInventoryObjectByPrefabName(string name)
    {
        if(name == null)
        {
            return null;
        }

        foreach (KeyValuePair<string, InventoryObject> kvp in _invDictionary)
        {
            InventoryObject o = kvp.Value;
            if(name == o.resourceName)
            {
                return o;
            }
        }

        // fail
        return null;
    }

	/// <summary>
	/// Uses a keyed lookup. A missing name throws KeyNotFoundException, which is caught and logged,
	/// and the method then returns null.
	/// </summary>
	public static InventoryObject GetInventoryObjectByName (string name)
	{
        if(name == null)
        {
            return null;
        }
		TalrarexUtils.Log("Getting: " + name);
		InventoryObject retValue = null;
        try
        { 
		    retValue = _invDictionary[name];
        }
        catch(System.Exception e)
        {
            Debug.Log(e);
        }

        if(retValue == null)
        {
            return null;
        }

		// Returns a copy made with Instantiate, so the caller can change it without affecting the
		// catalogue entry. The id and prefab-name lookups hand back the shared instance instead.
		return GameObject.Instantiate(retValue) as InventoryObject;
	}

    public static InventoryObject GetInventoryObjectById(int id)
    {
        // Negative ids never exist, since ids are counted up from 0, so they return null without a
        // lookup.
        if(id < 0)
        {
            return null;
        }

        InventoryObject retValue = null;
        try
        { 
            // An unknown id is caught and logged and leaves retValue null. A found object is
            // returned as the shared instance, not a copy.
            retValue = _invDictionaryId[id];
        }
        catch(System.Exception e)
        {
            Debug.Log(e);
        }
        
        return retValue;
    }

    /// <summary>
    /// Only objects whose objectType equals the argument are collected. The list is then sorted by
    /// name, case-insensitively, unless the argument is -1, in which case it is sorted by
    /// objectType.
    /// </summary>
    public static ArrayList GetAllObjectsOfType(int objectType)
    {
        ArrayList retArray = new ArrayList();
        
        foreach (KeyValuePair<string, InventoryObject> kvp in _invDictionary)
        {
            InventoryObject obj = kvp.Value;
            if(objectType == obj.objectType)
            {
                retArray.Add(kvp.Value);
            }
        }

        if(objectType == -1)
        {
            retArray.Sort(new TypeSorterClass());
        }
        else
        {
            retArray.Sort(new InventorySorterClass());
        }

        return retArray;
    }

    /// <summary>
    /// Compares objectName exactly, so it gathers every level of one item; for example "Battery"
    /// returns Battery_L1, Battery_L2 and Battery_L3.
    /// </summary>
    public static ArrayList GetAllObjectsOfName(string name)
    {
        ArrayList retArray = new ArrayList();
        
        foreach (KeyValuePair<string, InventoryObject> kvp in _invDictionary)
        {
            InventoryObject obj = kvp.Value;
            if(name == obj.objectName)
            {
                retArray.Add(kvp.Value);
            }
        }

        return retArray;
    }

    /// <summary>
    /// Returns items that are both buildable and at reqLvl 0. With the default catalogue that gives
    /// Gun_1, Laser_1, Refinery_1 and Power_1.
    /// </summary>
    public static ArrayList GetAllBaseObjects()
    {
        ArrayList retArray = new ArrayList();
        
        foreach (KeyValuePair<string, InventoryObject> kvp in _invDictionary)
        {
            InventoryObject obj = kvp.Value;
            if(!obj.buildable)
            {
                continue;
            }
            
            if(obj.reqLvl == 0)
            {
                retArray.Add(obj);
            }
        }

        return retArray;
    }

    public static InventoryObject GetNextLevelObject(InventoryObject o)
    {
        // there are only 3 possible upgrade levels for now
        if(o.reqLvl >= 2)
        {
            // Levels 0, 1 and 2 are the highest supported, so an item already at reqLvl 2 has no
            // next level. The argument must not be null.
            return null;
        }

        ArrayList objArray = GetAllObjectsOfName(o.objectName);

        int nextObjLvl = o.reqLvl + 1;

        // Returns the first item with the same objectName whose reqLvl is one higher. For example,
        // Battery_L1 (reqLvl 0) leads to the "Battery" item at reqLvl 1, which is Battery_L2.
        for(int i = 0; i < objArray.Count; i++)
        {
            InventoryObject nextObj = (InventoryObject)objArray[i];
            if(nextObj.reqLvl == nextObjLvl)
            {
                return nextObj;
            }
        }

        // didn't find the next level of this object
        return null;
    }

    public static InventoryObject InventoryObjectForStructure(PlayerStructure s)
    {
        // The prefab name is taken as the text before the first "(", so "Gun_1(Clone)" becomes
        // "Gun_1". A GameObject name without "(" makes IndexOf return -1, and Substring then
        // throws.
        int parenIndex = s.gameObject.name.IndexOf("(");
        string name = s.gameObject.name.Substring(0, parenIndex);

        InventoryObject invObj = InventoryDatabase.GetInventoryObjectByPrefabName(name);

        return invObj;
    }

    public static InventoryObject NextInventoryObjectForStructure(PlayerStructure s)
    {
        int parenIndex = s.gameObject.name.IndexOf("(");
        string name = s.gameObject.name.Substring(0, parenIndex);

        InventoryObject invObj = InventoryDatabase.GetInventoryObjectByPrefabName(name);

        // If the prefab name is not in the catalogue, invObj is null, and GetNextLevelObject then
        // throws when it reads reqLvl.
        InventoryObject nextInvObj = InventoryDatabase.GetNextLevelObject(invObj);

        return nextInvObj;
    }

    /// <summary>
    /// Orders InventoryObjects by objectName, ignoring case. GetAllObjectsOfType uses it for every
    /// type except -1.
    /// </summary>
    public class InventorySorterClass : IComparer  
    {
        public int Compare(object x, object y) 
        {
            InventoryObject obj1 = (InventoryObject) x;
            InventoryObject obj2 = (InventoryObject) y;
            return (new CaseInsensitiveComparer()).Compare(obj1.objectName, obj2.objectName);
        }
    }

    /// <summary>
    /// Orders InventoryObjects by their integer objectType, lowest first.
    /// </summary>
    public class TypeSorterClass : IComparer  
    {
        public int Compare(object x, object y) 
        {
            InventoryObject obj1 = (InventoryObject) x;
            InventoryObject obj2 = (InventoryObject) y;
            return (new CaseInsensitiveComparer()).Compare(obj1.objectType, obj2.objectType);
        }
    }
}
