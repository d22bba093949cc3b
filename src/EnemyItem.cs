using UnityEngine;

/// <summary>
/// Hit points and the damage an enemy deals to a structure it hits.
/// </summary>
public class EnemyItem : MonoBehaviour {
	public float HP = 10;
	public float curHP = 10;
	public float DMG = 10;
}
