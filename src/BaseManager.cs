/*
 * Keeps the player base's shared state in static fields: structures, empty build slots, batteries,
 * enemy spawn and end points, and enemy paths grouped by type, all gathered in Awake from this
 * object's children and from four named path groups. Collider helpers switch isTrigger on
 * structures and slots between building and battle. ResetForBattle counts live batteries, records
 * total capacity and tweens the energy figure up over three seconds. Energy, damage, beam cooldown
 * and path lookups are read through static members that reach the last instance to run Awake.
 * Awake must run before any static call, since the arrays stay null until then.
 */
using UnityEngine;
using SWS;
using PathologicalGames;
using DG.Tweening;

public class BaseManager : MonoBehaviour {
    // Singleton
    private static BaseManager _singleton = null;

    /// <summary>
    /// Filled once in Awake from this object's children; every static loop below walks these and
    /// throws if called before Awake.
    /// </summary>
    private static PlayerStructure[] _structures;
    private static EmptyStructure[] _empties;
    private static BatteryStructure[] _batteries;

    /// <summary>
    /// _paths holds this object's own child paths (type 0); the four typed arrays come from
    /// separately named scene objects and back types 1 to 4 in GetRandomPath and GetPath.
    /// </summary>
    private static PathManager[] _paths;
    private static PathManager[] _suckerPaths;
    private static PathManager[] _shooterPaths;
    private static PathManager[] _bomberPaths;
    private static PathManager[] _fighterPaths;

    private static EnemySpawnPoint[] _enemyStarts;
    private static EnemyEndPoint[] _enemyEnds;

    /// <summary>
    /// Running sum of AddDamage calls, set back to zero only by Initialize.
    /// </summary>
    private static float _damageSustained = 0;

    /// <summary>
    /// Current energy level; it lives on the instance and is reached statically through _singleton
    /// and through localEnergy.
    /// </summary>
    private float _NRG;
    /// <summary>
    /// Manager on the object named Base; ResetForBattle tweens this one's localEnergy, which
    /// matches _singleton only when this component sits on that object.
    /// </summary>
    private BaseManager _bm;

    /// <summary>
    /// Capacity of every battery, dead or alive, recorded in ResetForBattle and exposed by
    /// TotalNRG.
    /// </summary>
    private static float _totalNRG;
    private static bool _beamCooling = false;
    /// <summary>
    /// Live battery count taken in ResetForBattle and lowered by one on each RemoveBatteryEnergy
    /// call.
    /// </summary>
    private static int _lastBatteriesAlive;

    private void Awake() {

        // Set first so the static members reach this instance from here on.
        _singleton = this;
        _bm = GameObject.Find("Base").GetComponent<BaseManager>();

        _structures = gameObject.GetComponentsInChildren<PlayerStructure>();
        _batteries = gameObject.GetComponentsInChildren<BatteryStructure>();
        _empties = gameObject.GetComponentsInChildren<EmptyStructure>();
        _enemyStarts = gameObject.GetComponentsInChildren<EnemySpawnPoint>();
        _enemyEnds = gameObject.GetComponentsInChildren<EnemyEndPoint>();

        _paths = gameObject.GetComponentsInChildren<PathManager>();

        // Each named group must exist at Awake, since Find returns null for a missing name and the
        // chained call would then throw.
        _suckerPaths = GameObject.Find("SuckerPaths").GetComponentsInChildren<PathManager>();
        _shooterPaths = GameObject.Find("ShooterPaths").GetComponentsInChildren<PathManager>();
        _bomberPaths = GameObject.Find("BomberPaths").GetComponentsInChildren<PathManager>();
        _fighterPaths = GameObject.Find("FighterPaths").GetComponentsInChildren<PathManager>();

    }

    /// <summary>
    /// Runs after every Awake, so _paths is already filled when the drones are bound to it.
    /// </summary>
    private void Start() {
        CachePaths();
    }

