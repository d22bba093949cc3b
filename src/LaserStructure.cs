/*
 * A base building kind with no members of its own.
 */
using UnityEngine;

public class LaserStructure : PlayerStructure
{
}
