// Stands in for PoolManager's SpawnPool: keeps instances of its prefabs as children, to spawn and despawn.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {
	public class SpawnPool : MonoBehaviour {
		public string poolName;
		public List<Transform> prefabs = new List<Transform>();

		// One prefab's despawned instances and how many copies of it were made.
		class PrefabPool {
			public Transform prefab;
			public List<Transform> despawned = new List<Transform>();
			public int made;
		}

		Dictionary<string, PrefabPool> _prefabPools = new Dictionary<string, PrefabPool>();
		Dictionary<Transform, PrefabPool> _owners = new Dictionary<Transform, PrefabPool>();
		List<Transform> _spawned = new List<Transform>();

		// How many instances are spawned now.
		public int Count {
			get { return _spawned.Count; }
		}

		void Awake() {
			PoolManager.Pools[poolName] = this;
			foreach (Transform prefab in prefabs) {
				PrefabPool prefabPool = new PrefabPool();
				prefabPool.prefab = prefab;
				_prefabPools[prefab.name] = prefabPool;
				Transform instance = MakeInstance(prefabPool);
				instance.gameObject.SetActive(false);
				prefabPool.despawned.Add(instance);
			}
		}

		// A copy of the prefab under the pool, named like "Gun_1(Clone)001".
		Transform MakeInstance(PrefabPool prefabPool) {
			GameObject instance = (GameObject)Instantiate(prefabPool.prefab.gameObject);
			prefabPool.made++;
			instance.name += prefabPool.made.ToString("000");
			instance.transform.parent = transform;
			_owners[instance.transform] = prefabPool;
			return instance.transform;
		}

		// Null when the pool has no prefab of that name.
		public Transform Spawn(string prefabName) {
			PrefabPool prefabPool;
			if (!_prefabPools.TryGetValue(prefabName, out prefabPool)) return null;
			Transform instance;
			if (prefabPool.despawned.Count > 0) {
				instance = prefabPool.despawned[prefabPool.despawned.Count - 1];
				prefabPool.despawned.RemoveAt(prefabPool.despawned.Count - 1);
			}
			else {
				instance = MakeInstance(prefabPool);
			}
			_spawned.Add(instance);
			instance.gameObject.SetActive(true);
			instance.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return instance;
		}

		// An instance that is not spawned is left as it is, so it is never handed out twice.
		public void Despawn(Transform instance) {
			if (!_spawned.Remove(instance)) return;
			instance.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			_owners[instance].despawned.Add(instance);
		}

		public void DespawnAll() {
			foreach (Transform instance in _spawned.ToArray()) {
				Despawn(instance);
			}
		}
	}
}
