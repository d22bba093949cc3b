/*
 * A base building that adds nothing to PlayerStructure's behaviour.
 */
using UnityEngine;

public class GunStructure : PlayerStructure
{
}
