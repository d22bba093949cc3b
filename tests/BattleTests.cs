using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class BattleTests {
	static List<GameObject> Spawned(string prefab) {
		var list = new List<GameObject>();
		foreach (Transform t in PoolManager.Pools["Enemies"].transform) {
			if (t.gameObject.activeSelf && t.name.StartsWith(prefab + "(")) list.Add(t.gameObject);
		}
		return list;
	}

	/// <summary>A pooled enemy put in place, standing still.</summary>
	static GameObject Hover(string prefab, Vector3 at) {
		Transform t = PoolManager.Pools["Enemies"].Spawn(prefab);
		t.position = at;
		return t.gameObject;
	}

	[Fact]
	public void WavesComeOnTimeAndTheRadarFollows() {
		Player p = Play.Start();
		p.Tap();
		p.Wait(20.5f);
		p.Tap();
		p.Wait(1f);
		Assert.Equal("INCOMING!", Play.Screen("RadarInfo"));
		p.Wait(2.5f);
		float length = EnemyManager.GetBattleTime();
		p.Wait(3f);
		List<GameObject> missiles = Spawned("EnemyMissile");
		Assert.Equal(2, missiles.Count);
		Assert.Equal(missiles[0].GetComponent<EnemyProjectileController>().targetPoint, missiles[1].GetComponent<EnemyProjectileController>().targetPoint);
		Assert.Equal(length - 3f, EnemyManager.GetBattleTime(), 1);
		p.Wait(6f);
		GameObject shooter = Spawned("Drone_Shoot")[0];
		Assert.Equal(GameObject.Find("ShooterPath_1").GetComponent<SWS.PathManager>(), shooter.GetComponent<SWS.splineMoveMessagesD>().pathContainer);
		p.Wait(6f);
		Assert.Single(Spawned("Drone_Suck"));
		p.Wait(6f);
		Assert.Equal("CLEAR THE LZ!", Play.Screen("RadarInfo"));
		Assert.Equal(2, Spawned("Drone_Shoot").Count);
	}

	[Fact]
	public void AGroundColumnIsSpacedByTheUnitsDepth() {
		Player p = Play.Start();
		EnemyManager.SetLevel(1);
		p.Tap();
		p.Wait(20.5f);
		p.Tap();
		Assert.True(Play.Until(() => Spawned("Tank").Count > 0, 10f));
		Vector3 tank = Spawned("Tank")[0].transform.position, tanker = Spawned("Tanker_Sucker")[0].transform.position;
		Assert.Equal(6f + 10f, tanker.z - tank.z, 0);
	}

	[Fact]
	public void MissilesWearDownABuildingUntilItExplodesAndABombHitsWhatIsNear() {
		Player p = Play.ToBattle();
		EnemyManager.StartAirEnemy(BaseManager.GetRandomPath(3), new AttackWave { attackType = AttackWave.AttackType.Bomber });
		float before = BaseManager.damageSustained;
		Assert.True(Play.Until(() => BaseManager.damageSustained > before, 12f));
		Assert.Equal(8, PlayerManager.curHP);
		Assert.Equal(6 * 30f, BaseManager.damageSustained - before);
		float bombed = BaseManager.damageSustained;

		PlayerStructure battery = GameObject.Find("Battery_F1").GetComponent<PlayerStructure>();
		battery.ApplyDamage(45f);
		EnemyManager.LaunchMissile(EnemyManager.MissileType.Normal, AttackWave.AttackSide.Front, new AttackPositions { targetPos = battery.transform.position });
		p.Wait(9.5f);
		Assert.True(battery.isAlive);
		Assert.True(Play.Until(() => !battery.isAlive, 2f));
		Assert.Equal(bombed + 70f, BaseManager.damageSustained);
		Assert.Contains(Explosions(), e => (e.position - battery.transform.position).magnitude < 1f);
	}

	static List<Transform> Explosions() {
		var list = new List<Transform>();
		foreach (Transform t in PoolManager.Pools["Explosions"].transform) {
			if (t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}

	[Fact]
	public void ShotsAtTheShieldTakeItsHPAndFlashRedUntilTheGameIsOver() {
		Player p = Play.ToBattle();
		Renderer fader = GameObject.Find("Fader").GetComponent<Renderer>();
		Assert.True(Play.Until(() => PlayerManager.curHP < 10, 40f));
		Assert.Equal(9, PlayerManager.curHP);
		Assert.True(fader.material.color.r == 1f && fader.material.color.g == 0f && fader.material.color.a > 0.9f);
		PlayerManager.SetLowHealth();
		Assert.True(Play.Until(() => PlayerManager.curHP == 0, 20f));
		p.Wait(1.5f);
		Assert.Equal(GameManager.GameMode.GameOver, GameManager.mode);
		Assert.Equal("GAME OVER", Play.Screen("ConsoleTitle"));
	}

	[Fact]
	public void TheGunTurnsToTheGazeAndItsBulletsKillADrone() {
		Player p = Play.ToBattle();
		GameObject drone = Hover("Fighter", new Vector3(20f, 40f, 80f));
		Transform turret = GameObject.Find("PlayerCockpit").transform;
		p.Look(drone.name);
		Assert.True(turret.forward.x < 0.05f);
		p.Wait(2f);
		Assert.True(Vector3.Angle(turret.forward, new Vector3(20f, 0f, 80f)) < 3f);
		p.Tap();
		p.Tap();
		Assert.Single(Spawned("Fighter"));
		p.Wait(1f);
		Assert.Equal(5f, drone.GetComponent<EnemyItem>().curHP);
		p.Tap();
		p.Wait(1f);
		Assert.Equal(1, StatTracker.droneKills);
		Assert.True(drone.GetComponent<FlyingEnemyObjectController>().dying);
		Assert.True(Play.Until(() => !drone.activeSelf, 5f));
	}

	[Fact]
	public void ALoudSoundSwitchesToMissilesThatLockOnAndHitEachTarget() {
		Player p = Play.ToBattle("speak_switch", 1);
		p.Shout();
		Assert.Equal(PlayerManager.WeaponType.Missile, PlayerManager.curWeapon);
		Assert.Equal("MISSILE", Play.Screen("Weapon"));
		GameObject[] drones = { Hover("Fighter", new Vector3(-30f, 40f, 90f)), Hover("Fighter", new Vector3(30f, 40f, 90f)), Hover("Fighter", new Vector3(15f, 31.5f, 10f)) };
		foreach (GameObject d in drones) {
			p.Look(d.name);
			p.Wait(0.2f);
		}
		Assert.Equal(2, ProjectorGUI.numTracked);
		Assert.Equal("LOCK ON", Play.Screen("LockOn"));
		p.Tap();
		Assert.Equal(2, PlayerManager.GetAmmoCount());
		p.Wait(5f);
		Assert.Equal(2, StatTracker.droneKills);
		Assert.False(drones[2].GetComponent<FlyingEnemyObjectController>().dying);
	}
}
