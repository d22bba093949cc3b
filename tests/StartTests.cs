using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void TitleTapRideAndHelpLeadIntoTheBattle() {
		Player p = Play.Start();
		Assert.Equal("Welcome Commander.  Tap to activate defense tower.", Play.Screen("ConsoleBody"));
		p.Tap();
		Assert.Equal("GET STARS!", Play.Screen("ConsoleTitle"));
		p.Wait(20.5f);
		Assert.StartsWith("Move head to aim", Play.Screen("ModalBody"));
		p.Tap();
		p.Wait(3.5f);
		Assert.Equal(GameManager.GamePhase.Battle, GameManager.phase);
		Assert.Empty(Engine.errors);
	}
}
