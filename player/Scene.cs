// Builds the game's scene, its prefabs and the project settings in code: the engine's scene loading.
using System;
using System.Collections.Generic;
using PathologicalGames;
using SWS;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the whole game world in code and wires its components together by setting their fields
/// directly. Load hands Build to Engine.Load along with Name; Build then defines the layers,
/// creates the input, head and camera rig, the manager object with the level data from Levels, the
/// backdrop, the base from BuildBase, the elevator tower and the cockpit, the crosshairs, the GUI,
/// the ships and the spawn pools. Order matters in Build: layers come before any Layer lookup, and
/// the cockpit comes before the GUI because the GUI's countdown clock is taken from the cockpit
/// radar. Pooled prefabs are made through Prefab and grouped by pool name. Player.Status reads the
/// pool called "Enemies" by that name.
/// </summary>
public static class Scene {
	public const string Name = "Main";

	/// <summary>
	/// Defined in this order from layer 8 up, so Enemy is 8, Structure is 11, Grabber is 15,
	/// Missile is 16, and the last one, HoloTriggerPlane, is 19. Reordering this list renumbers
	/// every layer after the moved entry.
	/// </summary>
	static readonly string[] _layers = { "Enemy", "FlyingEnemy", "EnemyMissile", "Structure", "EnergyShield", "Background", "HUDPlane",
		"Grabber", "Missile", "NoWallMissile", "VolumeExplosion", "HoloTriggerPlane" };

	/// <summary>Loads the scene afresh: every test and the player start here.</summary>
	public static void Load() {
		// Build is passed along without being called here.
		Engine.Load(Name, Build);
	}

