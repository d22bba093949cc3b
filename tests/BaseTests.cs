/*
 * Plays the base side of the game end to end: the supply ship's payout after a battle, the build
 * dialog on empty lots, upgrades and repairs priced against the player's money, and game over once
 * every building is gone. Dialogs are opened by looking at an object and tapping, and are answered
 * by leaning. The tests read and set shared static state directly, mostly PlayerManager.money
 * through SetMoney and GameManager.phase or mode. This lets each case start from a known amount
 * and check the charge as a plain difference.
 */
using PathologicalGames;
using UnityEngine;
using Xunit;

public class BaseTests {
	/// <summary>GameManager.testBuild: straight into the build phase, with 5000 money and a damaged battery.</summary>
	static Player ToBuild() {
		Player p = Play.Start();
		// The flag is set between Play.Start and Play.Enter so it is already in place when the
		// game is entered; the assert confirms that entering landed in the build phase.
		Object.FindObjectOfType<GameManager>().testBuild = true;
		Play.Enter(p);
		Assert.Equal(GameManager.GamePhase.Build, GameManager.phase);
		return p;
	}

	/// <summary>
	/// Leaning to one side and tapping picks that side's dialog choice, and the lean is then
	/// dropped. In these tests left accepts and right closes.
	/// </summary>
	static void Confirm(Player p, string side) {
		p.Lean(side);
		p.Tap();
		p.Lean("none");
	}

	[Fact]
	public void AfterTheBattleTheSupplyShipPaysAndTheBuildPhaseLeadsToTheNextBattle() {
		Player p = Play.ToBattle();
		// All enemies are killed after 21.5 s of battle. Half a second later the radar reads
		// LANDING, the phase is TankerLanding and the level counter has moved to 1.
		p.Wait(21.5f);
		EnemyManager.KillAll();
		p.Wait(0.5f);
		Assert.Equal("LANDING", Play.Screen("RadarMode"));
		Assert.Equal(GameManager.GamePhase.TankerLanding, GameManager.phase);
		Assert.Equal(1, EnemyManager.level);
		// Money is polled for up to 6 s because the 600 only arrives during the landing. It equals
		// the ship's own payout field.
		Assert.True(Play.Until(() => PlayerManager.money > 0, 6f));
		Assert.Equal(600, PlayerManager.money);
		Assert.Equal(600, GameObject.Find("SupplyShip").GetComponent<SupplyShipController>().payout);
		p.Wait(3.5f);
		Assert.Equal("INCOME:\n$600", Play.Screen("RadarInfo"));
		p.Wait(2f);
		Assert.Equal("build", Play.Screen("ModalTitle"));
		// By the time the build dialog shows, the front battery has no charge left and the supply
		// ship object no longer exists.
		Assert.Equal(0f, GameObject.Find("Battery_F1").GetComponent<BatteryStructure>().charge);
		Assert.Null(GameObject.Find("SupplyShip"));
		p.Tap();
		p.Wait(3f);
		Assert.Equal(GameManager.GamePhase.Build, GameManager.phase);
		// Three seconds after the tap the countdown shows 0:29. The 30 s wait further down runs it
		// out into PreBattle, and 3 s more start the battle.
		Assert.Equal("0:29", Play.Screen("Countdown"));
		p.Look("Lot_6");
		p.Tap();
		p.Wait(0.5f);
		// The first tap on Lot_6 opens the dialog, and half a second later a second tap moves it
		// on to Supply. Leaning left buys it, taking money from 600 to 450, a cost of 150.
		p.Tap();
		Assert.Equal("Supply", Play.Screen("BuildStructure"));
		Confirm(p, "left");
		Assert.Equal(450, PlayerManager.money);
		p.Wait(30f);
		Assert.Equal(GameManager.GamePhase.PreBattle, GameManager.phase);
		p.Wait(3f);
		Assert.Equal(GameManager.GamePhase.Battle, GameManager.phase);
		Assert.Equal(4 + 2, PlayerManager.GetAmmoCount());
	}

