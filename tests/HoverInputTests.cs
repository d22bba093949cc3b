/*
 * Swaps the scene's VR input module for HoverInputModule and checks that leaning hovers a choice
 * button without clicking it, while a tap clicks it.
 */
using UnityEngine;
using Xunit;

public class HoverInputTests {
	[Fact]
	public void HoverInputModuleHoversTheChosenButtonAndSubmitsItOnATap() {
		Player p = Play.Start();
		GameObject events = GameObject.Find("EventSystem");
		// Turning the VR module off leaves hover input as the only module that reads taps.
		// hoverChoice is static, so the module finds the shown choice through it.
		events.GetComponent<VRInputModule>().enabled = false;
		events.AddComponent<HoverInputModule>();
		GameObject modal = GameObject.Find("GUI").GetComponent<GUIManager>().HoverModals[(int)GUIManager.HoverModalType.Choice];
		GUIManager.ShowHoverModal(modal);
		HoverChoice choice = modal.GetComponent<HoverChoice>();
		HoverInputModule.hoverChoice = choice;
		int clicks = 0;
		choice.leftButton.onClick.AddListener(() => clicks++);
		p.Lean("left");
		p.Wait(0.1f);
		Assert.True(choice.leftButton.isHovered);
		Assert.Equal(0, clicks);
		p.Tap();
		Assert.Equal(1, clicks);
		Assert.Empty(Engine.errors);
	}
}
