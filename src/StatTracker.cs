using UnityEngine;

/// <summary>
/// Kill counts for the tank and drone challenges.
/// </summary>
public static class StatTracker {
	public static int targetTankKills = 1;
	public static int targetDroneKills = 3;

	static int _tankKills;
	static int _droneKills;

	public static int tankKills {
		get { return _tankKills; }
	}
	public static int droneKills {
		get { return _droneKills; }
	}
	public static bool hitTankKillChallenge {
		get { return _tankKills >= targetTankKills; }
	}
	public static bool hitDroneKillChallenge {
		get { return _droneKills >= targetDroneKills; }
	}

	public static void ResetStats() {
		_tankKills = 0;
		_droneKills = 0;
	}

	/// <summary>
	/// A ground enemy counts as a tank, a flying one as a drone; anything else is not counted.
	/// </summary>
	public static void EnemyKilled(GameObject enemy) {
		if (enemy.GetComponent<GroundControllerTD>() != null) {
			_tankKills += 1;
		} else if (enemy.GetComponent<FlyingEnemyObjectController>() != null) {
			_droneKills += 1;
		}
	}
}
