/*
 * Plays the game flow through the Player driver on the full scene. The title tap and elevator ride
 * lead into the help dialog and then the battle. The tests also cover the boss level's end, the
 * back-button pause menu, and the start options read from PlayerPrefs or set on GameManager.
 */
using PathologicalGames;
using UnityEngine;
using Xunit;

public class GameTests {
	[Fact]
	public void TheTitleTapShowsTheChallengesAndStartsTheElevator() {
		Player p = Play.Start();
		Assert.Equal("Welcome Commander.  Tap to activate defense tower.", Play.Screen("ConsoleBody"));
		Transform cockpit = GameObject.Find("PlayerCockpit").transform;
		// Before the title tap the cockpit rests at height 2. The tap starts the elevator, so two
		// seconds later the cockpit is higher.
		Assert.Equal(2f, cockpit.position.y);
		p.Tap();
		Assert.Equal("GET STARS!", Play.Screen("ConsoleTitle"));
		Assert.Contains("KILL 3 DRONES", Play.Screen("ConsoleBody"));
		p.Wait(2f);
		Assert.True(cockpit.position.y > 2f);
		// A second tap clears the console title.
		p.Tap();
		Assert.Null(Play.Screen("ConsoleTitle"));
	}

	[Fact]
	public void TheRideEndsInTheHelpDialogWhoseTapStartsTheBattle() {
		Player p = Play.Start();
		p.Tap();
		p.Wait(16.5f);
		Assert.Equal(30f, GameObject.Find("PlayerCockpit").transform.position.y, 2);
		// After 16.5 s the ride ends with the cockpit at 30 and the eye 1.5 above it. The shaft
		// has been removed and the help modal is up.
		Assert.Equal(31.5f, CardboardCameraBody.eyePos.position.y, 2);
		Assert.Null(GameObject.Find("TowerShaft"));
		Assert.StartsWith("Move head to aim", Play.Screen("ModalBody"));
		p.Tap();
		// The first tap on the help dialog only enters Help mode. Gameplay starts on the tap after
		// it.
		Assert.Equal(GameManager.GameMode.Help, GameManager.mode);
		p.Wait(2f);
		p.Tap();
		Assert.Equal(GameManager.GameMode.Gameplay, GameManager.mode);
		Assert.Null(Play.Screen("ModalBody"));
		p.Wait(3f);
		// The battle phase begins 3 s into gameplay, with no money and a full shield of 10.
		Assert.Equal(GameManager.GamePhase.Battle, GameManager.phase);
		Assert.Equal(0, PlayerManager.money);
		Assert.Equal("SHIELD: 10", Play.Screen("ShieldText"));
		p.Wait(3f);
		// Three seconds later, energy has filled up to the 600 total.
		Assert.Equal(BaseManager.TotalNRG, BaseManager.NRG);
		Assert.Equal(600f, BaseManager.TotalNRG);
	}

	[Fact]
	public void TheBossLandsAndItsBlastEndsTheLevelWithTheChallenges() {
		// ToLevel counts levels from 0, so 2 here is the third level.
		Player p = Play.ToLevel(2);
		p.Wait(15f);
		GameObject boss = GameObject.Find("BossShip");
		Assert.Equal("BOSS", Play.Screen("RadarMode"));
		// Three fighters are destroyed so that the kill challenge counts as met at the level's
		// end.
		for (int i = 0; i < 3; i++) PoolManager.Pools["Enemies"].Spawn("Fighter").GetComponent<EnemyObject>().ApplyDamage(100f, Vector3.zero);
		p.Wait(10f);
		Assert.Equal(GameObject.Find("BossLanding").transform.position, boss.transform.position);
		p.Wait(5f);
		Renderer fader = GameObject.Find("Fader").GetComponent<Renderer>();
		p.Wait(2.5f);
		// The boss's blast shows as a blue fader past half opacity, and the level-complete console
		// follows 3 s later.
		Assert.True(fader.material.color.b > 0.5f && fader.material.color.a > 0.5f);
		p.Wait(3f);
		Assert.Equal("LEVEL COMPLETE!", Play.Screen("ConsoleTitle"));
		Assert.Contains("+ KILL 3 DRONES", Play.Screen("ConsoleBody"));
		Assert.EndsWith("STARS: *", Play.Screen("ConsoleBody"));
		Assert.False(boss.activeSelf);
		Assert.Equal(0, PoolManager.Pools["Enemies"].Count);
	}

	[Fact]
	public void TheBackButtonPausesUnderAMenuWhoseQuitButtonQuits() {
		Player p = Play.ToBattle();
		Transform head = CardboardCameraBody.eyePos;
		// Back pauses time and puts the menu's Quit 3 units from the head. The cockpit and shield
		// text are hidden while the menu shows.
		p.Back();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("QUIT", Play.Screen("QuitLabel"));
		Assert.Null(GameObject.Find("Cockpit"));
		Assert.Null(Play.Screen("ShieldText"));
		Assert.Equal(3f, Vector3.Distance(GameObject.Find("Quit").transform.position, head.position), 2);
		p.Back();
		Assert.Equal(1f, Time.timeScale);
		Assert.NotNull(GameObject.Find("Cockpit"));
		// After the second Back resumed play, a third Back reopens the menu. Looking at Quit alone
		// does not quit; the tap does.
		p.Back();
		p.Look("Quit");
		Assert.False(Application.quitRequested);
		p.Tap();
		Assert.True(Application.quitRequested);
		p.Back();
	}

	[Fact]
	public void SettingsAndTestOptionsChangeTheStart() {
		// Play.Start clears PlayerPrefs before each run, so the next plain start goes back to VR
		// on and the microphone off.
		Play.Start("vrmode", 0, "speak_switch", 1);
		Assert.False(Cardboard.SDK.VRModeEnabled);
		Assert.True(GameManager.micOn);
		Play.Start();
		Assert.True(Cardboard.SDK.VRModeEnabled);
		Assert.False(GameManager.micOn);

		Player p = Play.Start();
		Object.FindObjectOfType<GameManager>().lowHealth = true;
		// With lowHealth set, entering the game leaves the shield at 1.
		Play.Enter(p);
		Assert.Equal(1, PlayerManager.curHP);
		GameManager.RestartGame();
		p.Wait(1f);
		Assert.Equal(GameManager.GameMode.Title, GameManager.mode);
		Assert.Equal("Welcome Commander.  Tap to activate defense tower.", Play.Screen("ConsoleBody"));

		// With testBuild set, entering skips straight to the build phase with 5000 money, and
		// buildings can be selected.
		Object.FindObjectOfType<GameManager>().testBuild = true;
		Play.Enter(p);
		Assert.Equal(GameManager.GamePhase.Build, GameManager.phase);
		Assert.Equal(5000, PlayerManager.money);
		Assert.True(GameObject.Find("Battery_L1").GetComponent<PlayerStructure>().Selectable());
	}
}
