using UnityEngine;

/// <summary>
/// An enemy that takes hits on the EnemyItem beside it; the hit that takes its HP to 0 counts the
/// kill and explodes it.
/// </summary>
public class EnemyObject : MonoBehaviour {
	private EnemyItem _ei;

	private void Awake() {
		_ei = gameObject.GetComponent<EnemyItem>();
	}

	private void OnSpawned() {
		_ei.curHP = _ei.HP;
	}

	public void ApplyDamage(float damage, Vector3 force) {
		if(_ei.curHP <= 0) {
			return;
		}
		_ei.curHP -= damage;
		if(_ei.curHP <= 0) {
			StatTracker.EnemyKilled(gameObject);
			gameObject.GetComponent<Explodeable>().Explode(force, false, null);
		}
	}
}
