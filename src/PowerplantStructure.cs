using UnityEngine;

/// <summary>
/// Adds extraMissiles to the missiles reloaded for each battle.
/// </summary>
public class PowerplantStructure : PlayerStructure
{
	public int extraMissiles = 2;
}