    /// <summary>
    /// True when no structure is alive, and also when there are no structures at all.
    /// </summary>
    public static bool IsDestroyed() {

        foreach (PlayerStructure ps in _structures) {
            if (ps.isAlive) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Makes every structure solid, live or dead, then sets active slots solid through
    /// ToggleEmptyColliders(false).
    /// </summary>
    public static void EnableAllColliders() {
        foreach (PlayerStructure ps in _structures) {
            ps.gameObject.GetComponent<Collider>().isTrigger = false;
        }

        ToggleEmptyColliders(false);
    }

    /// <summary>
    /// Unlike EnableAllColliders, dead structures become triggers so they no longer block, while
    /// live ones stay solid.
    /// </summary>
    public static void ResetColliders() {

        foreach (PlayerStructure ps in _structures) {
            if (ps.isAlive) {
                ps.SetTriggerStatus(false);
            } else {
                ps.SetTriggerStatus(true);
            }
        }
        ToggleEmptyColliders(false);
    }

    /// <summary>
    /// Inactive slots are skipped. Unselectable structures then get the same setting, and occupied
    /// slots are forced back to triggers last, so even with false an occupied slot ends as a
    /// trigger.
    /// </summary>
    public static void ToggleEmptyColliders(bool on) {
        foreach (EmptyStructure empty in _empties) {
			if (empty.gameObject.activeSelf) {
				empty.GetComponent<Collider> ().isTrigger = on;
			}
        }
        ToggleUnselectableColliders(on);
        DisableOccupiedEmpties();
    }

    /// <summary>
    /// Trigger colliders do not physically block, so a slot holding a structure stops competing
    /// with it.
    /// </summary>
    public static void DisableOccupiedEmpties() {
        foreach (EmptyStructure empty in _empties) {
            if (empty.occupyingStructure != null) {
                empty.GetComponent<Collider>().isTrigger = true;
            }
        }
    }

    /// <summary>
    /// Clears hover on every structure, every slot and each slot's occupant.
    /// </summary>
    public static void UnhoverAll() {
        foreach (PlayerStructure ps in _structures) {
            ps.UnHover();
        }

        foreach (EmptyStructure empty in _empties) {
            empty.UnHover();
            if (empty.occupyingStructure != null) {
                empty.occupyingStructure.UnHover();
            }
        }
    }

    /// <summary>
    /// Order matters: hover cleared and colliders set for battle before the energy figures are
    /// rebuilt.
    /// </summary>
    public static void ResetForBattle() {

        UnhoverAll();
        DisableOccupiedEmpties();
        ToggleEmptyColliders(false);
        // Recounted from zero; three batteries with one dead gives 2.
        _lastBatteriesAlive = 0;
        foreach (BatteryStructure batt in _batteries) {
            if (batt.isAlive) {
                _lastBatteriesAlive += 1;
            }
        }

        // Sums every capacity, dead batteries included, so it can exceed what the live batteries
        // hold.
        _totalNRG = GetTotalEnergyStores();
        // Tweens the Base manager's localEnergy from its current value up to the full capacity
        // over 3 seconds, then EndCharge snaps _singleton's energy to that total.
        DOTween.To(() => _singleton._bm.localEnergy, x => _singleton._bm.localEnergy = x, GetTotalEnergyStores(), 3).OnComplete(_singleton.EndCharge);
    }

    /// <summary>
    /// Tween completion callback; sets energy to the capacity of all batteries.
    /// </summary>
    public void EndCharge() {
        _singleton._NRG = GetTotalEnergyStores();
    }

    /// <summary>
    /// Returns the base to its start: structures reset, everything in the Structures pool
    /// despawned, slots emptied, colliders solid and damage zeroed.
    /// </summary>
    public static void Initialize() {
        foreach (PlayerStructure ps in _structures) {
            ps.Reset();
        }

        PoolManager.Pools["Structures"].DespawnAll();
        foreach (EmptyStructure empty in _empties) {
            // Cleared after the despawn so no slot keeps pointing at a despawned structure.
            empty.occupyingStructure = null;
        }
        ToggleEmptyColliders(false);
        _damageSustained = 0;
    }

    public static void EnableEmptiesForConstruction() {
        ToggleEmptyColliders(true);
    }

    /// <summary>
    /// Only structures whose Selectable() is false are touched; selectable ones keep their setting.
    /// </summary>
    public static void ToggleUnselectableColliders(bool on) {
        foreach (PlayerStructure ps in _structures) {
            if (ps.Selectable() == false) {
                ps.GetComponent<Collider>().isTrigger = on;
            }
        }
    }

    /// <summary>
    /// Returns at zero live batteries, which also avoids a division by zero.
    /// </summary>
    private static void RemoveBatteryEnergy() {

        if (_lastBatteriesAlive == 0) { return; }
        
        // Removes an equal share: 300 energy with 3 live batteries drops to 200 and the count to
        // 2.
        _singleton._NRG -= (_singleton._NRG / _lastBatteriesAlive);
        _lastBatteriesAlive -= 1;
    }

    /// <summary>
    /// Counts capacity over every battery regardless of isAlive; capacities 100, 100 and 50 with
    /// one dead still give 250.
    /// </summary>
    private static float GetTotalEnergyStores() {
        float totalNRG = 0;

        for (int i = 0; i < _batteries.Length; i++) {
            BatteryStructure batt = _batteries[i];

                totalNRG += batt.capacity;
        }
        return totalNRG;
    }

    /// <summary>
    /// Like GetTotalEnergyStores but counts only live batteries.
    /// </summary>
    private static float GetEnergyStores() {
        float totalNRG = 0;

        for (int i = 0; i < _batteries.Length; i++) {
            BatteryStructure batt = _batteries[i];

            if (batt.isAlive) {
                totalNRG += batt.capacity;
            }
        }
        return totalNRG;
    }

    /// <summary>
    /// Drains scale units per second of frame time; scale 30 over a 0.02 s frame takes 0.6. The
    /// check only stops drain once energy is at or below zero, so one call can leave it slightly
    /// negative.
    /// </summary>
    public static void SuckEnergy(float scale) {
        if (_singleton._NRG <= 0) {
            return;
        }
        _singleton._NRG -= (scale*Time.deltaTime);
    }

    /// <summary>
    /// Splits amount evenly over live batteries, then, if their returns fall short, takes the
    /// remainder from any battery, live or not, whose charge covers all of it.
    /// </summary>
    public static void ConsumeEnergy(float amount) {

        int alive = 0;
        for (int i = 0; i < _batteries.Length; i++) {
            BatteryStructure batt = _batteries[i];
            if (batt.isAlive) {
                alive += 1;
            }
        }
        
        // Example: 90 over 3 live batteries asks 30 of each; if one returns only 10, 70 is used
        // and 20 remains.
        float amountDiv = amount / alive;
        float amountUsed = 0f;
        for (int i = 0; i < _batteries.Length; i++) {
            BatteryStructure batt = _batteries[i];
            if (batt.isAlive) {
                amountUsed += batt.ConsumeNRG(amountDiv);
            }
        }

        if (amountUsed < amount) {
            for (int i = 0; i < _batteries.Length; i++) {
                BatteryStructure batt = _batteries[i];
                // The remainder is recomputed after each battery pays in, so it shrinks as the
                // loop goes on.
                if (batt.charge >= amount - amountUsed) {
                    amountUsed += batt.ConsumeNRG(amount - amountUsed);
                }
            }
        }

    }

    public static void EmptyBatteries() {
        for (int i = 0; i < _batteries.Length; i++) {
            BatteryStructure batt = _batteries[i];
            batt.Empty();
        }
    }

    /// <summary>
    /// Only sets the flag; EndBeamCooldown clears it.
    /// </summary>
    public static void StartBeamCooldown() {
        _beamCooling = true;
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so any point can be chosen; an empty array
    /// gives index 0 and throws.
    /// </summary>
    public static Transform GetEnemySpawnPoint() {
        EnemySpawnPoint es = _enemyStarts[Random.Range(0, _enemyStarts.Length)];
        return es.transform;
    }

    public static Transform GetEnemyEndPoint() {
        EnemyEndPoint es = _enemyEnds[Random.Range(0, _enemyEnds.Length)];
        return es.transform;
    }

    /// <summary>
    /// Spawns one Drone_Shoot per base path, binds it to the path, has it cache its tween, then
    /// despawns it; a null spawn skips that path.
    /// </summary>
    public static void CachePaths() {
        for (int i = 0; i < _paths.Length; i++) {
            Transform newDrone = PoolManager.Pools["Enemies"].Spawn("Drone_Shoot");
            if (newDrone == null) {
                continue;
            }
            newDrone.GetComponent<splineMoveMessagesD>().pathContainer = _paths[i];
            newDrone.GetComponent<splineMoveMessagesD>().CacheTween();
            PoolManager.Pools["Enemies"].Despawn(newDrone);
        }
    }

    /// <summary>
    /// Type 0 is the base paths, 1 sucker, 2 shooter, 3 bomber, 4 fighter; anything else, or an
    /// empty group, returns null.
    /// </summary>
    public static PathManager GetRandomPath(int type) {
        switch (type) {
            case 0: 
                // numPaths is 0 both for no base paths and while _paths is still null.
                if (numPaths == 0) { return null; }
                return _paths[Random.Range(0, _paths.Length)];
            case 1:
                if (_suckerPaths.Length == 0) { return null; }
                return _suckerPaths[Random.Range(0, _suckerPaths.Length)];
            case 2:
                if (_shooterPaths.Length == 0) { return null; }
                return _shooterPaths[Random.Range(0, _shooterPaths.Length)];
            case 3:
                if (_bomberPaths.Length == 0) { return null; }
                return _bomberPaths[Random.Range(0, _bomberPaths.Length)];
            case 4:
                if (_fighterPaths.Length == 0) { return null; }
                return _fighterPaths[Random.Range(0, _fighterPaths.Length)];
            default:
                return null;
        }
    }

    /// <summary>
    /// pathNum is a direct index with no bounds check, so it must lie inside the chosen group.
    /// Every case guards on numPaths, the base path count, whatever the type.
    /// </summary>
    public static PathManager GetPath(int pathNum, int type) {
        switch (type) {
            case 0:
                if (numPaths == 0) { return null; }
                return _paths[pathNum];
            case 1:
                if (numPaths == 0) { return null; }
                return _suckerPaths[pathNum];
            case 2:
                if (numPaths == 0) { return null; }
                return _shooterPaths[pathNum];
            case 3:
                if (numPaths == 0) { return null; }
                return _bomberPaths[pathNum];
            case 4:
                if (numPaths == 0) { return null; }
                return _fighterPaths[pathNum];
            default:
                return null;
        }
    }

    /// <summary>
    /// Instance method, though it clears the shared static flag.
    /// </summary>
    public void EndBeamCooldown() {
        _beamCooling = false;
    }

    /// <summary>
    /// Starts at 1 and adds each occupying refinery's multiplier; two refineries at 0.25 give 1.5.
    /// </summary>
    public static float GetRefineryBonus() {
        float mult = 1f;
        for (int i = 0; i < _empties.Length; i++) {
            if (_empties[i].occupyingStructure == null) {
                continue;
            }
            RefineryStructure refinery = _empties[i].occupyingStructure.GetComponent<RefineryStructure>();
            if (refinery != null) {
                mult += refinery.multiplier;
            }
        }
        return mult;
    }

    /// <summary>
    /// Sums extraMissiles over powerplants in occupied slots; 0 when there are none.
    /// </summary>
    public static int GetExtraMissileAmmo() {
        int ammo = 0;
        for (int i = 0; i < _empties.Length; i++) {
            if (_empties[i].occupyingStructure == null) {
                continue;
            }
            PowerplantStructure powerplant = _empties[i].occupyingStructure.GetComponent<PowerplantStructure>();
            if (powerplant != null) {
                ammo += powerplant.extraMissiles;
            }
        }
        return ammo;
    }

    public static void AddDamage(float damage) {
        _damageSustained += damage;
    }

    /// <summary>
    /// Always hits the first battery for 5, and throws if there are no batteries.
    /// </summary>
    public static void DamageBattery() {
        _batteries[0].ApplyDamage(5f);
    }

    /// <summary>
    /// Instance access to _NRG, used as the tween target in ResetForBattle.
    /// </summary>
    public float localEnergy {
		get { return _NRG; }
		set {
			_NRG = value;
		}
	}

	/// <summary>
	/// Returns 0 while _paths is still null, before Awake.
	/// </summary>
	public static int numPaths {
		get {
            if (_paths == null) { return 0; }
            return _paths.Length;
        }
    }

    /// <summary>
    /// Reads through _singleton, so it throws before any Awake.
    /// </summary>
    public static float NRG {
        get { return _singleton._NRG; }
    }
    public static float TotalNRG {
        get { return _totalNRG; }
    }

    public static bool isBeamCooling {
        get { return _beamCooling; }
    }

    public static float damageSustained {
        get { return _damageSustained; }
    }

}