	public static void Build() {
		// Must run before anything else in Build, because every later Layer(name) call resolves
		// names through these definitions.
		for (int i = 0; i < _layers.Length; i++) LayerMask.Define(8 + i, _layers[i]);
		// Player shots made by Shot<T> sit on the Missile layer, so this lets them pass through
		// the cockpit's own shield sphere on EnergyShield. The next two lines stop shots of the
		// same kind from hitting each other.
		Physics.IgnoreLayerCollision(Layer("Missile"), Layer("EnergyShield"));
		Physics.IgnoreLayerCollision(Layer("Missile"), Layer("Missile"));
		Physics.IgnoreLayerCollision(Layer("EnemyMissile"), Layer("EnemyMissile"));
		// Explosions are trigger spheres on VolumeExplosion, so they do not react to the Grabber
		// triggers used for end points, drainers and tower ranges.
		Physics.IgnoreLayerCollision(Layer("VolumeExplosion"), Layer("Grabber"));

		GameObject input = Obj("Input");
		input.AddComponent<CardboardInputManager>();
		input.AddComponent<InputManager>();

		GameObject eventSystem = Obj("EventSystem");
		eventSystem.AddComponent<EventSystem>();
		eventSystem.AddComponent<VRInputModule>();

		// The height of 31.5 matches the world position of the cockpit's CameraPosition: the
		// cockpit is at y 30, and CameraPosition adds a local 1.5.
		GameObject cardboardMain = Obj("CardboardMain", null, 0f, 31.5f, 0f);
		cardboardMain.AddComponent<Cardboard>();
		GameObject head = Obj("Head", cardboardMain);
		head.AddComponent<CardboardHead>();
		HeadGestureDetect gesture = head.AddComponent<HeadGestureDetect>();
		// The two eye cameras sit 0.03 to each side of the head. The left one carries the
		// MainCamera tag, and the 2D crosshair attaches to it.
		GameObject leftEye = Obj("Main Camera Left", head, -0.03f, 0f, 0f);
		leftEye.AddComponent<Camera>();
		leftEye.tag = "MainCamera";
		Obj("Main Camera Right", head, 0.03f, 0f, 0f).AddComponent<Camera>();
		// The fader starts fully transparent, and FadeManager receives its renderer.
		Renderer fader = Paint(Obj("Fader", head), Color.clear);

		CardboardCameraBody rig = Obj("CameraRig").AddComponent<CardboardCameraBody>();

		GameObject managers = Obj("GameManager");
		GameManager game = managers.AddComponent<GameManager>();
		game.buildPhaseLength = 30f;
		managers.AddComponent<PlayerManager>();
		managers.AddComponent<InventoryDatabase>();
		managers.AddComponent<FadeManager>().fader = fader;
		EnemyManager enemies = managers.AddComponent<EnemyManager>();
		enemies.battleObject = managers.AddComponent<Battle>();
		// The three sequences from Levels become the battle's attack data.
		enemies.battleObject.attackSequences = Levels();

		GameObject analytics = Obj("Analytics");
		analytics.AddComponent<AnalyticsManager>();
		Obj("GAv3", analytics).AddComponent<GoogleAnalyticsV3>();

		Obj("Mic").AddComponent<MicInput>();

		GameObject ground = Obj("Ground", null, 0f, -0.5f, 0f);
		ground.layer = Layer("Background");
		// The ground box is 1 unit thick and centred at y -0.5, so its top face lies at y 0, where
		// buildings and lots stand.
		Box(ground, new Vector3(600f, 1f, 600f), Vector3.zero, false);
		GameObject backdrop = Obj("Backdrop");
		string[] walls = { "Sky", "NorthWall", "SouthWall", "EastWall", "WestWall" };
		// Each wall is placed 500 out on its axis and the sky 500 up. With the sizes below, the
		// five boxes close a 1010-wide room around the 600-wide ground.
		Vector3[] wallAt = { new Vector3(0f, 500f, 0f), new Vector3(0f, 240f, 500f), new Vector3(0f, 240f, -500f), new Vector3(500f, 240f, 0f), new Vector3(-500f, 240f, 0f) };
		Vector3[] wallSize = { new Vector3(1010f, 10f, 1010f), new Vector3(1010f, 520f, 10f), new Vector3(1010f, 520f, 10f), new Vector3(10f, 520f, 1010f), new Vector3(10f, 520f, 1010f) };
		for (int i = 0; i < walls.Length; i++) {
			GameObject wall = Obj(walls[i], backdrop, wallAt[i].x, wallAt[i].y, wallAt[i].z);
			wall.layer = Layer("Background");
			Box(wall, wallSize[i], Vector3.zero, false);
		}
		// Set on EnemyManager as a bare marker at height 150. It has no collider.
		enemies.topWall = Obj("TopWall", null, 0f, 150f, 0f);

		BuildBase();

		Transform bottom = Obj("ElevatorBottom", null, 0f, 2f, 0f).transform;
		Transform top = Obj("ElevatorTop", null, 0f, 30f, 0f).transform;
		GameObject shaft = Obj("TowerShaft", null, 0f, 15f, 0f);
		Paint(shaft, Color.gray);

		// The cockpit is built at the elevator's top point, (0, 30, 0), and becomes the camera
		// rig's only cockpit.
		TurretController turret = BuildCockpit(top.position);
		rig.cockpits = new TurretController[] { turret };

		CockpitElevator elevator = Obj("Elevator").AddComponent<CockpitElevator>();
		elevator.startPosition = bottom;
		elevator.endPosition = top;
		elevator.cockpit = turret.transform;
		elevator.vrCamera = cardboardMain.transform;
		// Only the shaft is handed to the elevator as a tower part.
		elevator.towerParts = new GameObject[] { shaft };
		elevator.turretController = turret;

		// The crosshairs share one array of four reticle materials, indexed in this order: rocket,
		// missile, gun, build.
		Material[] reticles = { Mat("Reticle_Rocket", Color.white), Mat("Reticle_Missile", Color.white), Mat("Reticle_Gun", Color.white), Mat("Reticle_Build", Color.white) };
		GameObject crosshair2D = Obj("TalrarexCrosshair2D");
		crosshair2D.AddComponent<GunTarget>().reticleMaterials = reticles;
		crosshair2D.AddComponent<EyeAttacher>().attachPoint = leftEye.transform;
		GameObject canvas = Obj("Canvas", crosshair2D);
		canvas.AddComponent<Canvas>();
		UIText(canvas, "AmmoCount", "");
		UIText(canvas, "Weapon", "");
		UIText(canvas, "Note", "");
		// A RectTransform is passed at creation so the Image sits on a UI-style object from the
		// start.
		Child(canvas, "Reticle_Gun", typeof(RectTransform)).AddComponent<Image>();

		GameObject crosshair3D = Obj("Crosshair3D");
		TalrarexCrosshair3D crosshair = crosshair3D.AddComponent<TalrarexCrosshair3D>();
		crosshair.mode = TalrarexCrosshair3D.CrosshairMode.HiddenGaze;
		crosshair.reticleMaterials = reticles;
		Paint(crosshair3D, Color.white);
		Label(crosshair3D, "AmmoCounter", "");

		Obj("HUD").AddComponent<ProjectorGUI>();

		// Needs BuildCockpit to have run, because the GUI manager's countdown clock is the Clock
		// under the cockpit radar.
		gesture.nodGUI = BuildGUI(turret.GetComponentInChildren<CockpitConsoleRadar>().clock);

		GameObject back = Obj("BackButtonCanvas");
		back.AddComponent<BackButtonCanvas>();
		GameObject panel = Obj("Panel", back);
		// The back-button panel starts hidden. Its Quit button is wired straight to
		// BackButtonCanvas.QuitButtonPressed.
		panel.SetActive(false);
		GameObject quit = Obj("Quit", panel);
		quit.tag = "GUI";
		quit.layer = Layer("UI");
		Box(quit, new Vector3(1f, 0.4f, 0.1f), Vector3.zero, false);
		quit.AddComponent<Button>().onClick.AddListener(back.GetComponent<BackButtonCanvas>().QuitButtonPressed);
		UIText(quit, "QuitLabel", "QUIT");

		GameObject supplyShip = Obj("SupplyShip");
		// The supply ship and the boss ship are created inactive. The game manager holds their
		// controllers, and each ship's path is given as separate marker points set at creation.
		supplyShip.SetActive(false);
		SupplyShipController tanker = supplyShip.AddComponent<SupplyShipController>();
		tanker.skyPoint = Obj("SupplySky", null, 0f, 200f, 250f).transform;
		tanker.landingPoint = Obj("SupplyLanding", null, 0f, 10f, 140f).transform;
		game.supplyShip = tanker;

		GameObject bossShip = Obj("BossShip");
		bossShip.SetActive(false);
		BossController boss = bossShip.AddComponent<BossController>();
		BossPath bossPath = bossShip.AddComponent<BossPath>();
		bossPath.startPoint = Obj("BossStart", null, 0f, 300f, 300f).transform;
		bossPath.landingPoint = Obj("BossLanding", null, 0f, 10f, 200f).transform;
		boss.asp = bossShip.AddComponent<AudioSourcePro>();
		game.bossShip = boss;

		// Pools come last, after every object that pooled prefabs might refer to exists.
		BuildPools();

		Obj("InputClear").AddComponent<InputClear>();
	}

