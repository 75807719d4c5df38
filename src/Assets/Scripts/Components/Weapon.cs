using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Оружие. Сам по себе - мина удара MineStrike: лежит в TargetPoint и взрывается, когда наземный юнит
/// подходит на FireRadiusWeapon. Снаряды башен (WMissile, WTornado, WMortal) запускаются через Main().
/// </summary>
public class Weapon : MonoBehaviour
{
	public Transform WeaponTransform;
	public SpriteRenderer spriteWeapon;

	/// <summary>
	/// Скорость полёта (ед./сек.)
	/// </summary>
	public float Speed = 8f;

	public Tower TowerOwner;
	public Vector2 TargetPoint;
	public Vector2 VirtualPosition;
	public float VirtualAngle;
	public int numberMissle;
	public Dictionary<string, float> Dictionary_CurrentValue;
	public bool isHellFire;

	protected bool isLaunched;

	void Start()
	{
		// мину никто не запускает: MineStrike только задаёт значения
		if (!isLaunched)
		{
			Main();
		}
	}

	public virtual void Main()
	{
		isLaunched = true;
		VirtualPosition = TargetPoint;
		StartCoroutine(CoroutineMine());
	}

	IEnumerator CoroutineMine()
	{
		float fireRadius = Dictionary_CurrentValue["FireRadiusWeapon"];
		List<UnitEnemy> targetList = Managers.engineLevel.TargetListGround;
		while (true)
		{
			yield return null;
			if (!Managers.isGameWork_cached)
			{
				continue;
			}
			for (int i = 0; i < targetList.Count; i++)
			{
				if (targetList[i].status == UnitStatus.Working && Vector2.Distance(TargetPoint, targetList[i].VirtualPosition) <= fireRadius)
				{
					DamageArea(targetList, TargetPoint, fireRadius, EngineDefine.WEAPON_TYPE.BOMBER_MINE);
					Managers.engineLevel.ExplodeObject(EngineDefine.WEAPON_TYPE.BOMBER_MINE, TargetPoint);
					Destroy(gameObject);
					yield break;
				}
			}
		}
	}

	/// <summary>
	/// Урон Power всем работающим юнитам списка в радиусе от точки
	/// </summary>
	protected void DamageArea(List<UnitEnemy> targetList, Vector2 point, float radius, EngineDefine.WEAPON_TYPE weaponType)
	{
		float power = Dictionary_CurrentValue["Power"];
		float armorDestructionForce = GetArmorDestructionForce();
		// список меняется, когда юнит погибает
		foreach (UnitEnemy item in new List<UnitEnemy>(targetList))
		{
			if (item.status == UnitStatus.Working && Vector2.Distance(point, item.VirtualPosition) <= radius)
			{
				item.WeaponEnemyType = weaponType;
				item.AddDamage(TowerOwner, power, armorDestructionForce);
			}
		}
	}

	// пробивание брони (не у всех видов оружия)
	protected float GetArmorDestructionForce()
	{
		return Dictionary_CurrentValue.ContainsKey("ArmorDestructionForce") ? Dictionary_CurrentValue["ArmorDestructionForce"] : 0f;
	}

	/// <summary>
	/// Урон по всем типам целей башни-владельца
	/// </summary>
	protected void DamageAreaOwnerTargets(Vector2 point, float radius, EngineDefine.WEAPON_TYPE weaponType)
	{
		foreach (EngineDefine.SEARCH_TARGET_PRIMARY targetType in TowerOwner.SearchTargetTypeList)
		{
			List<UnitEnemy> targetList = TowerOwner.GetTargetList(targetType);
			if (targetList != null)
			{
				DamageArea(targetList, point, radius, weaponType);
			}
		}
	}

	/// <summary>
	/// Перемещение снаряда
	/// </summary>
	protected void MoveTo(Vector2 position, float angle)
	{
		VirtualPosition = position;
		VirtualAngle = angle;
		WeaponTransform.position = position;
		WeaponTransform.eulerAngles = new Vector3(0, 0, angle);
	}

	/// <summary>
	/// Шаг полёта ракеты: пока идёт forwardTimeLeft - по направлению запуска со смещением offset, потом к TargetPoint.
	/// true - снаряд долетел до TargetPoint
	/// </summary>
	protected bool FlightStep(Vector3 offset, ref float forwardTimeLeft, ref float traveled)
	{
		float step = Speed * Time.deltaTime;
		Vector2 direction;
		if (forwardTimeLeft > 0f)
		{
			forwardTimeLeft -= Time.deltaTime;
			direction = ((Vector2)(WeaponTransform.rotation * Vector3.up) + (Vector2)offset * 0.5f).normalized;
		}
		else
		{
			if (Vector2.Distance(VirtualPosition, TargetPoint) <= step)
			{
				MoveTo(TargetPoint, VirtualAngle);
				return true;
			}
			direction = (TargetPoint - VirtualPosition).normalized;
		}
		MoveTo(VirtualPosition + direction * step, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f);
		traveled += step;
		return false;
	}

	/// <summary>
	/// Вернуть снаряд в пул
	/// </summary>
	protected void ReturnToPool()
	{
		isHellFire = false;
		if (spriteWeapon != null)
		{
			spriteWeapon.color = Color.white;
		}
		gameObject.SetActive(false);
	}
}
