/*
 * Plays battles through the Play and Player helpers and checks wave timing, enemy spacing, damage
 * to buildings and to the shield, the player's weapons, the towers and base energy. Extra enemies
 * and structures are often spawned straight from the PathologicalGames pools, or started through
 * EnemyManager, so a single behaviour can be watched in isolation. The helpers read the pools'
 * child transforms and keep only active ones. Effects are measured as differences in shared static
 * values such as BaseManager.damageSustained and PlayerManager.curHP, taken before and after.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class BattleTests {
	/// <summary>
	/// Matching prefab plus "(" picks only that prefab's clones, not prefabs whose names merely
	/// begin with the same text. Inactive pool children are skipped.
	/// </summary>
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
		// Battle time is read 3 s before the first missiles arrive. By then it has dropped by 3 to
		// one decimal place, so it counts down with play time.
		float length = EnemyManager.GetBattleTime();
		p.Wait(3f);
		List<GameObject> missiles = Spawned("EnemyMissile");
		// The first wave is two missiles, both aimed at the same point.
		Assert.Equal(2, missiles.Count);
		Assert.Equal(missiles[0].GetComponent<EnemyProjectileController>().targetPoint, missiles[1].GetComponent<EnemyProjectileController>().targetPoint);
		Assert.Equal(length - 3f, EnemyManager.GetBattleTime(), 1);
		// At 6 s steps there follow a shooter drone on ShooterPath_1, a single sucking drone, and
		// then a second shooter together with the CLEAR THE LZ! prompt.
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
		Player p = Play.ToLevel(1);
		Assert.True(Play.Until(() => Spawned("Tank").Count > 0, 10f));
		Vector3 tank = Spawned("Tank")[0].transform.position, tanker = Spawned("Tanker_Sucker")[0].transform.position;
		// The tanker behind the first tank is 6 + 10 = 16 further along z, compared to zero
		// decimal places.
		Assert.Equal(6f + 10f, tanker.z - tank.z, 0);
	}

	[Fact]
	public void MissilesWearDownABuildingUntilItExplodesAndABombHitsWhatIsNear() {
		Player p = Play.ToBattle();
		// A bomber is started directly on BaseManager.GetRandomPath(3). Damage is read first so
		// the bomb's effect is the difference.
		EnemyManager.StartAirEnemy(BaseManager.GetRandomPath(3), new AttackWave { attackType = AttackWave.AttackType.Bomber });
		float before = BaseManager.damageSustained;
		Assert.True(Play.Until(() => BaseManager.damageSustained > before, 12f));
		// One bomb takes the shield to 8 HP and adds 6 * 30 = 180 to the damage the buildings
		// sustain.
		Assert.Equal(8, PlayerManager.curHP);
		Assert.Equal(6 * 30f, BaseManager.damageSustained - before);
		float bombed = BaseManager.damageSustained;

		PlayerStructure battery = GameObject.Find("Battery_F1").GetComponent<PlayerStructure>();
		// The battery takes 20 first, and then two normal missiles are aimed at it. It still
		// stands after 9.5 s, falls within 2 s more, and the total rises by 70 over the bomb's
		// figure.
		battery.ApplyDamage(20f);
		for (int i = 0; i < 2; i++) EnemyManager.LaunchMissile(EnemyManager.MissileType.Normal, AttackWave.AttackSide.Front, new AttackPositions { targetPos = battery.transform.position });
		p.Wait(9.5f);
		Assert.True(battery.isAlive);
		Assert.True(Play.Until(() => !battery.isAlive, 2f));
		Assert.Equal(bombed + 70f, BaseManager.damageSustained);
		// An active explosion from the Explosions pool lies within 1 unit of the fallen battery.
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
		Player p = Play.ToLevel(1);
		Renderer fader = GameObject.Find("Fader").GetComponent<Renderer>();
		Assert.True(Play.Until(() => Spawned("TankPlasmaBall").Count > 0, 20f));
		// Once a tank's plasma ball is out, HP drops from 10 to 9 and the Fader material shows
		// full red with alpha above 0.9.
		Assert.True(Play.Until(() => PlayerManager.curHP < 10, 40f));
		Assert.Equal(9, PlayerManager.curHP);
		Assert.True(fader.material.color.r == 1f && fader.material.color.g == 0f && fader.material.color.a > 0.9f);
		// Play goes on until HP reaches 0, and 1.5 s later the mode is GameOver with the console
		// titled GAME OVER.
		Assert.True(Play.Until(() => PlayerManager.curHP == 0, 60f));
		p.Wait(1.5f);
		Assert.Equal(GameManager.GameMode.GameOver, GameManager.mode);
		Assert.Equal("GAME OVER", Play.Screen("ConsoleTitle"));

		p = Play.Start();
		// lowHealth is set between Start and Enter, and a single bomber then brings HP to 0 within
		// 12 s.
		Object.FindObjectOfType<GameManager>().lowHealth = true;
		Play.Enter(p);
		EnemyManager.StartAirEnemy(BaseManager.GetRandomPath(3), new AttackWave { attackType = AttackWave.AttackType.Bomber });
		float before = BaseManager.damageSustained;
		Assert.True(Play.Until(() => PlayerManager.curHP == 0, 12f));
		Assert.True(BaseManager.damageSustained > before);
		p.Wait(1.5f);
		Assert.Equal(GameManager.GameMode.GameOver, GameManager.mode);

		p = Play.Start();
		// A tank hovered at z 40 with no wave takes the shield from 10 to 6 in 61 s.
		Hover("Tank", new Vector3(0f, 0f, 40f));
		p.Wait(61f);
		Assert.Equal(6, PlayerManager.curHP);
	}

	[Fact]
	public void TheGunTurnsToTheGazeAndItsBulletsKillADrone() {
		Player p = Play.ToBattle();
		GameObject drone = Hover("Fighter", new Vector3(20f, 40f, 80f));
		Transform turret = GameObject.Find("PlayerCockpit").transform;
		// Right after the look the turret has barely turned (forward.x under 0.05). Two seconds
		// later it points within 3 degrees of (20, 0, 80), the drone's direction with its height
		// dropped.
		p.Look(drone.name);
		Assert.True(turret.forward.x < 0.05f);
		p.Wait(2f);
		Assert.True(Vector3.Angle(turret.forward, new Vector3(20f, 0f, 80f)) < 3f);
		// Two taps leave the drone with 5 HP after 1 s. A third kills it, counting one drone kill
		// and setting dying, and the drone is deactivated within 5 s.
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

		EnemyManager.StartAirEnemy(GameObject.Find("ShooterPath_1").GetComponent<SWS.PathManager>(), new AttackWave { attackType = AttackWave.AttackType.ShooterDrone });
		GameObject flyer = Spawned("Drone_Shoot")[0];
		SWS.splineMoveMessagesD path = flyer.GetComponent<SWS.splineMoveMessagesD>();
		p.Wait(4f);
		FlyingEnemyObjectController flight = flyer.GetComponent<FlyingEnemyObjectController>();
		// The aim leads the moving drone by twice its waypoint velocity, firing every 0.5 s for at
		// most 12 tries until the drone is dying.
		for (int i = 0; i < 12 && !flight.dying; i++) {
			p.Look(flyer.transform.position + path.GetWaypointVelocity() * 2f);
			p.Wait(0.5f);
			p.Tap();
		}
		Assert.True(flight.dying);
	}

	[Fact]
	public void ALoudSoundSwitchesToMissilesThatLockOnAndHitEachTarget() {
		// Started with "speak_switch" and 1, where a shout switches the weapon to missiles; a
		// later shout switches it back to the beam.
		Player p = Play.ToBattle("speak_switch", 1);
		p.Shout();
		Assert.Equal(PlayerManager.WeaponType.Missile, PlayerManager.curWeapon);
		Assert.Equal("MISSILE", Play.Screen("Weapon"));
		GameObject[] drones = { Hover("Fighter", new Vector3(-30f, 40f, 90f)), Hover("Fighter", new Vector3(-150f, 50f, 260f)), Hover("Fighter", new Vector3(15f, 31.5f, 10f)) };
		// Back toggles locking. After one press, looking at a drone tracks none. After a second
		// press, looking at all three tracks 2 and shows LOCK ON.
		p.Back();
		p.Look(drones[0].name);
		p.Wait(0.2f);
		Assert.Equal(0, ProjectorGUI.numTracked);
		p.Back();
		foreach (GameObject d in drones) {
			p.Look(d.name);
			p.Wait(0.2f);
		}
		Assert.Equal(2, ProjectorGUI.numTracked);
		Assert.Equal("LOCK ON", Play.Screen("LockOn"));
		p.Tap();
		// The tap fires and leaves an ammo count of 2. Eleven seconds later 2 drones are killed,
		// while drones[2], hovering at (15, 31.5, 10), is not dying.
		Assert.Equal(2, PlayerManager.GetAmmoCount());
		p.Wait(11f);
		Assert.Equal(2, StatTracker.droneKills);
		Assert.False(drones[2].GetComponent<FlyingEnemyObjectController>().dying);
		// The Mic object loses and regains application focus before the next shout, which must
		// still switch the weapon.
		GameObject.Find("Mic").SendMessage("OnApplicationFocus", false);
		GameObject.Find("Mic").SendMessage("OnApplicationFocus", true);
		p.Shout();
		Assert.Equal(PlayerManager.WeaponType.Beam, PlayerManager.curWeapon);
	}

	static Transform Build(string prefab, string lot) {
		Transform t = PoolManager.Pools["Structures"].Spawn(prefab);
		t.position = GameObject.Find(lot).transform.position;
		return t;
	}

	[Fact]
	public void TowersShootTheirKindOfEnemyInBurstsAndCoolDownBlack() {
		Player p = Play.ToLevel(1);
		// A gun and a laser tower are spawned straight onto Lot_4 and Lot_3, and a bomber is
		// hovered nearby.
		Transform gun = Build("Gun_1", "Lot_4"), laser = Build("Laser_1", "Lot_3");
		EnemyItem bomber = Hover("Bomber", new Vector3(10f, 45f, 115f)).GetComponent<EnemyItem>();
		Assert.True(Play.Until(() => Spawned("Tank").Count > 0, 5f));
		EnemyItem tank = Spawned("Tank")[0].GetComponent<EnemyItem>();
		GunTowerController gunner = gun.GetComponent<GunTowerController>();
		Assert.True(Play.Until(() => gunner.currentTarget == tank.gameObject, 20f));
		float hp = tank.curHP;
		// After 3.2 s on the tank, at least two of the gun's damage amounts have landed, and the
		// gun cannot shoot and is coloured black. For 1.7 s more the tank's HP holds, and 1.3 s
		// later the gun fires again.
		p.Wait(3.2f);
		float held = tank.curHP;
		Assert.True(held <= hp - 2 * gunner.damage);
		Assert.False(gunner.canShoot);
		Assert.Equal(Color.black, gun.GetComponent<MeshRenderer>().materials[0].color);
		p.Wait(1.7f);
		Assert.Equal(held, tank.curHP);
		p.Wait(1.3f);
		Assert.True(gunner.canShoot);
		Assert.True(tank.curHP < held);
		// The hovering bomber is still at full HP after the gun's bursts.
		Assert.Equal(bomber.HP, bomber.curHP);
		LaserTowerController lasers = laser.GetComponent<LaserTowerController>();
		Assert.True(Play.Until(() => lasers.currentTarget != null && lasers.currentTarget.name.StartsWith("Drone_Shoot("), 30f));
		EnemyItem drone = lasers.currentTarget.GetComponent<EnemyItem>();
		Assert.True(Play.Until(() => drone.curHP < drone.HP, 3f));
		Assert.True(Play.Until(() => !lasers.canShoot, 3f));
		// While the laser cannot shoot, a second shooter drone is hovered 20 above it. For 1.9 s
		// the first drone takes no damage and stays the laser's target.
		Hover("Drone_Shoot", laser.position + new Vector3(0f, 20f, 0f));
		held = drone.curHP;
		Assert.False(Play.Until(() => drone.curHP < held, 1.9f));
		Assert.Same(drone.gameObject, lasers.currentTarget);
	}

	[Fact]
	public void BatteriesChargeTheBaseAndEnergyTanksDrainIt() {
		Player p = Play.ToBattle();
		p.Wait(3f);
		// Three seconds into the battle, energy reads 600 of 600 and the label matches.
		Assert.Equal(600f, BaseManager.NRG);
		Assert.Equal("ENERGY\n600 / 600", Play.Screen("EnergyText"));
		EnemyManager.StartGroundEnemy(GameObject.Find("SpawnPoint_2").transform, AttackWave.AttackType.EnergyTank, Vector3.zero);
		Transform tanker = Spawned("Tanker_Sucker")[0].transform;
		// An energy tank from SpawnPoint_2 starts draining within 25 s, by which point it is 50 to
		// 75 along z. The label shows the energy rounded to an integer.
		Assert.True(Play.Until(() => BaseManager.NRG < 600f, 25f));
		Assert.InRange(tanker.position.z, 50f, 75f);
		Assert.Equal("ENERGY\n" + Mathf.RoundToInt(BaseManager.NRG) + " / 600", Play.Screen("EnergyText"));

		// Consuming 30 leaves every battery at the same charge of 95.
		BaseManager.ConsumeEnergy(30f);
		foreach (BatteryStructure b in Object.FindObjectsOfType<BatteryStructure>()) Assert.Equal(95f, b.charge);
	}
}
