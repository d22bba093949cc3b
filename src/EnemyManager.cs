/*
 * Runs the enemy attack for the current level. Awake gathers the player's structures on three
 * sides and picks the level's attack sequence. Once StartGame activates the game and GameManager
 * is in Gameplay mode, Update launches the next wave each time the current delay has passed, and
 * ends the battle when the sequence reports the attack over and no missiles, pooled enemies or
 * boss remain. ParseAttackWave routes each wave to missile, air, ground or boss starters, which
 * take objects from the Enemies pool. State is static and reached through the instance stored in
 * Awake, so Awake must run before the static methods.
 */
using UnityEngine;
using PathologicalGames;

/// <summary>
/// Holds the target point and wave side of one launched missile; LaunchMissile returns it so the
/// next missile of a pickOneTarget wave can reuse the point.
/// </summary>
public class AttackPositions
{
    public Vector3 targetPos;
    public AttackWave.AttackSide side;
}

public class EnemyManager : MonoBehaviour 
{
    public Battle battleObject;
    public GameObject topWall;

    /// <summary>
    /// Player structures per side, with index 0 left, 1 front and 2 right, filled in Awake from the
    /// children of LeftBase, FrontBase and RightBase.
    /// </summary>
    private static PlayerStructure[][] _structures = null;
    /// <summary>
    /// Set in Awake; static members that read battleObject or topWall go through it.
    /// </summary>
    private static EnemyManager _singleton;
    private static float _lastLaunch;
    /// <summary>
    /// This is a delay measured from _lastLaunch, not an absolute time: first the sequence's
    /// startDelay, then each launched wave's attackLength.
    /// </summary>
    private static float _nextLaunchTime;
    /// <summary>
    /// Raised by LaunchMissile and lowered by DeactivateMissile; it must be 0 for the landing zone
    /// to count as clear.
    /// </summary>
    private static int _activeMissiles;
    private static bool _attacking;
    private static int _level;
    private static bool _activeGame;
    private static bool _bossActive;
    /// <summary>
    /// Set by StartAttack; GetBattleTime counts down from it.
    /// </summary>
    private static float _startTimestamp;
    private static AttackSequence _currentAttackSequence;

    void Awake()
    {
        _singleton = this;
        _structures = new PlayerStructure[3][];
        _level = 0;

        GameObject leftstructure = GameObject.Find("LeftBase");
        _structures[0] = leftstructure.GetComponentsInChildren<PlayerStructure>();
        GameObject frontstructure = GameObject.Find("FrontBase");
        _structures[1] = frontstructure.GetComponentsInChildren<PlayerStructure>();
        GameObject rightstructure = GameObject.Find("RightBase");
        _structures[2] = rightstructure.GetComponentsInChildren<PlayerStructure>();
        // Starts on level 0; StartGame sets _lastLaunch and _nextLaunchTime again.
        _currentAttackSequence = battleObject.attackSequences[_level];
        _lastLaunch = Time.time;
        _nextLaunchTime = _currentAttackSequence.startDelay;
        _level = 0;
        // Update does nothing until StartGame sets this.
        _activeGame = false;
    }

    void Update()
    {
        if (_activeGame == false)
        {
            return;
        }

        if (GameManager.mode != GameManager.GameMode.Gameplay)
        {
            return;
        }

        // This holds when all waves are launched but enemies, missiles or the boss are still
        // present.
        if (_currentAttackSequence.IsAttackOver() == true && IsLZClear() == false)
        {
            CockpitConsoleRadar.LZClearMode();
        }

        // This is checked before _attacking. The battle ends only once, because EndBattle clears
        // _activeGame and Update then returns early.
        if (IsAttackSequenceOver() == true)
        {
            EndBattle();
            return;
        }

        if (_attacking == false)
        {
            return;
        }

        if (_currentAttackSequence.IsAttackOver() == true)
        {
            return;
        }

        // Example: with startDelay 3, the first wave launches 3 s after StartGame; if that wave's
        // attackLength is 5, the next one follows 5 s later.
        if (Time.time - _lastLaunch >= _nextLaunchTime)
        {
            AttackWave w = _currentAttackSequence.GetNextWave();
            _nextLaunchTime = w.attackLength;
            _lastLaunch = Time.time;
            ParseAttackWave(w);
        }
    }

