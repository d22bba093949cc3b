/*
 * Empty component with no fields or methods; it only marks its object.
 */
using UnityEngine;

public class EnemyEndPoint : MonoBehaviour 
{
}
