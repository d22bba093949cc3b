using UnityEngine;

// When the projectile collides with anything, it is exploded.
public class EnemyProjectileCollider : MonoBehaviour {

	private Explodeable _pc;
	private void Awake () {
		_pc = gameObject.GetComponent<Explodeable> ();
	}
	// Explode the Enemy Missile after collision
	private void OnCollisionEnter(Collision collision){
		// Any collision, regardless of what was hit, explodes this object through whichever
		// Explodeable subclass is on it.
		_pc.Explode(Vector3.zero);
	}
}