	/// <summary>Level 2's shooter drones take the whole shield of a player who neither shoots them nor builds.</summary>
	static AttackSequence[] Levels() {
		// Level 2 opens with a column of a tank and an energy tank (8 seconds), then a drone (6).
		// Twelve shooter-drone waves follow, each 2 seconds apart, then a bomber and a fighter. It
		// closes with three ICBMs aimed at the populated side, making 17 waves and 56 seconds of
		// gaps in all.
		var swarm = new List<AttackWave> { Column(AttackWave.AttackType.Tank, AttackWave.AttackType.EnergyTank), Wave(AttackWave.AttackType.Drone) };
		for (int i = 0; i < 12; i++) swarm.Add(Wave(AttackWave.AttackType.ShooterDrone, 2f));
		swarm.AddRange(new[] { Wave(AttackWave.AttackType.Bomber), Wave(AttackWave.AttackType.Fighter), Wave(AttackWave.AttackType.ICBM, 6f, 3, AttackWave.AttackSide.Populated) });
		// The array index is the level order. The first level sends two ICBMs at one front target
		// before single drones of three kinds. The third sends two ICBMs from the left and two
		// from the right around drone waves, and ends with the boss.
		return new AttackSequence[] {
			Sequence(Wave(AttackWave.AttackType.ICBM, 6f, 2, AttackWave.AttackSide.Front, true), Wave(AttackWave.AttackType.ShooterDrone),
				Wave(AttackWave.AttackType.SuckerDrone), Wave(AttackWave.AttackType.Drone)),
			Sequence(swarm.ToArray()),
			Sequence(Wave(AttackWave.AttackType.ICBM, 2f, 2, AttackWave.AttackSide.Left), Wave(AttackWave.AttackType.Drone, 2f), Wave(AttackWave.AttackType.ShooterDrone, 2f),
				Wave(AttackWave.AttackType.ICBM, 6f, 2, AttackWave.AttackSide.Right), Wave(AttackWave.AttackType.Boss)),
		};
	}

	static AttackSequence Sequence(params AttackWave[] waves) {
		// Every level waits the same 3 seconds before its first wave.
		return new AttackSequence { startDelay = 3f, waves = waves };
	}

	/// <summary>A wave; length is the gap before the next one.</summary>
	static AttackWave Wave(AttackWave.AttackType type, float length = 6f, int count = 1, AttackWave.AttackSide side = AttackWave.AttackSide.Front, bool oneTarget = false) {
		// The defaults give one attack from the front, no single target, and a 6-second gap.
		return new AttackWave { attackType = type, numAttacks = count, side = side, pickOneTarget = oneTarget, attackLength = length };
	}

	static AttackWave Column(params AttackWave.AttackType[] units) {
		// The wave's own type is the first unit, and the whole list goes into unitArray. An empty
		// list therefore throws. The gap of 8 seconds is fixed.
		return new AttackWave { attackType = units[0], unitArray = units, attackLength = 8f };
	}

	static void BuildBase() {
		GameObject baseObj = Obj("Base");
		baseObj.AddComponent<BaseManager>();
		string[] sides = { "LeftBase", "FrontBase", "RightBase" };
		// The base sits at the origin, so these local positions are also world positions: left and
		// right wings at x ±40 and z 60, the front one at z 90.
		Vector3[] at = { new Vector3(-40f, 0f, 60f), new Vector3(0f, 0f, 90f), new Vector3(40f, 0f, 60f) };
		for (int s = 0; s < 3; s++) {
			GameObject side = Obj(sides[s], baseObj, at[s].x, at[s].y, at[s].z);
			// Names use the wing's first letter, so the left wing gets Battery_L1 at local x -6
			// (world x -46) and Battery_L2 at x +6. The front wing gets Battery_F1 and F2, the
			// right wing Battery_R1 and R2.
			for (int b = 1; b <= 2; b++) Battery(side, "Battery_" + sides[s][0] + b, b == 1 ? -6f : 6f);
		}

		GameObject lots = Obj("Lots", baseObj);
		// Six lots in mirrored pairs about x 0, at depths 35, 75 and 115, numbered from 1 in this
		// order.
		Vector3[] lotAt = { new Vector3(-25f, 0f, 35f), new Vector3(-15f, 0f, 75f), new Vector3(-10f, 0f, 115f),
			new Vector3(10f, 0f, 115f), new Vector3(15f, 0f, 75f), new Vector3(25f, 0f, 35f) };
		for (int i = 0; i < lotAt.Length; i++) {
			GameObject lot = Obj("Lot_" + (i + 1), lots, lotAt[i].x, lotAt[i].y, lotAt[i].z);
			lot.tag = "Active";
			EmptyStructure empty = lot.AddComponent<EmptyStructure>();
			// An 8 by 8 pad 1 unit thick, centred at 0.5 so it rests on the ground. It is solid,
			// not a trigger. Its highlight starts inactive.
			Box(lot, new Vector3(8f, 1f, 8f), new Vector3(0f, 0.5f, 0f), false);
			empty.highlightParticles = Particles(lot, "Highlight", false);
		}

		GameObject paths = Obj("Paths", baseObj);
		// The two enemy paths are mirror images across x 0 and cross in front of the base at z 120
		// and 130.
		Path(paths, "Path_1", new Vector3(-150f, 50f, 260f), new Vector3(-70f, 45f, 160f), new Vector3(0f, 45f, 120f), new Vector3(90f, 50f, 200f));
		Path(paths, "Path_2", new Vector3(150f, 50f, 260f), new Vector3(70f, 45f, 160f), new Vector3(0f, 45f, 130f), new Vector3(-90f, 50f, 200f));

		GameObject spawns = Obj("SpawnPoints", baseObj);
		for (int i = 0; i < 2; i++) {
			GameObject spawn = Obj("SpawnPoint_" + (i + 1), spawns, i == 0 ? -30f : 30f, 0f, 400f);
			// Spawn points stand at z 400 and are turned 180 degrees about y, so their forward
			// direction points back toward the base.
			spawn.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			spawn.AddComponent<EnemySpawnPoint>();
		}
		GameObject ends = Obj("EndPoints", baseObj);
		for (int i = 0; i < 2; i++) {
			GameObject end = Obj("EndPoint_" + (i + 1), ends, i == 0 ? -40f : 40f, 0f, 40f);
			end.layer = Layer("Grabber");
			// A 10 by 6 by 10 trigger whose centre is raised by 3, so it covers heights 0 to 6 at
			// the two end points at x ±40, z 40.
			Box(end, new Vector3(10f, 6f, 10f), new Vector3(0f, 3f, 0f), true);
			end.AddComponent<EnemyEndPoint>();
		}

		// These four path groups are root objects, not part of the base. Each group holds a single
		// path of four waypoints.
		Path(Obj("SuckerPaths"), "SuckerPath_1", new Vector3(120f, 60f, 300f), new Vector3(80f, 40f, 200f), new Vector3(50f, 20f, 100f), new Vector3(34f, 8f, 60f));
		Path(Obj("ShooterPaths"), "ShooterPath_1", new Vector3(-150f, 50f, 250f), new Vector3(-60f, 45f, 150f), new Vector3(0f, 45f, 110f), new Vector3(80f, 50f, 180f));
		Path(Obj("BomberPaths"), "BomberPath_1", new Vector3(-120f, 45f, 45f), new Vector3(0f, 45f, 45f), new Vector3(100f, 45f, 45f), new Vector3(220f, 45f, 45f));
		Path(Obj("FighterPaths"), "FighterPath_1", new Vector3(200f, 80f, 300f), new Vector3(60f, 60f, 150f), new Vector3(-60f, 60f, 150f), new Vector3(-200f, 80f, 300f));
	}