    public void ParseAttackWave(AttackWave w)
    {
        // A wave with a unit array spawns that column of ground units and ignores attackType.
        if (w.unitArray != null && w.unitArray.Length > 0)
        {
            SpawnUnitArray(w);
            return;
        }

        switch (w.attackType)
        {
            case AttackWave.AttackType.ICBM:
                {
                    AttackPositions mostRecentPos = null;
                    for (int i = 0; i < w.numAttacks; i++)
                    {
                        // Without pickOneTarget, each missile picks its own target. With it, every
                        // missile after the first reuses the previous missile's point, and a
                        // failed launch returns null, so the next missile picks afresh.
                        if(w.pickOneTarget == false)
                        {
                            mostRecentPos = null;
                        }
                        mostRecentPos = LaunchMissile(MissileType.Normal, w.side, mostRecentPos);
                    }
                }
                break;
            case AttackWave.AttackType.Drone:
                // Air waves without a flight path take a random path from a group per type: 0
                // Drone, 1 SuckerDrone, 2 ShooterDrone, 3 Bomber and 4 Fighter.
                if (w.flightPath == null)
                {
                    StartAirEnemy(BaseManager.GetRandomPath(0), w);
                }
                else
                {
                    StartAirEnemy(w.flightPath, w);
                }
                break;
			case AttackWave.AttackType.Tank:
				{
					// Single ground units spawn at the spawn point with no offset, and their
					// returned length is not used.
					StartGroundEnemy(BaseManager.GetEnemySpawnPoint(), w.attackType, new Vector3());
				}
				break;
            case AttackWave.AttackType.EnergyTank:
            case AttackWave.AttackType.Shielder:
            case AttackWave.AttackType.Mecha:
            case AttackWave.AttackType.Commando:
            {
                StartGroundEnemy(BaseManager.GetEnemySpawnPoint(), w.attackType, new Vector3());
            }
			break;
            case AttackWave.AttackType.Boss:
                {
                    StartBoss();
                }
                break;
            case AttackWave.AttackType.ShooterDrone:
                if (w.flightPath == null)
                {
                    StartAirEnemy(BaseManager.GetRandomPath(2), w);
                }
                else
                {
                    StartAirEnemy(w.flightPath, w);
                }
                break;
            case AttackWave.AttackType.SuckerDrone:
                if (w.flightPath == null)
                {
                    StartAirEnemy(BaseManager.GetRandomPath(1), w);
                }
                else
                {
                    StartAirEnemy(w.flightPath, w);
                }
                break;
            case AttackWave.AttackType.Bomber:
                if (w.flightPath == null)
                {
                    StartAirEnemy(BaseManager.GetRandomPath(3), w);
                }
                else
                {
                    StartAirEnemy(w.flightPath, w);
                }
                break;
            case AttackWave.AttackType.Fighter:
                if (w.flightPath == null)
                {
                    StartAirEnemy(BaseManager.GetRandomPath(4), w);
                }
                else
                {
                    StartAirEnemy(w.flightPath, w);
                }
                break;
        }
    }

    public void SpawnUnitArray(AttackWave w)
    {
        // All units share one spawn point and stand in a column behind it, each pushed back along
        // spawn.forward by the lengths of those before it plus 10 per unit.
        Transform spawn = BaseManager.GetEnemySpawnPoint();
        float offset = 0.0f;

        for (int i = 0; i < w.unitArray.Length; i++)
        {
            // Example: lengths 8 and 6 place the units at offsets 0, 18 and 34; a type that spawns
            // nothing adds only the 10.
            offset += StartGroundEnemy(spawn, w.unitArray[i], spawn.forward * offset);
            offset += 10;
        }
    }
	
	public static bool	SetLevel(int level)
	{
        // The level is stored even when it is out of range; in that case the current sequence is
        // kept and false is returned.
        _level = level;
        if (_level >= _singleton.battleObject.attackSequences.Length)
        {
            return false;
        }
        _currentAttackSequence = _singleton.battleObject.attackSequences[_level];
        return true;
	}

	public static void ClearGame()
	{
        // Resets the sequence being left before switching to level 0.
        _currentAttackSequence.Reset();
		SetLevel(0);
		_attacking = false;
        _activeGame = false;
        _bossActive = false;
	}

	public static void StartGame()
	{
        _currentAttackSequence.Reset();
        _activeGame = true;
        // Restarts the launch clock so the first wave waits startDelay from now.
        _lastLaunch = Time.time;
        _nextLaunchTime = _currentAttackSequence.startDelay;
        _bossActive = false;
        StartAttack();
	}

	public static void EndBattle()
	{
		_attacking = false;

		GameManager.SetPhase (GameManager.GamePhase.EndBattle);

		_activeGame = false;
	}

	public static bool NextLevel()
	{
		// Returns false once past the last sequence, leaving _level one beyond it.
		return SetLevel(_level + 1);
	}

    public static void StartAttack()
    {
        _currentAttackSequence.Reset();
        _nextLaunchTime = _currentAttackSequence.startDelay;
        _attacking = true;
        _startTimestamp = Time.time;
    }

	public static SWS.PathManager GetFlightPath(int pathNum = 3)
	{
		// -1 picks a random path from group 0; any other number is passed with 0 to
		// BaseManager.GetPath.
		if(pathNum == -1) {
			return BaseManager.GetRandomPath(0);
		} else {
			return BaseManager.GetPath(pathNum, 0);
		}
	}

