/*
 * Runs the game as two layers of state. The outer layer is a mode (title, pre-start, gameplay,
 * help, game over), changed through SetMode; within gameplay there is a phase, changed through
 * SetPhase. A round is a chain of timed steps joined with Invoke: battle, then EndBattle leads
 * either to game over or to the next level. The next level brings a supply tanker landing and
 * takeoff, a money screen, a timed build phase, and back to battle. State lives in static fields
 * reached through a singleton set in Awake, so the static entry points need a GameManager in the
 * scene that has already woken. Update polls InputManager.tap and the base's state to move between
 * modes.
 */
using UnityEngine;
using DG.Tweening;

//GameManager - runs game on a state machine

public class GameManager : MonoBehaviour {
	static GameMode _mode = GameMode.Title;
		//for testing purposes, set specific state to start at
	static GamePhase _phase;
	/// <summary>
	/// Set in Awake; static methods such as SetPhase, BeginBoss and QuitToMain call instance code
	/// through it.
	/// </summary>
	static GameManager _singleton;
	static bool _paused;
	static bool _levelComplete;
	static bool _micOn;
	static bool _isCardboard;
	/// <summary>
	/// Activated when the tanker lands; its payload and payout feed the money screen before each
	/// build phase.
	/// </summary>
	public SupplyShipController supplyShip;
	public BossController bossShip;

	/// <summary>
	/// When set, a new game skips the first battle: the battery is damaged, money is set to 5000
	/// and the build phase starts straight away.
	/// </summary>
	public bool testBuild;
	/// <summary>
	/// Seconds given to the build countdown; when it runs out, EndBuild starts the next battle.
	/// </summary>
	public float buildPhaseLength = 120f;
	/// <summary>
	/// When set, every battle start also calls PlayerManager.SetLowHealth.
	/// </summary>
	public bool lowHealth;

	public static GameMode mode {
		get { return _mode; }
	}
	public static GamePhase phase {
		get { return _phase; }
	}
	public static bool paused {
		get { return _paused;}
	}
	public static bool levelComplete {
		get { return _levelComplete; }
		set { _levelComplete = value;}
	}
	public static bool isCardboard {
		get { return _isCardboard; }
	}
	public static bool micOn {
		get { return _micOn; }
	}

	void Awake() {
		_singleton = this;
		Application.targetFrameRate = 60;	//kind of stutteryish, but seems stable enough
		// A scene object named CardboardMain marks a Cardboard setup; this class only ever sets
		// the flag to true.
		GameObject cm = GameObject.Find("CardboardMain");
		if (cm != null) {
			_isCardboard = true;
		}
	}

	// Use this for initialization
	void Start () {
		// Preference defaults to 1; only a stored 0 turns off stereo VR, and only if the
		// CardboardMain object exists.
		int vrmode = PlayerPrefs.GetInt("vrmode", 1);
		if (vrmode == 0) {
			GameObject cm = GameObject.Find("CardboardMain");
			if (cm != null) {
				Cardboard c = cm.GetComponent<Cardboard>();
				c.VRModeEnabled = false;
			}
		}

		// Any nonzero speak_switch starts the microphone; the default 0 leaves it off.
		int speakMode = PlayerPrefs.GetInt("speak_switch", 0);
		if (speakMode != 0) {
			MicInput.StartMic();
			_micOn = true;
		} else {
			_micOn = false;
		}
		// Runs the full Title entry: pending invokes are cancelled, the cockpit is lowered and the
		// title screen is shown.
		SetMode(GameMode.Title);
		Shader.WarmupAllShaders();

		DOTween.Init();

	}