	static void Battery(GameObject side, string name, float x) {
		GameObject b = Obj(name, side, x, 0f, 0f);
		// Every battery starts with a charge of 100.
		Building<BatteryStructure>(b).charge = 100f;
		Paint(b, Color.yellow);
		GameObject drainer = Obj("Drainer", b);
		drainer.layer = Layer("Grabber");
		// The drain trigger is 14 wide against the battery's 6-wide body, which leaves a margin of
		// 4 on each side where grabbing enemies can reach it.
		Box(drainer, new Vector3(14f, 6f, 14f), new Vector3(0f, 3f, 0f), true);
		drainer.AddComponent<BatteryDrainer>();
	}

	static void Path(GameObject parent, string name, params Vector3[] points) {
		GameObject path = Obj(name, parent);
		path.AddComponent<PathManager>();
		// Waypoints are numbered from 0 in the order given, and placed relative to the path
		// object.
		for (int i = 0; i < points.Length; i++) Obj("Waypoint " + i, path, points[i].x, points[i].y, points[i].z);
	}

	static TurretController BuildCockpit(Vector3 at) {
		GameObject cockpit = Obj("PlayerCockpit", null, at.x, at.y, at.z);
		TurretController turret = cockpit.AddComponent<TurretController>();
		cockpit.AddComponent<PlayerTurretInput>();
		cockpit.AddComponent<AudioSourcePro>();
		GameObject body = Obj("Body", cockpit);
		// Cockpit, body and holder add no offset, so CameraPosition lands 1.5 above the cockpit's
		// origin: y 31.5 at the tower top.
		Obj("CameraPosition", Obj("CockpitHolder", body), 0f, 1.5f, 0f);

		GameObject beam = Obj("BeamTurret", body, 0f, 0.5f, 1.5f);
		GunManager guns = beam.AddComponent<GunManager>();
		BeamManager beams = beam.AddComponent<BeamManager>();
		beam.AddComponent<AudioSourcePro>();
		guns.shotSpeed = 150f;
		// The three gun arrays are filled together, with index 0 as the left barrel (x -1) and
		// index 1 as the right (x +1). Each muzzle is 2 ahead of its barrel, and its flash
		// particles start active.
		guns.barrels = new GameObject[2];
		guns.muzzles = new GameObject[2];
		guns.flashes = new ParticleSystem[2];
		for (int i = 0; i < 2; i++) {
			GameObject barrel = Obj(i == 0 ? "Barrel_L" : "Barrel_R", beam, i == 0 ? -1f : 1f, 0f, 0f);
			barrel.AddComponent<AudioSourcePro>();
			guns.barrels[i] = barrel;
			guns.muzzles[i] = Obj(i == 0 ? "Muzzle_L" : "Muzzle_R", barrel, 0f, 0f, 2f);
			guns.flashes[i] = Particles(guns.muzzles[i], "Flash", true);
		}
		beams.leftTurret = Obj("LeftTurret", beam, -1f, 0f, 0f);
		beams.rightTurret = Obj("RightTurret", beam, 1f, 0f, 0f);
		beams.muzzleLeft = Obj("MuzzleLeft", beam, -1f, 0f, 2f);
		beams.muzzleRight = Obj("MuzzleRight", beam, 1f, 0f, 2f);
		// Both beam muzzles start inactive, while the gun muzzles stay active.
		beams.muzzleLeft.SetActive(false);
		beams.muzzleRight.SetActive(false);

		Paint(Obj("Cockpit", body), Color.gray);
		// Each heat meter is added to the painted object, found through the renderer that Paint
		// returns.
		turret.leftHeatMeter = Paint(Obj("HeatMeterLeft", body, -1f, 1f, 1f), Color.white).gameObject.AddComponent<HeatMeter>();
		turret.rightHeatMeter = Paint(Obj("HeatMeterRight", body, 1f, 1f, 1f), Color.white).gameObject.AddComponent<HeatMeter>();

		GameObject displays = Obj("Displays", body, 0f, 1f, 1.2f);
		CockpitConsole consoles = displays.AddComponent<CockpitConsole>();
		GameObject data = Obj("DataConsole", displays);
		DataConsole console = data.AddComponent<DataConsole>();
		console.titleText = Label(data, "ConsoleTitle", "");
		console.bodyText = Label(data, "ConsoleBody", "");
		console.tapText = Label(data, "ConsoleTap", "");
		GameObject radarObj = Obj("Radar", displays, -0.6f, 0f, 0f);
		CockpitConsoleRadar radar = radarObj.AddComponent<CockpitConsoleRadar>();
		radar.modeText = Label(radarObj, "RadarMode", "");
		radar.infoText = Label(radarObj, "RadarInfo", "");
		// The lock-on label starts hidden. Only its GameObject is kept, not the TextMesh.
		radar.lockonIndicator = Label(radarObj, "LockOn", "LOCK ON").gameObject;
		radar.lockonIndicator.SetActive(false);
		GameObject clock = Obj("Clock", radarObj);
		radar.clock = clock.AddComponent<Clock>();
		radar.clock.textMesh = Label(clock, "Countdown", "");
		// The countdown clock starts inactive. BuildGUI later hands this same Clock to the GUI
		// manager.
		clock.SetActive(false);
		GameObject shield = Obj("Shield", displays, 0.6f, 0f, 0f);
		shield.AddComponent<CockpitConsoleShield>().shieldText = Label(shield, "ShieldText", "");
		GameObject energy = Obj("Energy", displays, 0.6f, -0.3f, 0f);
		energy.AddComponent<EnergyConsole>().screenText = Label(energy, "EnergyText", "");
		// The console list holds the radar, shield and energy panels. The data console under the
		// same parent is not in it.
		consoles.consoles = new GameObject[] { radarObj, shield, energy };

		Obj("GunUIPoint", body, 0f, 1.5f, 3f);
		GameObject hudPlane = Obj("HUDPlane", body, 0f, 1.5f, 10f);
		hudPlane.layer = Layer("HUDPlane");
		// The HUD plane is a 60 by 40 trigger 10 ahead of the body, at head height (y 1.5).
		Box(hudPlane, new Vector3(60f, 40f, 0.1f), Vector3.zero, true);

		GameObject shieldSphere = Obj("Shield", cockpit, 0f, 1.5f, 0f);
		shieldSphere.layer = Layer("EnergyShield");
		// A solid sphere of radius 6, centred on the camera height, around the cockpit. The
		// collision rule set at the top of Build lets Missile-layer shots pass through it.
		Sphere(shieldSphere, 6f, false);
		Obj("Shooter", cockpit, 0f, 1f, 3f).AddComponent<Shooter>();
		return turret;
	}

