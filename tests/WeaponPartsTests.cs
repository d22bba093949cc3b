/*
 * Fires the player's weapons in the full scene. One test checks a rocket's damage and how the
 * pools take back its missile and blast. The other checks the beam's start and stop and the heat
 * meter colour.
 */
using PathologicalGames;
using UnityEngine;
using Xunit;

public class WeaponPartsTests {
	[Fact]
	public void RocketFliesTowardTheReticlePointAndBlastsTheEnemyThere() {
		Play.Start();
		Vector3 from = GameObject.Find("Shooter").transform.position;
		Transform tank = PoolManager.Pools["Enemies"].Spawn("Tank");
		// The tank is put 60 units from the shooter along the line to the reticle point, and 1.5
		// lower.
		tank.position = from + (TalrarexCrosshair3D.GetReticlePoint() - from).normalized * 60f - new Vector3(0f, 1.5f, 0f);
		Shooter.FireRocketAtTarget();
		Engine.Run(1.5f);
		// 1.5 s after firing, the tank has taken damage down to 10 HP. The missile has gone back
		// to its pool, and one explosion is still out.
		Assert.Equal(10f, tank.GetComponent<EnemyItem>().curHP);
		Assert.Equal(0, PoolManager.Pools["Missiles"].Count);
		Assert.Equal(1, PoolManager.Pools["Explosions"].Count);
	}

	[Fact]
	public void BeamFireAndStopSwitchTheMuzzlesAndSoundAndHeatMetersTakeAColour() {
		Play.Start();
		BeamManager beam = Object.FindObjectOfType<BeamManager>();
		AudioSourcePro sound = beam.GetComponent<AudioSourcePro>();
		BeamManager.Fire();
		Assert.True(BeamManager.isBeaming && beam.muzzleRight.activeSelf && sound.isPlaying);
		BeamManager.Stop();
		Assert.False(BeamManager.isBeaming || beam.muzzleRight.activeSelf || sound.isPlaying);
		// One call sets the colour on both heat meters.
		TurretController.SetHeatMeterColor(Color.red);
		foreach (string meter in new[] { "HeatMeterLeft", "HeatMeterRight" }) {
			Assert.Equal(Color.red, GameObject.Find(meter).GetComponent<Renderer>().material.color);
		}
	}
}