	private void Update() {
		switch (mode) {
		case GameMode.Gameplay:
			// During tanker takeoff a tap only hides the hover modal, and the base-destroyed check
			// is skipped for that phase.
			if (phase == GamePhase.TankerTakeoff) {
				if (InputManager.tap) {
					GUIManager.HideHoverModal();
				}
				break;
			}
			// SetMode stores GameOver at once, so this branch stops running on the next frame even
			// while the shutters are still closing.
			if (BaseManager.IsDestroyed()) {
				_levelComplete = false;
				SetMode (GameMode.GameOver, _levelComplete);
			}
			break;
		case GameMode.Help:
			break;
		case GameMode.Title:
			if (InputManager.tap) {
				SetMode (GameMode.PreStart);
			}
			break;
		case GameMode.GameOver:
			// Leaving game over resets the base and removes every enemy before the title screen
			// can start a new game.
			if (InputManager.tap) {
				SetMode (GameMode.Title);
				BaseManager.Initialize();
				EnemyManager.KillAll();

			}
			break;
		}
	}
	/// <summary>
	/// Runs the entry actions for the requested mode, then stores it; because storing comes last,
	/// handlers still read the previous mode through the mode property.
	/// </summary>
	private void SetMode(GameMode mode, bool option = false) {
		switch (mode) {
		case GameMode.Title:
			CancelInvoke();
			StopAllCoroutines();
			GUIManager.HideHoverModal();
			CockpitElevator.MoveToBottom();
			GUIManager.ShowTitle();
			break;
		case GameMode.Gameplay:
			StartGame();
			break;
		// Suicide is stored as GameOver and skips the shutters; it is reached from
		// ShowSuicideGameEnd after the white fade.
		case GameMode.Suicide:
			mode = GameMode.GameOver;
			GameOver(option, true);
			break;
		case GameMode.GameOver:
			GameOver(option);
			break;
		case GameMode.Help:
			GUIManager.ShowHelp();
			break;
		// Paused only records the mode; Pause is what changes the time scale.
		case GameMode.Paused:
			break;
		case GameMode.PreStart:
			// PreStart only starts the elevator; gameplay begins when StartGameplay is called.
			CockpitElevator.ElevatorStart();
			break;
		}

		_mode = mode;
	}

	/// <summary>
	/// Beams are stopped on every phase change, and the new phase is stored before its handler runs,
	/// so a phase the handler sets in turn stands.
	/// </summary>
	public static void SetPhase(GamePhase phase) {
		//do some common clean up on entering new phase
		BeamManager.Stop();
		_phase = phase;

		// EndBattle, TankerLanding and TankerTakeoff hand off to instance methods through the
		// singleton; the other phases only change the stored value.
		switch (phase) {
		case GamePhase.EndBattle:
			_singleton.EndBattle();
			break;
		case GamePhase.Build:
			TalrarexCrosshair3D.SetReticle((int)TalrarexCrosshair3D.ReticleType._3Dsolid);
			break;
		case GamePhase.PreBuild:
			break;
		case GamePhase.TankerLanding:
			_singleton.BeginTanker();
			break;
		case GamePhase.TankerTakeoff:
			_singleton.BeginTakeoff();
			break;
		case GamePhase.GameOver:
			break;
		}
	}

	public enum GameMode {
		Title,
		Gameplay,
		Paused,
		GameOver,
		Help,
		PreStart,
		Suicide
	}

	public enum GamePhase {
		Battle,
		Build,
		GameOver,
		PreBattle,
		PreBuild,
		EndBattle,
		EndBuild,
		TankerLanding,
		TankerTakeoff,
		BossEntrance
	}


	/// <summary>
	/// Enters PreBattle and shows the incoming alert at once; StartNewGame follows 3 seconds later.
	/// </summary>
	private void StartGame() {

		PlayerManager.SetWeapon(PlayerManager.WeaponType.Beam);
		GUIManager.HideHoverModal();
		CockpitConsoleRadar.SetMode(CockpitConsoleRadar.RadarModes.Battle);
		CockpitConsoleRadar.IncomingAlert();
		// Invoke finds the method by its name string, so renaming StartNewGame or any other
		// invoked method breaks the chain without a compile error.
		Invoke("StartNewGame", 3f);
		SetPhase(GamePhase.PreBattle);
	}

	private void StartNewGame() {

		StatTracker.ResetStats();

		// Build-test path: the battery is damaged and the player gets 5000 so there is something
		// to repair and money to spend.
		if (testBuild) {
			BaseManager.DamageBattery();
			PlayerManager.SetMoney(5000);
			StartBuild ();
		} else {
			PlayerManager.SetMoney(0);
			StartBattle ();
		}
		
	}