	[Fact]
	public void LookingAtALotAndTappingOpensTheBuildDialogWhoseLeansBuildOrClose() {
		Player p = ToBuild();
		GameObject lot = GameObject.Find("Lot_2");
		// Looking at the lot switches on its Highlight child. The first tap opens the dialog on
		// Gun at $150, shown in green while the 5000 test money covers it.
		p.Look("Lot_2");
		Assert.True(lot.transform.Find("Highlight").gameObject.activeSelf);
		p.Tap();
		Assert.Equal("Gun", Play.Screen("BuildStructure"));
		Assert.Equal("$150", Play.Screen("BuildCost"));
		Assert.Equal(Color.green, GameObject.Find("BuildCost").GetComponent<UnityEngine.UI.Text>().color);
		p.Wait(0.5f);
		// Leaning right closes the dialog without building, so the lot stays empty.
		Confirm(p, "right");
		Assert.Null(Play.Screen("BuildStructure"));
		Assert.Null(lot.GetComponent<EmptyStructure>().occupyingStructure);

		// With 100 money the $150 cost turns red, and leaning left then builds nothing.
		PlayerManager.SetMoney(100);
		p.Tap();
		p.Wait(0.5f);
		Assert.Equal(Color.red, GameObject.Find("BuildCost").GetComponent<UnityEngine.UI.Text>().color);
		Confirm(p, "left");
		Assert.Null(lot.GetComponent<EmptyStructure>().occupyingStructure);
		PlayerManager.SetMoney(5000);
		// The second tap moves the dialog past Gun. After 2 s, leaning left builds that structure
		// at the lot's position and charges its catalogue cost from the 5000.
		p.Tap();
		p.Tap();
		Assert.NotEqual("Gun", Play.Screen("BuildStructure"));
		p.Wait(2f);
		Confirm(p, "left");
		PlayerStructure built = lot.GetComponent<EmptyStructure>().occupyingStructure;
		Assert.Equal(lot.transform.position, built.transform.position);
		Assert.Equal(5000 - InventoryDatabase.InventoryObjectForStructure(built).cost, PlayerManager.money);

		// Once the battle has started (within 40 s), tapping another lot opens no build dialog.
		p.Look("Lot_3");
		Assert.True(Play.Until(() => GameManager.phase == GameManager.GamePhase.Battle, 40f));
		p.Tap();
		Assert.Null(Play.Screen("BuildStructure"));

		// The building is damaged before the restart. Afterwards, three taps and a left lean on
		// Lot_2 keep the same instance in the lot, and tapping it offers an upgrade but no repair
		// for that damage.
		built.ApplyDamage(20f);
		GameManager.RestartGame();
		p.Wait(1f);
		Play.Enter(p);
		p.Look("Lot_2");
		for (int i = 0; i < 3; i++) p.Tap();
		p.Wait(2f);
		Confirm(p, "left");
		Assert.Same(built, lot.GetComponent<EmptyStructure>().occupyingStructure);
		p.Wait(0.5f);
		p.Look(built.name);
		p.Tap();
		Assert.Null(Play.Screen("RepairBody"));
		Assert.StartsWith("Upgrade for", Play.Screen("UpgradeBody"));
	}