	static NodGUI BuildGUI(Clock countdown) {
		GameObject gui = Obj("GUI");
		GUIManager manager = gui.AddComponent<GUIManager>();
		NodGUI nod = gui.AddComponent<NodGUI>();
		manager.countdownClock = countdown;
		// Overlays get an empty array rather than none.
		manager.GUIOverlays = new GameObject[0];

		GameObject screens = Obj("GUIScreens", gui);
		// GUIScreens follows this type order, and every screen starts inactive.
		Type[] screenTypes = { typeof(Screen_Title), typeof(Screen_GameOver), typeof(Screen_AttackEnd), typeof(Screen_BuildEnd), typeof(Screen_AttackStart), typeof(Screen_BuildStart) };
		manager.GUIScreens = new GameObject[screenTypes.Length];
		for (int i = 0; i < screenTypes.Length; i++) {
			manager.GUIScreens[i] = Obj(screenTypes[i].Name, screens);
			manager.GUIScreens[i].AddComponent(screenTypes[i]);
			manager.GUIScreens[i].SetActive(false);
		}

		GameObject modals = Obj("GUIModals", gui);
		GameObject repair = Obj("Repair", modals);
		RepairDialog repairDialog = repair.AddComponent<RepairDialog>();
		repairDialog.tileText = UIText(repair, "RepairTitle", "Repair");
		repairDialog.bodyText = UIText(repair, "RepairBody", "");
		GameObject upgrade = Obj("Upgrade", modals);
		UpgradeDialog upgradeDialog = upgrade.AddComponent<UpgradeDialog>();
		upgradeDialog.tileText = UIText(upgrade, "UpgradeTitle", "Upgrade");
		upgradeDialog.bodyText = UIText(upgrade, "UpgradeBody", "");
		GameObject buy = Obj("Buy", modals);
		ActionDialog action = buy.AddComponent<ActionDialog>();
		action.titleContent = "BUY";
		action.bodyContent = "Buy this?";
		action.titleText = Label(buy, "BuyTitle", "");
		action.bodyText = Label(buy, "BuyBody", "");
		action.centerImage = Obj("CenterImage", buy);
		// The single OK button is centred, while Yes and No sit half a unit to its left and right.
		action.button_OK = Button3D(buy, "OK", 0f);
		action.button_Yes = Button3D(buy, "Yes", -0.5f);
		action.button_No = Button3D(buy, "No", 0.5f);
		manager.GUIModals = new GameObject[] { repair, upgrade, buy };
		// All three modals start hidden.
		foreach (GameObject m in manager.GUIModals) m.SetActive(false);

		GameObject hovers = Obj("HoverModals", gui);
		// The Build modal is read back below by casting GUIManager.HoverModalType.Build to an
		// index. This array's order must therefore match that enum's order.
		manager.HoverModals = new GameObject[] {
			HoverModal<HoverDialog>(hovers, "Modal"), HoverModal<HoverChoice>(hovers, "Choice"), HoverModal<HoverUpgradeDialog>(hovers, "Upgrade"),
			HoverModal<HoverRepairDialog>(hovers, "Repair"), HoverModal<HoverBuildDialog>(hovers, "Build") };
		HoverBuildDialog build = manager.HoverModals[(int)GUIManager.HoverModalType.Build].GetComponent<HoverBuildDialog>();
		// HoverModal names each modal's inner panel "Dialog", which is what makes this lookup by
		// name succeed.
		GameObject buildDialog = build.transform.Find("Dialog").gameObject;
		build.structureName = UIText(buildDialog, "BuildStructure", "");
		build.costAmount = UIText(buildDialog, "BuildCost", "");
		return nod;
	}