	/// <summary>
	/// Called when the build countdown ends: it resets for battle, enters PreBattle with the alert,
	/// and calls StartBattle after 3 seconds.
	/// </summary>
	private void BeginBattlePhase() {
		BaseManager.ResetForBattle();
		GUIManager.HideModal();
		GUIManager.HideHoverModal();
		PlayerManager.Reset();
		PlayerManager.Reload();
				CockpitConsoleShield.UpdateEnergy(PlayerManager.curHP);
		BaseManager.UnhoverAll();
		SetPhase(GamePhase.PreBattle);

		CockpitConsoleRadar.SetMode(CockpitConsoleRadar.RadarModes.Battle);
		CockpitConsoleRadar.BattleRadar();
		CockpitConsoleRadar.IncomingAlert();
		Invoke("StartBattle", 3f);
	}

	/// <summary>
	/// Repeats the resets done in BeginBattlePhase, because the first battle of a game comes
	/// straight from StartNewGame and does not pass through it.
	/// </summary>
	private void StartBattle() {
		BaseManager.ResetForBattle();
		PlayerManager.Reset();
		PlayerManager.Reload();
		CockpitConsoleShield.UpdateEnergy(PlayerManager.curHP);
		
		GUIManager.HideScreen();
		EnergyConsole.ShowEnergyScreen();
		CockpitConsoleRadar.SetMode(CockpitConsoleRadar.RadarModes.Battle);
		CockpitConsoleRadar.BattleRadar();
		EnergyConsole.UpdateEnergy();
		CockpitConsoleShield.UpdateEnergy(PlayerManager.curHP);

		PlayerManager.SetWeapon(PlayerManager.WeaponType.Beam);
		
		//actually start the game here!!
		EnemyManager.StartGame();
		SetPhase(GamePhase.Battle);
		if (lowHealth) {
			PlayerManager.SetLowHealth();
		}
	}
	/// <summary>
	/// Runs when the phase is set to EndBattle. A destroyed base ends the game as failed first.
	/// Otherwise, with numLevels 3, finishing level 2 sets level 3 and lands the tanker, while
	/// finishing level 3 ends the game as complete.
	/// </summary>
	private void EndBattle() {
		//figure out what level we're supposed to have just completed - is it different from the current level?
		if (BaseManager.IsDestroyed()) {
			_levelComplete = false;
			SetMode(GameMode.GameOver, _levelComplete);
			return;
		}

		if (EnemyManager.level >= EnemyManager.numLevels) {
			_levelComplete = true;
			SetMode(GameMode.GameOver, _levelComplete);
		} else {
			EnemyManager.SetLevel(EnemyManager.level + 1);
			SetPhase (GamePhase.TankerLanding);
		}
	}


	void BeginTanker() {

		supplyShip.gameObject.SetActive(true);
		supplyShip.StartLanding();
		CockpitConsoleRadar.SetMode(CockpitConsoleRadar.RadarModes.Landing);
	}

	void BeginTakeoff() {
		supplyShip.StartTakeoff();
		// The chain from takeoff to building runs 3 s to the money screen, 2 s to BeginBuild, then
		// 3 s to StartBuild: about 8 seconds in all.
		Invoke ("StartMoney", 3f);
	}

	/// <summary>
	/// Uses the singleton's boss ship, so it needs that field assigned.
	/// </summary>
	public static void BeginBoss() {
		//startArrival drops the boss ship off by tween for now, if we want the boss to follow some random path, we could still update it here.
		_singleton.bossShip.StartArrival();
		CockpitConsoleRadar.SetMode(CockpitConsoleRadar.RadarModes.Boss);
	}

	public static void StartSuicideTimer() {
		Debug.Log ("SUICIDE SOON");
		// NuclearBlast runs 5 seconds later; its 5-second white fade then ends in
		// ShowSuicideGameEnd, so the end screen comes about 10 seconds after this call.
		_singleton.Invoke("NuclearBlast", 5f);
	}

	public void NuclearBlast() {
		Debug.Log ("BLAST!");
		bossShip.StartDestruction();
		SetPhase (GamePhase.GameOver);		//why not?
		levelComplete = true;
		FadeManager.StartFade (Color.white, 5f, ShowSuicideGameEnd);
	}

	public static void StartHelp() {		//this is called in the help screen that appears when you do ANY action before starting a game
		_singleton.SetMode (GameMode.Help);
	}




