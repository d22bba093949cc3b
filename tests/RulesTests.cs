/*
 * Calls the game's managers and data classes directly: building and shield damage, money checks,
 * ammunition and lock-ons, attack sequences, the supply ship payout, energy draw from batteries
 * and enemy kills. Most tests start the scene first, and a few of them reset PlayerManager before
 * they act.
 */
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>The rules the played jobs rest on, in the game's own classes.</summary>
public class RulesTests {
	[Fact]
	public void OnlyTheDestroyingBlowReportsTrueAndADeadBuildingTakesNoMore() {
		Play.Start();
		PlayerStructure ps = GameObject.Find("Battery_R1").GetComponent<PlayerStructure>();
		float before = BaseManager.damageSustained;
		// The second 60 destroys the building and is the only hit that returns true. The third hit
		// on the dead building is not added, so damageSustained rises by 120, not 180.
		Assert.False(ps.ApplyDamage(60f));
		Assert.True(ps.ApplyDamage(60f));
		Assert.False(ps.ApplyDamage(60f));
		Assert.False(ps.isAlive);
		Assert.Equal(before + 120f, BaseManager.damageSustained);
		ps.Repair();
		Assert.True(ps.isAlive);
		// After Repair the collider must be solid again, not a trigger.
		Assert.False(ps.GetComponent<Collider>().isTrigger);
	}

	[Fact]
	public void TheShieldsKillingHitIsReportedOnceAndTheGunFiresWhileItHolds() {
		Play.Start();
		PlayerManager.Reset();
		// 9 damage leaves the shield at 1. The next 5 is more than is left, yet it reports the
		// kill once and the shield stops at 0 rather than going below.
		Assert.False(PlayerManager.ApplyDamage(9));
		Assert.True(PlayerManager.CanFire());
		Assert.True(PlayerManager.ApplyDamage(5));
		Assert.Equal(0, PlayerManager.curHP);
		Assert.False(PlayerManager.ApplyDamage(1));
		Assert.False(PlayerManager.CanFire());
		Assert.Equal("SHIELD: 0", Play.Screen("ShieldText"));
	}

	[Fact]
	public void MoneyMustCoverTheCostOfABuildingOrARepair() {
		Play.Start();
		PlayerManager.SetMoney(149);
		InventoryObject gun = InventoryDatabase.GetInventoryObjectByPrefabName("Gun_1");
		// 149 cannot buy Gun_1 but 150 can.
		Assert.False(PlayerManager.CanAffordPurchase(gun));
		PlayerManager.AddMoney(1);
		Assert.True(PlayerManager.CanAffordPurchase(gun));
		// 150 minus 110 leaves 40, which covers a cost of 40 but not the repair of Battery_F2.
		PlayerManager.SpendMoney(110);
		Assert.False(PlayerManager.CanAffordRepair(GameObject.Find("Battery_F2").GetComponent<PlayerStructure>()));
		Assert.True(PlayerManager.CanAfford(40));
	}

	[Fact]
	public void MissilesRunOutAndLockOnsAreLimitedToThoseLeftPlusPowerPlantExtras() {
		Play.Start();
		// The power plant placed on Lot_3 adds to the lock-on limit that Reset computes.
		GameObject.Find("Lot_3").GetComponent<EmptyStructure>().occupyingStructure = PoolManager.Pools["Structures"].Spawn("Power_2").GetComponent<PlayerStructure>();
		PlayerManager.Reset();
		Assert.Equal(4, PlayerManager.maxLockons);
		PlayerManager.Reload();
		Assert.Equal(8, PlayerManager.GetAmmoCount());
		// After all eight missiles are fired, no shots and no lock-ons remain.
		for (int i = 0; i < 8; i++) PlayerManager.ShotFired();
		Assert.False(PlayerManager.CanShoot());
		Assert.Equal(0, PlayerManager.maxLockons);
	}

	[Fact]
	public void ASequenceHandsOutItsWavesInOrderAndLastsItsDelayPlusEveryWave() {
		AttackWave first = new AttackWave { attackLength = 6f }, second = new AttackWave { attackLength = 8f };
		AttackSequence s = new AttackSequence { startDelay = 3f, waves = new[] { first, second } };
		// The 3 s start delay plus waves of 6 s and 8 s gives 17.
		Assert.Equal(17f, s.GetSequenceLength());
		Assert.Same(first, s.GetNextWave());
		Assert.False(s.IsAttackOver());
		Assert.Same(second, s.GetNextWave());
		// The attack reads as over once the last wave has been handed out, and Reset starts again
		// from the first wave.
		Assert.True(s.IsAttackOver());
		s.Reset();
		Assert.Same(first, s.GetNextWave());
	}

	[Fact]
	public void TheSupplyShipPaysTheEnergyTimesTheRefineryBonus() {
		Player p = Play.ToBattle();
		p.Wait(3f);
		foreach (string lot in new[] { "Lot_1", "Lot_2" }) {
			// Two refineries, each placed on its own lot, double the payout.
			GameObject.Find(lot).GetComponent<EmptyStructure>().occupyingStructure = PoolManager.Pools["Structures"].Spawn("Refinery_1").GetComponent<PlayerStructure>();
		}
		int money = PlayerManager.money;
		GameManager.SetPhase(GameManager.GamePhase.TankerLanding);
		p.Wait(5.5f);
		Assert.Equal(GameManager.GamePhase.TankerTakeoff, GameManager.phase);
		// The payout is the energy times 2, cast to an int.
		Assert.Equal((int)(BaseManager.NRG * 2f), PlayerManager.money - money);
	}

	[Fact]
	public void EnergyCostsAreSplitAndAShortBatteryLeavesItsShareToAnother() {
		Play.Start();
		BatteryStructure[] batteries = Object.FindObjectsOfType<BatteryStructure>();
		batteries[0].charge = 2f;
		// The expected values fit six batteries at 100. The 30 splits to 5 each; the first has
		// only 2, so the 3 it lacks falls on batteries[1], which drops 8 to 92 while the others
		// drop 5 to 95.
		BaseManager.ConsumeEnergy(30f);
		Assert.Equal(0f, batteries[0].charge);
		Assert.Equal(92f, batteries[1].charge);
		Assert.Equal(95f, batteries[5].charge);
	}

	[Fact]
	public void AnEnemyDiesOnceIsCountedByKindAndGetsItsHPBackWhenSpawnedAgain() {
		Play.ToBattle();
		SpawnPool pool = PoolManager.Pools["Enemies"];
		Transform tank = pool.Spawn("Tank"), drone = pool.Spawn("Drone_Shoot");
		tank.GetComponent<EnemyObject>().ApplyDamage(25f, Vector3.zero);
		// The tank respawns with 20 HP, so the first 25 already kills it. The second hit lands on
		// a dead tank and is not counted again.
		tank.GetComponent<EnemyObject>().ApplyDamage(25f, Vector3.zero);
		// 3 damage does not kill the drone, so droneKills stays at 0.
		drone.GetComponent<EnemyObject>().ApplyDamage(3f, Vector3.zero);
		Assert.Equal(1, StatTracker.tankKills);
		Assert.Equal(0, StatTracker.droneKills);
		Assert.True(StatTracker.hitTankKillChallenge);
		Assert.False(tank.gameObject.activeSelf);
		// The pool hands back the same tank instance with its HP restored.
		Assert.Same(tank, pool.Spawn("Tank"));
		Assert.Equal(20f, tank.GetComponent<EnemyItem>().curHP);
	}
}
