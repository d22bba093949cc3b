/*
 * Tests effect and UI components by building small scenes inside Engine.Load. The helpers register
 * prefabs in new pools and give renderers a coloured material. Each test then steps or runs the
 * engine and checks pool counts, particle settings, colours, scales or positions. The explosion
 * and plasma ball tests use the full scene from Play.Start instead.
 */
using Holoville.HOTween.Path;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class EffectsTests {
	/// <summary>
	/// Counts the OnSpawned messages its object gets, so a test can tell how many times a pool
	/// spawned that prefab.
	/// </summary>
	class SpawnCounter : MonoBehaviour {
		public int spawned;
		void OnSpawned() { spawned++; }
	}

	/// <summary>
	/// Builds a SpawnPool under that name and adds each prefab's transform to the pool's prefab
	/// list.
	/// </summary>
	static SpawnPool Pool(string name, params GameObject[] prefabs) {
		SpawnPool pool = new GameObject(name).AddComponent<SpawnPool>();
		pool.poolName = name;
		foreach (GameObject p in prefabs) pool.prefabs.Add(p.transform);
		return pool;
	}

	static MeshRenderer Painted(GameObject go, Color color) {
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		// The material has no shader and only carries the colour that the tests compare.
		r.sharedMaterial = new Material((Shader)null) { color = color };
		return r;
	}

	[Fact]
	public void GPULoadObjectsWarmsEveryPoolWithTheSoundOffThenOn() {
		GameObject pools = null;
		Engine.Load("Warm", () => {
			pools = new GameObject("Pools");
			pools.AddComponent<GPULoadObjects>();
			for (int i = 0; i < 2; i++) {
				GameObject prefab = Engine.Prefab(new GameObject("Thing" + i));
				prefab.AddComponent<SpawnCounter>();
				Pool("Pool" + i, prefab).transform.SetParent(pools.transform);
			}
		});
		// Sound is expected at zero right after the first frame, while every pool has spawned its
		// prefab. The 2 s run then brings the volume back to 1.
		Engine.Step();
		Assert.Equal(0f, SoundManager.volume);
		// The true argument also includes inactive objects, so instances that were spawned and
		// then put back still count.
		SpawnCounter[] warmed = pools.GetComponentsInChildren<SpawnCounter>(true);
		Assert.Equal(2, warmed.Length);
		// Each of the two prefabs must be spawned exactly once, not once per pool that the warm-up
		// visits.
		foreach (SpawnCounter c in warmed) Assert.Equal(1, c.spawned);
		Engine.Run(2f);
		Assert.Equal(1f, SoundManager.volume);
	}

	[Fact]
	public void AutoDespawnReturnsAnEffectToItsPoolOnceItsParticlesDie() {
		SpawnPool pool = null;
		Engine.Load("Impact", () => {
			GameObject impact = Engine.Prefab(new GameObject("Impact"));
			impact.AddComponent<ParticleSystem>().duration = 0.7f;
			impact.AddComponent<AutoDespawn>();
			pool = Pool("FX", impact);
		});
		pool.Spawn("Impact");
		// The particle system lasts 0.7 s. At 0.6 s the effect is still out of its pool, and by
		// 1.1 s it has been despawned.
		Engine.Run(0.6f);
		Assert.Equal(1, pool.Count);
		Engine.Run(0.5f);
		Assert.Equal(0, pool.Count);
	}

	[Fact]
	public void SmoketrailScalesEmissionByDetailAndSwitchesSmokeWhenItStopsOrMoves() {
		ConfigurableSmoketrail trail = null;
		Engine.Load("Smoke", () => {
			GameObject go = new GameObject("Smoke");
			trail = go.AddComponent<ConfigurableSmoketrail>();
			trail.stationarySmokeParticles = go.AddComponent<ParticleSystem>();
			trail.movingSmokeParticles = go.AddComponent<ParticleSystem>();
			trail.sparkParticles = go.AddComponent<ParticleSystem>();
			// The smoke only switches between stationary and moving when checkForStationary is
			// set.
			trail.checkForStationary = true;
			trail.detail = 0.5f;
			trail.updateFrequency = 60;
		});
		Engine.Run(1.05f);
		Assert.Equal(5f, trail.sparkParticles.emissionRate);
		Assert.True(trail.stationarySmokeParticles.enableEmission && !trail.movingSmokeParticles.enableEmission);
		// Moving the object one unit between checks should switch the smoke from stationary to
		// moving.
		trail.transform.position = Vector3.forward;
		Engine.Run(1.05f);
		Assert.True(!trail.stationarySmokeParticles.enableEmission && trail.movingSmokeParticles.enableEmission);
	}

	[Fact]
	public void ExplosionBlowsUpEnemyMissilesInItAndDespawnsAfterItsLifespan() {
		Play.Start();
		Vector3 at = new Vector3(0f, 40f, 200f);
		Transform missile = PoolManager.Pools["Enemies"].Spawn("EnemyMissile");
		missile.position = at;
		SpawnPool blasts = PoolManager.Pools["Explosions"];
		// The missile and the blast sit at the same point, so the blast's reach covers the
		// missile.
		blasts.Spawn("Explosion").position = at;
		Engine.Step();
		Assert.False(missile.gameObject.activeSelf);
		// Two blasts where the test spawned one: destroying the missile adds a blast of its own.
		// Both are gone after the 2.1 s lifespan.
		Assert.Equal(2, blasts.Count);
		Engine.Run(2.1f);
		Assert.Equal(0, blasts.Count);
	}

	[Fact]
	public void ColorChangerPutsTheColourMaterialOnItsRenderersAndResetsTheirOwn() {
		MeshRenderer body = null, top = null;
		ColorChanger changer = null;
		Engine.Load("Colors", () => {
			GameObject go = new GameObject("Tower");
			body = Painted(go, Color.green);
			top = Painted(new GameObject("Top"), Color.green);
			changer = go.AddComponent<ColorChanger>();
			changer.meshRenderers = new[] { body, top };
		});
		Material black = ShaderManager.GetColorMaterial(ShaderManager.MaterialColor.Black);
		changer.SetColorMaterial(ShaderManager.MaterialColor.Black);
		// Both renderers get the very same shared black material from ShaderManager, not copies.
		Assert.Same(black, body.sharedMaterial);
		Assert.Same(black, top.sharedMaterial);
		// Reset puts back each renderer's own green material.
		changer.Reset();
		Assert.Equal(Color.green, body.sharedMaterial.color);
	}

	[Fact]
	public void SelectableBlinksToBlackAndUnselectRestoresItsColour() {
		Selectable item = null;
		MeshRenderer look = null;
		Engine.Load("Select", () => {
			GameObject go = new GameObject("Item");
			look = Painted(go, Color.green);
			item = go.AddComponent<Selectable>();
		});
		item.Select();
		Engine.Run(0.3f);
		// 0.3 s after Select, the green channel is below 0.15, so the blink has moved close to
		// black.
		Assert.True(look.material.color.g < 0.15f);
		item.Unselect();
		Engine.Run(0.2f);
		// Unselect must restore the exact original colour within 0.2 s, not leave the blink
		// halfway.
		Assert.Equal(Color.green, look.material.color);
	}

	[Fact]
	public void VRButtonShowsItsIconGrowsOnHoverAndClicksItsCallback() {
		VRButton button = null;
		int clicks = 0;
		Engine.Load("Button", () => {
			button = new GameObject("Yes").AddComponent<VRButton>();
			button.iconImage = new GameObject("Icon");
			button.textMesh = new GameObject("Label").AddComponent<TextMesh>();
		});
		// One frame runs before Setup.
		Engine.Step();
		// With true, Setup shows the icon object and hides the text label.
		button.Setup(() => clicks++, true);
		Assert.True(button.iconImage.activeSelf && !button.textMesh.gameObject.activeSelf);
		button.Hover();
		Engine.Run(0.2f);
		// Hover grows the button to 1.5 times its scale within 0.2 s, and UnHover shrinks it back
		// in the same time.
		Assert.Equal(Vector3.one * 1.5f, button.transform.localScale);
		button.UnHover();
		Engine.Run(0.2f);
		Assert.Equal(Vector3.one, button.transform.localScale);
		button.Click();
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void HOPathBasicCarriesAnObjectAlongItsPathAndRemovesItAtTheEnd() {
		HOPathBasic path = null;
		SpawnPool pool = null;
		Engine.Load("HOPath", () => {
			GameObject go = new GameObject("Path");
			go.AddComponent<HOPath>();
			path = go.AddComponent<HOPathBasic>();
			path.duration = 2;
			// The child points in their transform order form the path: 10 units along x, then 10
			// along z, 20 units in all.
			foreach (Vector3 v in new[] { Vector3.zero, new Vector3(10f, 0f, 0f), new Vector3(10f, 0f, 10f) }) {
				new GameObject("Point").transform.SetParent(go.transform, false);
				// Places the child that was just added, which is always the last one.
				go.transform.GetChild(go.transform.childCount - 1).localPosition = v;
			}
			GameObject flyer = Engine.Prefab(new GameObject("Flyer"));
			flyer.AddComponent<EnemyObjectController>();
			pool = Pool("Flyers", flyer);
		});
		Transform t = pool.Spawn("Flyer");
		path.AttachObject(t, 1);
		Engine.Run(0.5f);
		// With a 2 s duration over 20 units, 0.5 s covers a quarter of the path, which puts the
		// object at (5, 0, 0) on the first leg, facing +x.
		Assert.True(Vector3.Distance(new Vector3(5f, 0f, 0f), t.position) < 0.01f);
		Assert.Equal(Vector3.right, t.forward);
		Engine.Run(1.55f);
		// 0.5 s plus 1.55 s passes the 2 s duration, and by then the flyer has been taken back out
		// of the pool's count.
		Assert.Equal(0, pool.Count);
	}

	[Fact]
	public void EyeAttacherSnapsToItsEyeAndFollowsIt() {
		Transform eye = null, hud = null;
		Engine.Load("Eye", () => {
			eye = new GameObject("Eye").transform;
			eye.position = new Vector3(1f, 2f, 3f);
			hud = new GameObject("Hud").transform;
			hud.gameObject.AddComponent<EyeAttacher>().attachPoint = eye;
		});
		// One frame lets EyeAttacher snap the hud to the eye.
		Engine.Step();
		eye.position = new Vector3(5f, 5f, 5f);
		// No frame runs after the eye moves, so the hud must follow without waiting for an update.
		Assert.Equal(eye.position, hud.position);
	}

	[Fact]
	public void DronePlasmaBallSpinsTintsAndHurtsTheShieldItHits() {
		Play.Start();
		Transform ball = PoolManager.Pools["Enemies"].Spawn("DronePlasmaBall");
		BallProjectileController shot = ball.GetComponent<BallProjectileController>();
		// The ball starts 40 units ahead of the eye and is aimed at it.
		ball.position = CardboardCameraBody.eyePos.position + new Vector3(0f, 0f, 40f);
		shot.SetTarget(CardboardCameraBody.eyePos);
		int hp = PlayerManager.curHP;
		Engine.Run(0.5f);
		// After half a second the ball has spun to 45 degrees about x, and its colour has turned
		// toward red.
		Assert.Equal(45f, shot.ballTransform.localEulerAngles.x, 1);
		Assert.True(shot.ballRenderer.material.color.r > 0.9f);
		Engine.Run(0.5f);
		Assert.False(ball.gameObject.activeSelf);
		// By one second the ball has hit, been deactivated and taken exactly one point off the
		// shield.
		Assert.Equal(hp - 1, PlayerManager.curHP);
	}
}
