using UnityEngine;

/// <summary>
/// The player: shield, money, weapon and missile ammo. Static members reach the instance through
/// _singleton, so Awake must run before any static call.
/// </summary>
public class PlayerManager : MonoBehaviour {
	public enum WeaponType {
		Beam,
		Missile
	}

	static PlayerManager _singleton;
	static int _curHP;
	static int _money;
	static int _ammo;
	static WeaponType _curWeapon;

	public int maxHP = 10;
	public int missiles = 4;

	public static int curHP {
		get { return _curHP; }
	}
	public static int money {
		get { return _money; }
	}
	public static WeaponType curWeapon {
		get { return _curWeapon; }
	}
	/// <summary>
	/// No more targets can be locked than there are missiles left.
	/// </summary>
	public static int maxLockons {
		get { return _ammo; }
	}
	/// <summary>
	/// The eye: the camera tagged MainCamera.
	/// </summary>
	public static Transform currentPlayerPosition {
		get { return Camera.main.transform; }
	}

	void Awake() {
		_singleton = this;
		_curHP = maxHP;
		_money = 0;
		_ammo = missiles;
		_curWeapon = WeaponType.Beam;
	}

	/// <summary>
	/// The shield never drops below 0; returns true only for the hit that takes it to 0.
	/// </summary>
	public static bool ApplyDamage(int damage) {
		if (_curHP == 0) {
			return false;
		}
		_curHP = Mathf.Max(_curHP - damage, 0);
		CockpitConsoleShield.UpdateEnergy(_curHP);
		return _curHP == 0;
	}

	public static void Reset() {
		_curHP = _singleton.maxHP;
		_ammo = _singleton.missiles;
	}

	public static void SetLowHealth() {
		_curHP = 1;
		CockpitConsoleShield.UpdateEnergy(_curHP);
	}

	public static void SetMoney(int amount) {
		_money = amount;
	}

	public static void SpendMoney(int amount) {
		_money -= amount;
	}

	public static void AddMoney(int amount) {
		_money += amount;
	}

	public static bool CanAfford(int cost) {
		return _money >= cost;
	}

	public static bool CanAffordPurchase(InventoryObject o) {
		return CanAfford(o.cost);
	}

	public static bool CanAffordRepair(PlayerStructure s) {
		return CanAfford(s.GetComponent<StructureItem>().repairCost);
	}

	/// <summary>
	/// Beam shows reticle 2 (GUN), Missile reticle 1 (MISSILE).
	/// </summary>
	public static void SetWeapon(WeaponType weapon) {
		_curWeapon = weapon;
		if (weapon == WeaponType.Beam) {
			TalrarexCrosshair3D.SetReticle((int)TalrarexCrosshair3D.ReticleType.Gun);
		} else {
			TalrarexCrosshair3D.SetReticle((int)TalrarexCrosshair3D.ReticleType.Missile);
		}
	}

	public static void ToggleWeapon() {
		if (_curWeapon == WeaponType.Beam) {
			SetWeapon(WeaponType.Missile);
		} else {
			SetWeapon(WeaponType.Beam);
		}
	}

	/// <summary>
	/// The gun fires while the shield holds.
	/// </summary>
	public static bool CanFire() {
		return _curHP > 0;
	}

	/// <summary>
	/// Power plants add their extra missiles to each reload.
	/// </summary>
	public static void Reload() {
		_ammo = _singleton.missiles + BaseManager.GetExtraMissileAmmo();
	}

	public static int GetAmmoCount() {
		return _ammo;
	}

	public static bool CanShoot() {
		return _ammo > 0;
	}

	public static void ShotFired() {
		_ammo -= 1;
	}
}
