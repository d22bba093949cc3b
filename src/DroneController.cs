/*
 * Flying drone that adds only RemoveObj, which despawns it through the base Remove with the
 * current time.
 */
using UnityEngine;
using PathologicalGames;

public class DroneController : FlyingEnemyObjectController {
    public override void OnSpawned(SpawnPool pool)
    {
        base.OnSpawned(pool);
    }

    public override void OnDespawned()
    {
        base.OnDespawned();
    }
	
    public void RemoveObj()
    {
        Remove(Time.time);
    }
}