	[Fact]
	public void ABuiltStructureUpgradesToItsNextLevelForItsCost() {
		Player p = ToBuild();
		p.Look("Lot_5");
		p.Tap();
		p.Wait(0.5f);
		Confirm(p, "left");
		p.Wait(0.5f);
		// The built gun is looked up by its pooled clone name.
		p.Look("Gun_1(Clone)001");
		// 200 is below the 250 upgrade cost, so the tap brings up a SORRY modal. After 2.5 s
		// another tap comes before the money is raised to 1000.
		PlayerManager.SetMoney(200);
		p.Tap();
		Assert.Equal("SORRY", Play.Screen("ModalTitle"));
		Assert.Equal("Need more money.  Upgrade cost: 250", Play.Screen("ModalBody"));
		p.Wait(2.5f);
		p.Tap();
		PlayerManager.SetMoney(1000);
		p.Tap();
		Assert.Equal("Upgrade for $250?", Play.Screen("UpgradeBody"));
		p.Wait(0.5f);
		Confirm(p, "left");
		// 1000 - 250 = 750. Gun_1(Clone)001 is gone, and Gun_2(Clone)001 takes over the lot and
		// its position.
		Assert.Equal(750, PlayerManager.money);
		Assert.False(GameObject.Find("Gun_1(Clone)001"));
		GameObject upgraded = GameObject.Find("Gun_2(Clone)001");
		Assert.Equal(upgraded.GetComponent<PlayerStructure>(), GameObject.Find("Lot_5").GetComponent<EmptyStructure>().occupyingStructure);
		Assert.Equal(GameObject.Find("Lot_5").transform.position, upgraded.transform.position);
	}

	[Fact]
	public void ADamagedBuildingIsRepairedForItsRepairCost() {
		Player p = ToBuild();
		PlayerStructure battery = GameObject.Find("Battery_L1").GetComponent<PlayerStructure>();
		// With 20 money the 50 repair is out of reach, so the first tap only reports the
		// shortfall.
		Assert.True(battery.Selectable());
		p.Look("Battery_L1");
		PlayerManager.SetMoney(20);
		p.Tap();
		Assert.Equal("Need more money.  Repair cost: 50", Play.Screen("ModalBody"));
		p.Wait(2.5f);
		p.Tap();
		PlayerManager.SetMoney(80);
		p.Tap();
		Assert.Equal("Repair for $ 50", Play.Screen("RepairBody"));
		p.Wait(0.5f);
		// 80 - 50 = 30. Once repaired, the battery is no longer selectable, and tapping it opens
		// no dialog and logs no error.
		Confirm(p, "left");
		Assert.Equal(30, PlayerManager.money);
		Assert.False(battery.Selectable());
		p.Tap();
		Assert.Empty(Engine.errors);
		Assert.Null(Play.Screen("UpgradeBody"));
		// A small hit of 5 on another battery still shows the same $ 50 repair price.
		GameObject.Find("Battery_R2").GetComponent<PlayerStructure>().ApplyDamage(5f);
		p.Look("Battery_R2");
		PlayerManager.SetMoney(80);
		p.Tap();
		Assert.Equal("Repair for $ 50", Play.Screen("RepairBody"));
	}

	[Fact]
	public void LosingEveryBuildingEndsTheGameAndATapReturnsToARestoredTitle() {
		Player p = Play.ToBattle();
		p.Wait(4f);
		EmptyStructure lot = GameObject.Find("Lot_1").GetComponent<EmptyStructure>();
		// A pooled Gun_1 is put into Lot_1 so that a lot-held structure is also destroyed when
		// every PlayerStructure takes 1000 damage.
		lot.occupyingStructure = PoolManager.Pools["Structures"].Spawn("Gun_1").GetComponent<PlayerStructure>();
		foreach (PlayerStructure ps in Object.FindObjectsOfType<PlayerStructure>()) ps.ApplyDamage(1000f);
		p.Wait(1.5f);
		Assert.Equal(GameManager.GameMode.GameOver, GameManager.mode);
		Assert.Equal("GAME OVER", Play.Screen("ConsoleTitle"));
		// Game over empties the Enemies pool. A tap returns to the title, where every structure is
		// alive again and the lot is selectable.
		Assert.Equal(0, PoolManager.Pools["Enemies"].Count);
		p.Tap();
		Assert.Equal(GameManager.GameMode.Title, GameManager.mode);
		Assert.Equal("Welcome Commander.  Tap to activate defense tower.", Play.Screen("ConsoleBody"));
		foreach (PlayerStructure ps in Object.FindObjectsOfType<PlayerStructure>()) Assert.True(ps.isAlive);
		Assert.True(lot.Selectable());
	}
}
