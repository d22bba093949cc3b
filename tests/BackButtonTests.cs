/*
 * Presses Escape under a BackButtonHandler in three set-ups and checks the outcome: a named scene
 * loads, useLevelNumber with no name goes back to the scene before, and an empty name stays put
 * and asks the application to quit.
 */
using UnityEngine;
using Xunit;

public class BackButtonTests {
	static void PressBackIn(string scene, string sceneToLoad, bool previous) {
		Engine.Load(scene, () => {
			BackButtonHandler handler = new GameObject("Back").AddComponent<BackButtonHandler>();
			handler.sceneToLoad = sceneToLoad;
			handler.useLevelNumber = previous;
		});
		Input.SetKeyUp(KeyCode.Escape);
		Engine.Step();
	}

	[Fact]
	public void BackKeyLoadsTheNamedSceneThePreviousOneOrQuits() {
		Engine.Load("BackFirst", () => new GameObject("First"));
		PressBackIn("BackSecond", "BackFirst", false);
		Assert.Equal("BackFirst", Engine.sceneName);
		// BackSecond was loaded straight after BackFirst, so with useLevelNumber set and no scene
		// name the handler returns to BackFirst.
		PressBackIn("BackSecond", null, true);
		Assert.Equal("BackFirst", Engine.sceneName);
		PressBackIn("BackSecond", "", false);
		Assert.Equal("BackSecond", Engine.sceneName);
		Assert.True(Application.quitRequested);
	}
}