	static VRButton Button3D(GameObject parent, string name, float x) {
		GameObject b = Obj(name, parent, x, -0.5f, 0f);
		VRButton button = b.AddComponent<VRButton>();
		button.iconImage = Obj(name + "Icon", b);
		// The button's label is its name in capitals, for example "YES" for Yes.
		button.textMesh = Label(b, name + "Text", name.ToUpper());
		return button;
	}

	static GameObject HoverModal<T>(GameObject parent, string name) where T : HoverDialog {
		GameObject modal = Obj(name, parent);
		T dialog = modal.AddComponent<T>();
		GameObject box = Obj("Dialog", modal);
		dialog.titleText = UIText(box, name + "Title", "");
		dialog.bodyText = UIText(box, name + "Body", "");
		dialog.tapText = UIText(box, name + "Tap", "Tap to continue");
		HoverChoice choice = dialog as HoverChoice;
		// Only HoverChoice dialogs, or types derived from it, get the OK and No buttons, wired to
		// the dialog's own click handlers.
		if (choice != null) {
			choice.leftButton = Child(box, "OK", typeof(RectTransform)).AddComponent<Button>();
			choice.leftButton.onClick.AddListener(choice.OnOKClick);
			UIText(choice.leftButton.gameObject, name + "OKLabel", "OK");
			choice.rightButton = Child(box, "No", typeof(RectTransform)).AddComponent<Button>();
			choice.rightButton.onClick.AddListener(choice.OnNoClick);
			UIText(choice.rightButton.gameObject, name + "NoLabel", "NO");
		}
		// The inner panel and the modal both start inactive.
		box.SetActive(false);
		modal.SetActive(false);
		return modal;
	}

	static void BuildPools() {
		GameObject pools = Obj("Pools");
		pools.AddComponent<GPULoadObjects>();
		// Each flyer gets a list of four messages, using an empty string where a slot has none:
		// the shooter drone and the bomber fill two slots, the fighter one. The sucker drone
		// passes no list, so it gets an empty array.
		Pool(pools, "Enemies", Flyer<ShooterDroneController>("Drone_Shoot", true, "", "StartShot", "", "RemoveObj"), SuckerDrone(),
			Flyer<BomberController>("Bomber", false, "", "StartShot", "", "RemoveObj"), Flyer<FighterController>("Fighter", false, "", "", "", "RemoveObj"),
			GroundEnemy<TankController>("Tank", true), GroundEnemy<GroundControllerTD>("Tanker_Sucker", false), EnemyMissile(), Bomb(),
			PlasmaBall("DronePlasmaBall", true), PlasmaBall("TankPlasmaBall", false));
		Pool(pools, "Explosions", Explosion("Explosion"), Explosion("DetailExplosion"), Explosion("DroneExplosion"), Explosion("GroundExplosion"));
		// The impact effect stays on layer 0 and untagged. Its particle system runs for half a
		// second, alongside an AutoDespawn component.
		GameObject impact = Prefab("Impact", 0, "Untagged");
		impact.AddComponent<ParticleSystem>().duration = 0.5f;
		impact.AddComponent<AutoDespawn>();
		Pool(pools, "FX", impact);
		// The guided missile's damage (10) and lifetime (15) are set on the pooled prefab itself,
		// so every copy starts with those values.
		GameObject guided = Shot<HomingMissile>("GuidedMissile", 0.5f, "Untagged");
		HomingMissile homing = guided.GetComponent<HomingMissile>();
		homing.damage = 10;
		homing.lifetime = 15f;
		// Only the bullet carries the PlayerBullet tag. All three shots sit on the Missile layer
		// through Shot<T>.
		Pool(pools, "Missiles", Shot<BulletController>("Bullet", 0.25f, "PlayerBullet"), Shot<RocketController>("PlayerMissile", 0.5f, "Untagged"), guided);
		// Level 0 and level 1 versions of the gun and the laser tower. The refineries have
		// multipliers of 0.5 and 1, and the power plants give 2 and 4 extra missiles.
		Pool(pools, "Structures", Tower<GunStructure>("Gun_1", 0), Tower<GunStructure>("Gun_2", 1), Tower<LaserStructure>("Laser_1", 0),
			Tower<LaserStructure>("Laser_2", 1), Refinery("Refinery_1", 0.5f), Refinery("Refinery_2", 1f), Power("Power_1", 2), Power("Power_2", 4));
		GameObject box = Prefab("ProjectedHUDBox", 0, "Untagged");
		ProjectedTrackerBox tracker = box.AddComponent<ProjectedTrackerBox>();
		tracker.leftReticule = Paint(Obj("Left", box), Color.green).gameObject;
		tracker.rightReticule = Paint(Obj("Right", box), Color.green).gameObject;
		Pool(pools, "HUD", box);
	}

	static void Pool(GameObject pools, string name, params GameObject[] prefabs) {
		SpawnPool pool = Obj(name, pools).AddComponent<SpawnPool>();
		// The pool's name is what PoolManager.Pools is keyed by. For example, Player.Status looks
		// up "Enemies".
		pool.poolName = name;
		foreach (GameObject p in prefabs) pool.prefabs.Add(p.transform);
	}

	static GameObject Prefab(string name, int layer, string tag) {
		// The new object goes through Engine.Prefab, and the returned object is the one configured
		// and pooled.
		GameObject go = Engine.Prefab(new GameObject(name));
		go.layer = layer;
		go.tag = tag;
		return go;
	}

	static GameObject Enemy(string name, string layer) {
		GameObject go = Prefab(name, Layer(layer), "Enemy");
		Rigidbody body = go.AddComponent<Rigidbody>();
		// Enemies get a kinematic rigidbody of mass 20, so their controllers or agents move them
		// rather than the physics engine.
		body.isKinematic = true;
		body.mass = 20f;
		return go;
	}

