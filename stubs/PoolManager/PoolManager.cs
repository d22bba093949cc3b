// Stands in for PoolManager's PoolManager class: the scene's spawn pools by pool name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {
	public static class PoolManager {
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

		static PoolManager() {
			Engine.SceneReset += Pools.Clear;
		}
	}
}
