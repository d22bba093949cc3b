/*
 * Returns a particle effect to its pool, or hides or destroys it, once all its particles have
 * died. OnSpawned stores the owning pool, and each enable starts a loop that checks the
 * ParticleSystem every half second.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class AutoDespawn : MonoBehaviour
{
    private SpawnPool _pool;
    public bool OnlyDeactivate;
    public bool OnlyDespawn = true;

    // Use this for initialization
    public void OnSpawned(SpawnPool pool)
    {
        _pool = pool;
    }

    private void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    private IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (!GetComponent<ParticleSystem>().IsAlive(true))
            {
                // OnlyDespawn outranks OnlyDeactivate, and with both false the object is
                // destroyed.
                if (OnlyDespawn)
                    _pool.Despawn(transform);
                else if (OnlyDeactivate)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    Destroy(this.gameObject);
                }
                break;  //Exit loop
            }
        }
    }
}