	static void Shootable(GameObject go, float hp) {
		go.AddComponent<AudioSourcePro>();
		EnemyItem item = go.AddComponent<EnemyItem>();
		// HP and current HP are set together, so every shootable starts at full health: 10 for
		// flyers, 20 for ground units, 5 for enemy missiles.
		item.HP = item.curHP = hp;
		go.AddComponent<EnemyObject>();
		Paint(go, Color.red);
	}

	static GameObject Flyer<T>(string name, bool gun, params string[] messages) where T : FlyingEnemyObjectController {
		GameObject go = Enemy(name, "FlyingEnemy");
		T controller = go.AddComponent<T>();
		go.AddComponent<splineMoveMessagesD>().messages = messages;
		Sphere(go, 1.5f, false);
		Shootable(go, 10f);
		// The gun point is 2.5 ahead of the centre, on the edge of the 1.5-radius collider plus a
		// margin. Bombers get a hatch 2.5 below instead.
		if (gun) Obj("Gun", go, 0f, 0f, 2.5f);
		if (typeof(T) == typeof(BomberController)) Obj("BombHatch", go, 0f, -2.5f, 0f);
		// Damage and kill effects start inactive, and the controller keeps their GameObjects.
		controller.damageEffect = Particles(go, "DamageEffect", false).gameObject;
		controller.killDamageEffect = Particles(go, "KillEffect", false).gameObject;
		Obj("Trackable", go).AddComponent<Trackable>();
		return go;
	}

	static GameObject SuckerDrone() {
		GameObject go = Flyer<DroneController>("Drone_Suck", false);
		GameObject drain = Obj("Drain", go);
		drain.layer = Layer("Grabber");
		// A trigger sphere of radius 4 on Grabber, larger than the drone's 1.5 body, which carries
		// the energy drain.
		Sphere(drain, 4f, true);
		drain.AddComponent<DrainEnergy>();
		return go;
	}

	static GameObject GroundEnemy<T>(string name, bool turret) where T : GroundControllerTD {
		GameObject go = Enemy(name, "Enemy");
		go.AddComponent<T>();
		go.AddComponent<NavMeshAgent>().speed = 20f;
		// Both ground units are 4 wide and 3 high, centred 1.5 up so they rest on their origin.
		// Tanks are 6 long, and the turretless tanker is 8.
		Box(go, new Vector3(4f, 3f, turret ? 6f : 8f), new Vector3(0f, 1.5f, 0f), false);
		Shootable(go, 20f);
		// Nested parts give the gun a position of (0, 2.5, 4) relative to the tank.
		if (turret) Obj("Gun", Obj("barrel", Obj("turret", Obj("body", go, 0f, 1.5f, 0f), 0f, 1f, 0f), 0f, 0f, 1f), 0f, 0f, 3f);
		return go;
	}

	static GameObject EnemyMissile() {
		GameObject go = Prefab("EnemyMissile", Layer("EnemyMissile"), "Enemy");
		go.AddComponent<EnemyProjectileController>();
		go.AddComponent<EnemyProjectileCollider>();
		go.AddComponent<Rigidbody>().useGravity = false;
		Sphere(go, 1f, false);
		Shootable(go, 5f);
		// Enemy missiles hit for 25. They are also shootable, with 5 HP.
		go.GetComponent<EnemyItem>().DMG = 25f;
		GameObject smoke = Obj("Smoke", go);
		ConfigurableSmoketrail trail = smoke.AddComponent<ConfigurableSmoketrail>();
		trail.stationarySmokeParticles = Particles(smoke, "StationarySmoke", true);
		trail.movingSmokeParticles = Particles(smoke, "MovingSmoke", true);
		trail.sparkParticles = Particles(smoke, "Sparks", true);
		trail.fireTrail = Obj("FireTrail", smoke).AddComponent<TrailRenderer>();
		trail.glow = Obj("Glow", smoke);
		return go;
	}

	static GameObject Bomb() {
		GameObject go = Prefab("BomberBomb", 0, "Enemy");
		go.AddComponent<BombController>();
		EnemyItem item = go.AddComponent<EnemyItem>();
		// Bombs hit for 30. They are not made shootable, and their rigidbody keeps gravity so they
		// fall.
		item.DMG = 30f;
		go.AddComponent<Rigidbody>();
		Sphere(go, 0.5f, false);
		return go;
	}

	static GameObject PlasmaBall(string name, bool drone) {
		GameObject go = Prefab(name, 0, "Untagged");
		// The drone version creates a BallProjectileController. The assignment compiles because
		// that class derives from DroneProjectileController.
		DroneProjectileController shot = drone ? go.AddComponent<BallProjectileController>() : go.AddComponent<DroneProjectileController>();
		shot.speed = 40f;
		if (drone) {
			// The cast holds because, when drone is true, shot was created as a
			// BallProjectileController on the line above.
			BallProjectileController ball = (BallProjectileController)shot;
			ball.ballTransform = Obj("Ball", go).transform;
			ball.ballRenderer = Paint(ball.ballTransform.gameObject, Color.blue);
			ball.haloRenderer = Paint(Obj("Halo", go), Color.white);
			ball.endBallColor = Color.red;
			ball.endHaloColor = Color.yellow;
			ball.spinSpeed = 90f;
		}
		go.AddComponent<Rigidbody>().useGravity = false;
		Sphere(go, 0.3f, false);
		return go;
	}

	static GameObject Explosion(string name) {
		GameObject go = Prefab(name, Layer("VolumeExplosion"), "Untagged");
		go.AddComponent<ExplosionController>().lifespan = 2f;
		go.AddComponent<ParticleSystem>();
		go.AddComponent<AudioSourcePro>();
		// A trigger sphere of radius 3 with a kinematic rigidbody, so trigger contacts are
		// reported without the explosion being pushed around. Each explosion's lifespan is 2
		// seconds.
		Sphere(go, 3f, true);
		go.AddComponent<Rigidbody>().isKinematic = true;
		return go;
	}