	public static Vector3 GetTargetPoint(int side, bool alive = false)
	{
        int attempts = 0;
        // This makes at most four random picks, with attempts 1 to 4. When alive is false, the
        // first pick is returned. When alive is true, a point is returned only if a picked
        // structure is alive; otherwise the result is Vector3.zero.
        while (++attempts < 5)
        {
            int index = Random.Range(0, _structures[side].Length);
            if ((alive == false) || (_structures[side][index].isAlive == true))
            {
                return _structures[side][index].transform.position;
            }
        }
        return Vector3.zero;
	}

	private static Vector3 GetStartPoint(int side)
	{
		// Picks a random structure on the side, living or not, and lifts its position to the top
		// wall's height, so the missile starts above that side.
		Vector3 start = GetTargetPoint(side);
        start.y = _singleton.topWall.transform.position.y;
        return start;
	}

	public static void DeactivateMissile()
	{
		// Clamped at 0 so extra deactivations cannot drive the count negative.
		if(--_activeMissiles < 0) {
			_activeMissiles = 0;
		}
	}

	public static void StartAirEnemy(SWS.PathManager path, AttackWave w)
	{
		// Drone and ShooterDrone both spawn Drone_Shoot; other types spawn nothing here.
		switch (w.attackType)
		{
            case AttackWave.AttackType.Drone:
                StartShooterDrone(path);
                break;
            case AttackWave.AttackType.ShooterDrone:
				StartShooterDrone(path);
				break;
			case AttackWave.AttackType.SuckerDrone:
				StartSuckerDrone(path);
				break;
			case AttackWave.AttackType.Bomber:
				StartBomber(path);
				break;
			case AttackWave.AttackType.Fighter:
				StartFighter(path);
				break;
		}
	}

	public static float StartGroundEnemy(Transform position, AttackWave.AttackType t, Vector3 offset)
	{
		// Returns the spawned unit's length along z for column spacing, or 0 when nothing is
		// spawned.
		switch (t)
		{
			case AttackWave.AttackType.Tank:
				return StartTank(position, offset);
            case AttackWave.AttackType.EnergyTank:
                return StartEnergyTank(position, offset);
			default:
				return 0.0f;
		}
	}

	private static void StartShooterDrone(SWS.PathManager path)
	{
		Transform trans = PoolManager.Pools["Enemies"].Spawn("Drone_Shoot");
		// A null from the pool skips this unit.
		if(trans == null) {
			return;
		}
		trans.GetComponent<SWS.splineMoveMessagesD>().pathContainer = path;
		trans.GetComponent<SWS.splineMoveMessagesD>().StartMove();
	}

	private static void StartBomber(SWS.PathManager path)
	{
		Transform trans = PoolManager.Pools["Enemies"].Spawn("Bomber");
		if(trans == null) {
			return;
		}
		trans.GetComponent<SWS.splineMoveMessagesD>().pathContainer = path;
		trans.GetComponent<SWS.splineMoveMessagesD>().StartMove();
	}

	private static void StartFighter(SWS.PathManager path)
	{
		Transform trans = PoolManager.Pools["Enemies"].Spawn("Fighter");
		if(trans == null) {
			return;
		}
		trans.GetComponent<SWS.splineMoveMessagesD>().pathContainer = path;
		trans.GetComponent<SWS.splineMoveMessagesD>().StartMove();
	}

	private static void StartSuckerDrone(SWS.PathManager path)
	{
		Transform trans = PoolManager.Pools["Enemies"].Spawn("Drone_Suck");
		if(trans == null) {
			return;
		}
		trans.GetComponent<SWS.splineMoveMessagesD>().pathContainer = path;
		trans.GetComponent<SWS.splineMoveMessagesD>().StartMove();
	}

    private static float StartEnergyTank(Transform t, Vector3 offset)
    {
        Transform trans = PoolManager.Pools["Enemies"].Spawn("Tanker_Sucker");
        if (trans == null)
        {
            return 0.0f;
        }

        // The unit is placed behind the spawn point by the column offset and faces the same way.
        trans.transform.position = t.position;
        trans.transform.position -= offset;
        trans.transform.rotation = t.rotation;
        GroundControllerTD gc = trans.GetComponent<GroundControllerTD>();
        // Lets SetDestination avoid sending the unit to its own spawn point.
        gc.spawnPoint = t;
        gc.SetPosition(trans.transform.position);
        // This is the size of the collider bounds along world z; SpawnUnitArray uses it to space
        // the column.
        return trans.gameObject.GetComponent<Collider>().bounds.size.z;
    }

