/*
 * Warms up pooled prefabs at start: sound is muted for two seconds, and each direct child of every
 * SpawnPool under this object is spawned once by its root prefab name, preloaded to the GPU, then
 * despawned.
 */
using UnityEngine;

public class GPULoadObjects : MonoBehaviour {

	void Start() {

		SoundManager.SetVolume(0);

		Invoke("RestoreVolume", 2f);

		PathologicalGames.SpawnPool[] spPools = gameObject.GetComponentsInChildren<PathologicalGames.SpawnPool>();

		for (int sp = 0; sp < spPools.Length; sp++) {

			Transform[] trans = spPools[sp].GetComponentsInChildren<Transform>(true);

			for (int tr = 0; tr < trans.Length; tr++) {

				// GetComponentsInChildren also returns the pool itself and deeper descendants;
				// only direct children of the pool pass.
				if (trans[tr].parent.gameObject != spPools[sp].gameObject) continue;

				string path = TalrarexUtils.PrefabRootName(trans[tr].gameObject.name);
				// Names with no prefab root name are skipped rather than spawned.
				if(path==null) continue;
				
				Transform t = spPools[sp].Spawn(path);
				AssetGPULoader.PreLoadObject(t.gameObject);
				spPools[sp].Despawn(t);
			}

		}

		// Runs once, after every pool has been walked.
		AssetGPULoader.KillTexture();

	}

	public void RestoreVolume()
	{
		SoundManager.SetVolume(1);
	}
}
