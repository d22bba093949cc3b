using UnityEngine;

/// <summary>
/// Adds multiplier to the supply ship's refinery bonus.
/// </summary>
public class RefineryStructure : PlayerStructure
{
	public float multiplier = 0.5f;
}
