using UnityEngine;
using PathologicalGames;

/// <summary>
/// Small shared helpers.
/// </summary>
public static class TalrarexUtils
{
	/// <summary>
	/// Seconds as "m:ss", e.g. 90.5 gives "1:30".
	/// </summary>
	public static string NiceTime(float time)
	{
		int seconds = Mathf.FloorToInt(time);
		return (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}

	public static void DespawnAll(string poolName)
	{
		PoolManager.Pools[poolName].DespawnAll();
	}

	/// <summary>
	/// The name up to the first "(", as "Gun_1" of "Gun_1(Clone)001"; null when there is none.
	/// </summary>
	public static string PrefabRootName(string name)
	{
		int pos = name.IndexOf("(");
		if (pos < 0)
			return null;
		return name.Substring(0, pos);
	}

	public static void Log(string msg)
	{
		Debug.Log(msg);
	}

	public static long ObjectToLong(object o)
	{
		return System.Convert.ToInt64(o);
	}

	public static bool ObjectToBool(object o)
	{
		return System.Convert.ToBoolean(o);
	}
}