	static GameObject Shot<T>(string name, float radius, string tag) where T : MonoBehaviour {
		GameObject go = Prefab(name, Layer("Missile"), tag);
		go.AddComponent<T>();
		// Gravity is off, so shots fly straight unless their controller steers them.
		go.AddComponent<Rigidbody>().useGravity = false;
		Sphere(go, radius, false);
		return go;
	}

	/// <summary>A building: its structure, a solid box (layer Structure, tag Active), a repair cost and a highlight.</summary>
	static T Building<T>(GameObject go) where T : PlayerStructure {
		go.layer = Layer("Structure");
		// The Active tag and Structure layer set here are shared by batteries in the scene and by
		// pooled buildings.
		go.tag = "Active";
		T structure = go.AddComponent<T>();
		go.AddComponent<StructureItem>();
		// A 6-unit cube centred 3 up, so the building stands on its origin. Tower guns are mounted
		// at its top, y 6.
		Box(go, new Vector3(6f, 6f, 6f), new Vector3(0f, 3f, 0f), false);
		// StructureCollider points back to the structure that owns the box.
		go.AddComponent<StructureCollider>().ps = structure;
		structure.highlightParticles = Particles(go, "Highlight", false);
		return structure;
	}

	static GameObject Structure<T>(string name) where T : PlayerStructure {
		// Pooled buildings start on layer 0 untagged, then Building switches them to Structure and
		// Active.
		GameObject go = Prefab(name, 0, "Untagged");
		Building<T>(go);
		return go;
	}

	static GameObject Tower<T>(string name, int level) where T : PlayerStructure {
		GameObject go = Structure<T>(name);
		go.GetComponent<T>().structureLevel = level;
		bool laser = typeof(T) == typeof(LaserStructure);
		// Both tower kinds share the gun at the cube's top, a muzzle flash 2 ahead of it, 3
		// seconds of shooting and 2 of cooldown. Only the gun tower's flash starts inactive.
		GameObject gun = Obj("Gun", go, 0f, 6f, 0f);
		GameObject flash = Obj("MuzzleFlash", gun, 0f, 0f, 2f);
		if (laser) {
			LaserTowerController c = go.AddComponent<LaserTowerController>();
			c.gun = gun;
			c.muzzleFlash = flash;
			c.shootTime = 3f;
			c.coolDownTime = 2f;
			c.targetParticles = Particles(go, "TargetParticles", false).gameObject;
			go.AddComponent<LineRenderer>().enabled = false;
		} else {
			GunTowerController c = go.AddComponent<GunTowerController>();
			c.gun = gun;
			c.muzzleFlash = flash;
			c.shootTime = 3f;
			c.coolDownTime = 2f;
			flash.SetActive(false);
		}
		// Lasers are painted blue and guns green. ColorChanger gets that single renderer.
		go.AddComponent<ColorChanger>().meshRenderers = new MeshRenderer[] { Paint(go, laser ? Color.blue : Color.green) };
		GameObject range = Obj("Range", go);
		range.layer = Layer("Grabber");
		if (laser) {
			// Lasers detect in a sphere of radius 120. Guns detect in a flat box reaching 80 to
			// each side and 3 high, matching the 3-high ground enemies.
			Sphere(range, 120f, true);
			range.AddComponent<LaserAirEnemyCheck>();
		} else {
			Box(range, new Vector3(160f, 3f, 160f), new Vector3(0f, 1.5f, 0f), true);
			range.AddComponent<GroundEnemyCheck>();
		}
		return go;
	}

	static GameObject Refinery(string name, float multiplier) {
		GameObject go = Structure<RefineryStructure>(name);
		go.GetComponent<RefineryStructure>().multiplier = multiplier;
		return go;
	}

	static GameObject Power(string name, int extra) {
		GameObject go = Structure<PowerplantStructure>(name);
		go.GetComponent<PowerplantStructure>().extraMissiles = extra;
		return go;
	}

	// Shapes

	public static int Layer(string name) {
		return LayerMask.NameToLayer(name);
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		// The position is set after parenting, with world position not kept, so x, y and z are
		// local to the parent. With no parent they are world coordinates.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Child(GameObject parent, string name, params Type[] components) {
		// The component types are added as the object is created, which is how UI children get a
		// RectTransform.
		GameObject go = new GameObject(name, components);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static Material Mat(string name, Color color) {
		// Each call makes a new material on the Standard shader, named and coloured as given.
		return new Material(Shader.Find("Standard")) { name = name, color = color };
	}

	static MeshRenderer Paint(GameObject go, Color color) {
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		// The material is named after the object it paints, and set as the shared material.
		r.sharedMaterial = Mat(go.name, color);
		return r;
	}

	static TextMesh Label(GameObject parent, string name, string text) {
		GameObject go = Obj(name, parent);
		// The mesh renderer is added before the TextMesh, so the label has something to draw with.
		go.AddComponent<MeshRenderer>();
		TextMesh tm = go.AddComponent<TextMesh>();
		tm.text = text;
		return tm;
	}

	static Text UIText(GameObject parent, string name, string text) {
		Text t = Child(parent, name, typeof(RectTransform)).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static ParticleSystem Particles(GameObject parent, string name, bool active) {
		GameObject go = Obj(name, parent);
		ParticleSystem ps = go.AddComponent<ParticleSystem>();
		// Particles never start on their own. The active flag only decides whether the object
		// begins enabled.
		ps.playOnAwake = false;
		go.SetActive(active);
		return ps;
	}

	static void Box(GameObject go, Vector3 size, Vector3 center, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
	}

	static void Sphere(GameObject go, float radius, bool trigger) {
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.radius = radius;
		sphere.isTrigger = trigger;
	}
}
