/*
 * Drives the buy, repair and upgrade modals through GUIManager in a freshly started scene. It
 * checks where a modal faces, how hover and tap act on its yes button, the price text each dialog
 * shows and what OK does to the chosen building.
 */
using PathologicalGames;
using UnityEngine;
using Xunit;

public class DialogTests {
	/// <summary>
	/// Indexes GUIModals by the enum's integer value, so the order of the array must match the
	/// order of ModalType.
	/// </summary>
	static GameObject Modal(GUIManager.ModalType type) {
		return Object.FindObjectOfType<GUIManager>().GUIModals[(int)type];
	}

	[Fact]
	public void ModalFacesTheEyeAndAHoveredYesClicksOnATap() {
		Player p = Play.Start();
		GameObject buy = Modal(GUIManager.ModalType.Buy);
		// The modal is placed 2 units to the side and 5 ahead of the eye, so facing it toward the
		// eye needs a real turn and not just the default forward.
		Vector3 at = CardboardCameraBody.eyePos.position + new Vector3(2f, 0f, 5f);
		GUIManager.ShowModal(buy, at);
		Assert.True(buy.activeSelf);
		Assert.True(Vector3.Angle(buy.transform.forward, CardboardCameraBody.eyePos.position - at) < 0.1f);
		// One frame runs after ShowModal before the yes button is read and hovered.
		Engine.Step();
		VRButton yes = buy.GetComponent<ActionDialog>().button_Yes;
		Vector3 scale = yes.transform.localScale;
		GUIManager.SetHover(yes);
		// After 0.2 s of hover the button is expected at 1.5 times its scale. The tap then selects
		// the hovered button, which closes the modal and sends the analytics hit.
		p.Wait(0.2f);
		Assert.Equal(scale * 1.5f, yes.transform.localScale);
		p.Tap();
		Assert.False(buy.activeSelf);
		Assert.Contains("event:Input/YES/Select/0", Object.FindObjectOfType<GoogleAnalyticsV3>().hits);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void RepairAndUpgradeDialogsShowThePriceAndActOnOK() {
		Play.Start();
		PlayerStructure battery = GameObject.Find("Battery_L1").GetComponent<PlayerStructure>();
		// The 1000 damage is enough to destroy the battery, since the repair must bring isAlive
		// back to true.
		battery.ApplyDamage(1000f);
		GameObject repair = Modal(GUIManager.ModalType.Repair);
		RepairDialog rd = repair.GetComponent<RepairDialog>();
		rd.Setup(battery);
		GUIManager.ShowModal(repair, Vector3.forward);
		Assert.Equal("Repair for $50?", Play.Screen("RepairBody"));
		rd.OKClick();
		Assert.True(battery.isAlive);
		Assert.False(repair.activeSelf);

		// A freshly spawned Gun_1 is upgraded once, and OK must raise its structureLevel to 1.
		PlayerStructure gun = PoolManager.Pools["Structures"].Spawn("Gun_1").GetComponent<PlayerStructure>();
		GameObject upgrade = Modal(GUIManager.ModalType.Upgrade);
		UpgradeDialog ud = upgrade.GetComponent<UpgradeDialog>();
		ud.Setup(gun);
		GUIManager.ShowModal(upgrade, Vector3.forward);
		Assert.Equal("Upgrade for $250?", Play.Screen("UpgradeBody"));
		ud.OKClick();
		Assert.Equal(1, gun.structureLevel);
		Assert.False(upgrade.activeSelf);
		Assert.Empty(Engine.errors);
	}
}