	private static float StartTank(Transform t, Vector3 offset)
	{
		Transform trans = PoolManager.Pools["Enemies"].Spawn("Tank");
		if (trans == null) {
			return 0.0f;
		}

        trans.transform.position = t.position;
        trans.transform.position -= offset;
		trans.transform.rotation = t.rotation;
        TankController tc = trans.GetComponent<TankController>();
		tc.spawnPoint = t;
		tc.SetPosition(trans.transform.position);
        return trans.gameObject.GetComponent<Collider>().bounds.size.z;
	}

	public void StartBoss()
	{
        // Only ClearGame and StartGame clear this flag, so the landing zone stays unclear for the
        // rest of the battle.
        _bossActive = true;
        GameManager.BeginBoss();
	}

    public enum MissileType
    {
        Normal,
    };

    public static AttackPositions LaunchMissile(MissileType mType, AttackWave.AttackSide side, AttackPositions ap=null)
    {
        // Returns null when no side has a living structure or the pool provides nothing.
        if (IsTotallyDestroyed() == true)
        {
            return null;
        }
        Transform missileTransform = PoolManager.Pools["Enemies"].Spawn("EnemyMissile");
		if(missileTransform == null) {
			return null;
		}
		EnemyProjectileController missile = missileTransform.gameObject.GetComponent<EnemyProjectileController>();
        int sideIndex = Random.Range(0,3);
        switch (side)
        {
            case AttackWave.AttackSide.Left:
                sideIndex = 0;
                break;
            case AttackWave.AttackSide.Front:
                sideIndex = 1;
                break;
            case AttackWave.AttackSide.Right:
                sideIndex = 2;
                break;
            case AttackWave.AttackSide.Populated:
                sideIndex = Random.Range(0,3);
                // This loop ends because IsTotallyDestroyed returned false, so at least one side
                // still has a living structure.
                while (IsSideDestroyed(sideIndex) == true)
                {
                    sideIndex = Random.Range(0, 3);
                }
                break;
            default:
                sideIndex = Random.Range(0,3); 
                break;
        }
		// A shared target keeps its own point, but the start point is still taken from sideIndex.
		if(ap != null) {
			missile.targetPoint = ap.targetPos;
		} else {
			missile.targetPoint = GetTargetPoint(sideIndex);
		}
        missile.transform.position = GetStartPoint(sideIndex);
		missile.StartMissile();
        _lastLaunch = Time.time;
        ++_activeMissiles;
        // The returned side is the wave's setting, not the resolved sideIndex.
        return new AttackPositions(){side = side, targetPos = missile.targetPoint};
    }

    static private bool IsTotallyDestroyed()
    {
        for (int i = 0; i < 3; i++)
        {
            if (IsSideDestroyed(i) == false)
            {
                return false;
            }
        }
        return true;
    }

	static private bool IsSideDestroyed(int side)
	{
		// A side with no structures counts as destroyed.
		foreach(PlayerStructure ps in _structures[side])
        {
            if (ps.isAlive == true)
            {
                return false;
            }
        }
        return true;
	}

    static private bool IsLZClear()
    {
        // The landing zone is clear only when no missiles are counted, the Enemies pool reports a
        // count of 0 and no boss is active.
        if (_activeMissiles != 0)
        {
            return false;
        }
        if (PoolManager.Pools["Enemies"].Count != 0)
        {
            return false;
        }
        if (_bossActive == true)
        {
            return false;
        }
        return true;
    }

    static private bool IsAttackSequenceOver()
    {
        // The sequence must report the attack over and the landing zone must be clear.
        if (_currentAttackSequence.IsAttackOver() == false)
        {
            return false;
        }
        return IsLZClear();
    }

	public static void KillAll()
	{
        // Despawns everything in the Missiles, Enemies, Explosions and FX pools.
        TalrarexUtils.DespawnAll("Missiles");
        TalrarexUtils.DespawnAll("Enemies");
        TalrarexUtils.DespawnAll("Explosions");
        TalrarexUtils.DespawnAll("FX");
	}

	public static int level
	{
		get {return _level;}
	}

    public static float GetBattleTime()
    {
        // Returns 0 unless the game is attacking, active and in the Battle phase.
        if (_attacking == false)
        {
            return 0.0f;
        }
        if (_activeGame == false)
        {
            return 0.0f;
        }
        if (GameManager.phase != GameManager.GamePhase.Battle)
        {
            return 0.0f;
        }
        // Example: a 120 s sequence leaves 75 s at 45 s after StartAttack; at 130 s the result is
        // clamped to 0.
        float elapsedTime = Time.time - _startTimestamp;
        float sequenceLength = _currentAttackSequence.GetSequenceLength();
        float timeLeft = sequenceLength - elapsedTime;
        if(timeLeft < 0)
        {
            timeLeft = 0;
        }
        return timeLeft;
    }

    public static int numLevels
    {
        get
        {
            return _singleton.battleObject.SequenceCount();
        }
    }
}
