/*
 * Places an "Impact" effect from the "FX" pool at pos, and does nothing if the pool returns none.
 */
using UnityEngine;
using PathologicalGames;

public class FXManager : MonoBehaviour
{
    public static void ImpactSpark(Vector3 pos)
    {
        Transform wpnHit = PoolManager.Pools["FX"].Spawn("Impact");
        if (wpnHit == null) { return; }
        wpnHit.position = pos;
    }
}
