/*
 * On hitting an Enemy-tagged object, passes its EnemyItem to ApplyDamage and explodes the
 * structure when that returns true.
 */
using UnityEngine;

public class StructureCollider : MonoBehaviour {
    public PlayerStructure ps;

    private void OnCollisionEnter(Collision col) {
        if (!col.gameObject.CompareTag("Enemy")) { return; }

        if (ps.ApplyDamage(col.gameObject.GetComponent<EnemyItem>())) {
            ps.Explode();
        }
    }
}