	void StartMoney() {
		GUIManager.ShowMoney((int) supplyShip.payload, supplyShip.payout);
		Invoke ("BeginBuild", 2f);
	}

	void BeginBuild() {
		BaseManager.EmptyBatteries();
		BaseManager.EnableEmptiesForConstruction();
		GUIManager.HideHoverModal();
		GUIManager.ShowHoverModal("build", "Look at structure to highlight. Tap to repair, build, or upgrade.", null);
		Invoke ("StartBuild", 3f);
	}

	void StartBuild() {
		BaseManager.EnableAllColliders();
		GUIManager.HideScreen();
		SetPhase(GamePhase.Build);
		EnergyConsole.ShowMoneyScreen();
		// EndBuild is the countdown's callback and closes the build-battle loop.
		GUIManager.StartCountdown(buildPhaseLength, EndBuild);
	}

	void EndBuild() {
		BeginBattlePhase();
	}

	public static void RestartGame() {
		// The shutters close before QuitToMain runs.
		FadeManager.StartShutters(ExecuteRestart);
	}

	public static void ExecuteRestart() {
		QuitToMain();
	}


	/// <summary>
	/// Clears the game at once and stores the result, then runs ExecuteGameOver either directly or
	/// once the shutters have closed.
	/// </summary>
	public static void GameOver(bool lc, bool noShutters=false) {
		EnemyManager.ClearGame();
		_levelComplete = lc;
		if (noShutters) {
			ExecuteGameOver();
		} else {
			FadeManager.StartShutters (ExecuteGameOver);
		}

	}

	/// <summary>
	/// Sets _mode directly instead of through SetMode, so no mode entry actions run a second time.
	/// </summary>
	public static void ExecuteGameOver() {
		CockpitElevator.MoveToBottom();
		EnemyManager.KillAll();
		EnemyManager.ClearGame();
		
		CockpitConsoleRadar.SetMode(CockpitConsoleRadar.RadarModes.Battle);
		CockpitConsoleRadar.BattleRadar();
		SetPhase(GamePhase.GameOver);
			GUIManager.ShowGameOvercockpit (_levelComplete);
			_mode = GameMode.GameOver;
	}

	 void EndSuicide() {
		SetMode(GameMode.Suicide, _levelComplete);
	}

	void EndGameOver() {
		SetMode(GameMode.GameOver, _levelComplete);
	}

	/// <summary>
	/// Hides the boss and switches to the suicide game over while the screen is still white, then
	/// fades back in over 1 second.
	/// </summary>
	void ShowSuicideGameEnd() {
		EnemyManager.KillAll();
		bossShip.gameObject.SetActive(false);
		EndSuicide();
		FadeManager.FadeToClear (1f, null);
	}


	/// <summary>
	/// Fades to clear over 1 second, and only then enters game over with the stored result.
	/// </summary>
	void ShowGameOver() {
		EnemyManager.KillAll();
		bossShip.gameObject.SetActive(false);
		FadeManager.FadeToClear (1f, EndGameOver);
	}

	/// <summary>
	/// A time scale of 0 freezes scaled time, including pending Invoke calls, until Pause(false)
	/// restores 1.
	/// </summary>
	public static void Pause(bool paused) {
		_paused = paused;
		if (_paused) {
			Time.timeScale = 0f;
		} else {
			Time.timeScale = 1f;
		}
	}

	/// <summary>
	/// SetMode(Title) cancels pending invokes, so no delayed step of the round can fire after this;
	/// the player and base are reset afterwards.
	/// </summary>
	public static void QuitToMain() {
		EnemyManager.KillAll();
		EnemyManager.ClearGame();
		CockpitConsoleRadar.SetMode(CockpitConsoleRadar.RadarModes.Battle);
		CockpitConsoleRadar.BattleRadar();
		SetPhase(GamePhase.GameOver);
		_singleton.bossShip.gameObject.SetActive(false);
		_singleton.StopAllCoroutines();
		_singleton.SetMode(GameMode.Title);
		PlayerManager.Reset();
		CockpitConsoleShield.UpdateEnergy(PlayerManager.curHP);
		BaseManager.Initialize();
	}

	public static void StartGameplay() {
		_singleton.SetMode(GameMode.Gameplay);
	}
}
