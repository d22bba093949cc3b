using UnityEngine;
using PathologicalGames;

public class FighterController : FlyingEnemyObjectController {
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
