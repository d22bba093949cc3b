using UnityEngine;
using PathologicalGames;

/// <summary>
/// A building of the base. A tap on it opens the repair dialog while it is damaged, otherwise the
/// upgrade dialog when it has a next level.
/// </summary>
public class PlayerStructure : HoverableObject
{
	public float HP = 100;
	public int structureLevel;

	private float _curHP;
	private bool _isAlive;

	void Awake()
	{
		_curHP = HP;
		_isAlive = true;
	}

	public bool isAlive
	{
		get { return _isAlive; }
	}

	public void SetTriggerStatus(bool on)
	{
		GetComponent<Collider>().isTrigger = on;
	}

	/// <summary>
	/// Returns true only for the hit that destroys the structure; a dead one takes no more damage.
	/// </summary>
	public bool ApplyDamage(float damage)
	{
		if (!_isAlive)
		{
			return false;
		}

		_curHP -= damage;
		BaseManager.AddDamage(damage);

		if (_curHP <= 0)
		{
			_isAlive = false;
			return true;
		}
		return false;
	}

	public bool ApplyDamage(EnemyItem item)
	{
		return ApplyDamage(item.DMG);
	}

	public void Explode()
	{
		Transform t = PoolManager.Pools["Explosions"].Spawn("Explosion");
		t.position = transform.position;
		SetTriggerStatus(true);
	}

	public void Repair()
	{
		_curHP = HP;
		_isAlive = true;
		SetTriggerStatus(false);
	}

	public void Reset()
	{
		Repair();
	}

	// Sent by the pool: a structure spawned again comes whole.
	void OnSpawned()
	{
		Repair();
	}

	public void Upgrade()
	{
		structureLevel += 1;
	}

	// Sent by name when an upgrade replaces this structure.
	public void Remove()
	{
		PoolManager.Pools["Structures"].Despawn(transform);
	}

	public override void Select()
	{
		if (_curHP < HP)
		{
			GUIManager.ShowRepair(this);
		}
		else if (Selectable())
		{
			GUIManager.ShowUpgrade(this);
		}
	}

	/// <summary>
	/// A damaged structure can be repaired; an undamaged one only when its prefab has a next level.
	/// </summary>
	public override bool Selectable()
	{
		if (_curHP < HP)
		{
			return true;
		}

		InventoryObject o = InventoryDatabase.GetInventoryObjectByPrefabName(TalrarexUtils.PrefabRootName(name));
		return o != null && o.upgradeable && InventoryDatabase.GetNextLevelObject(o) != null;
	}
}
