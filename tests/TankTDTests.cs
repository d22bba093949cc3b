/*
 * Builds a TankControllerTD prefab in a pool with a gun child that holds turret, barrel and
 * muzzle, then spawns it into the scene. It checks that the tank picks an end point, turns its
 * turret, flashes its muzzle once the shot delay has passed, and leaves the pool at the end.
 */
using PathologicalGames;
using UnityEngine;
using Xunit;

public class TankTDTests {
	/// <summary>
	/// Adds a named child that keeps its local zero position under the parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name) {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	[Fact]
	public void TankDrivesToAnEndPointAimsAndFiresOnTheWayAndLeavesThere() {
		Engine.Load("TankTD", () => {
			Scene.Build();
			GameObject tank = Engine.Prefab(new GameObject("TankTD"));
			tank.AddComponent<Rigidbody>().isKinematic = true;
			tank.AddComponent<BoxCollider>().size = new Vector3(4f, 3f, 6f);
			// The child path must match what the test later finds through transform.Find.
			tank.AddComponent<NavMeshAgent>().speed = 10f;
			TankControllerTD controller = tank.AddComponent<TankControllerTD>();
			controller.shotDelay = 1f;
			GameObject gun = Child(tank, "Enemy_Tank_Tank_Gun_Barrel");
			Child(gun, "turret");
			Child(gun, "barrel");
			controller.muzzle = Child(gun, "Muzzle");
			controller.muzzle.AddComponent<ParticleSystem>().duration = 0.3f;
			AutoDespawn flash = controller.muzzle.AddComponent<AutoDespawn>();
			flash.OnlyDespawn = false;
			// The flash only deactivates when its particles end and is never despawned, so the
			// muzzle stays on the tank for the next shot. It starts inactive.
			flash.OnlyDeactivate = true;
			controller.muzzle.SetActive(false);
			SpawnPool pool = new GameObject("Tanks").AddComponent<SpawnPool>();
			pool.poolName = "Tanks";
			pool.prefabs.Add(tank.transform);
		});
		Engine.Step();
		SpawnPool tanks = PoolManager.Pools["Tanks"];
		TankControllerTD td = tanks.Spawn("TankTD").GetComponent<TankControllerTD>();
		td.transform.position = new Vector3(0f, 0f, 15f);
		Engine.Run(0.2f);
		// 0.2 s after spawning, the tank is heading for an object that has an EnemyEndPoint.
		Assert.NotNull(td.currentDestination.GetComponent<EnemyEndPoint>());
		Transform turret = td.transform.Find("Enemy_Tank_Tank_Gun_Barrel/turret");
		Vector3 target = CardboardCameraBody.eyePos.position;
		System.Func<float> off = () => Quaternion.Angle(turret.rotation, Quaternion.LookRotation(target - td.transform.position));
		float before = off();
		// Marking the tank as arrived before StartAiming lets it aim and fire from where it
		// stands.
		td.atDestination = true;
		td.StartAiming(target);
		Engine.Run(0.5f);
		Assert.False(td.muzzle.activeSelf);
		Engine.Run(0.5f);
		// With a 1 s shot delay the muzzle is still dark at 0.5 s and has fired by 1 s. By then
		// the turret has turned over 20 degrees closer to the target.
		Assert.True(td.muzzle.activeSelf);
		Assert.True(off() < before - 20f);
		Engine.Run(4f);
		// Four seconds later the tank has left the pool's count.
		Assert.Equal(0, tanks.Count);
	}
}
