using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the materials of preloaded objects referenced, so they stay loaded until KillTexture.
/// </summary>
public static class AssetGPULoader {
	static List<Material> _loaded = new List<Material>();

	public static void PreLoadObject(GameObject obj) {
		Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++) {
			_loaded.Add(renderers[i].sharedMaterial);
		}
	}

	public static void KillTexture() {
		_loaded.Clear();
	}
}
