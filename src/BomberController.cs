/*
 * Flying enemy whose StartShot spawns one pooled BomberBomb at the position and rotation of its
 * BombHatch child. dropped records whether this life has released a bomb and is reset on every
 * spawn.
 */
using UnityEngine;
using PathologicalGames;

public class BomberController : FlyingEnemyObjectController
{
    private Transform _bombHatch;
    private bool _dropped;

    public void Awake()
    {
        _bombHatch = transform.Find("BombHatch");
    }

    public override void OnSpawned(SpawnPool pool)
    {
        _dropped = false;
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

    public void StartShot()
    {
        DropBomb();
    }

    public void DropBomb()
    {
        _dropped = true;
        Transform t = PoolManager.Pools["Enemies"].Spawn("BomberBomb");
        t.position = _bombHatch.position;
        t.rotation = _bombHatch.rotation;
    }

    public bool dropped
    {
        get { return _dropped;}
    }
}
