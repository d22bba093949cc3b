/*
 * Holds the money a repair costs, checked by PlayerManager.CanAffordRepair.
 */
using UnityEngine;

public class StructureItem : MonoBehaviour
{
	public int repairCost = 50;
}
