using UnityEngine;
using System.Collections;

/// <summary>
/// Торнадо Tornado: летит в точку цели (в режиме Ад - за целью Target) и бьёт всех в радиусе FireRadiusWeapon
/// </summary>
public class WTornado : Weapon
{
	/// <summary>
	/// Цель самонаведения (режим Ад)
	/// </summary>
	public Transform Target;
	public Vector3 offsetMissleVector;
	public float fowardTime;

	/// <summary>
	/// Максимальная длина пути снаряда
	/// </summary>
	public float MaxTargetDistance;

	public override void Main()
	{
		isLaunched = true;
		StartCoroutine(CoroutineFlight());
	}

	IEnumerator CoroutineFlight()
	{
		UnitEnemy homingEnemy = Target != null ? Target.gameObject.GetComponent<UnitEnemy>() : null;
		string homingName = homingEnemy != null ? homingEnemy.UniqueName : null;
		float forwardTimeLeft = fowardTime;
		float traveled = 0f;
		while (true)
		{
			yield return null;
			if (!Managers.isGameWork_cached)
			{
				continue;
			}
			if (homingEnemy != null && homingEnemy.status == UnitStatus.Working && homingEnemy.UniqueName == homingName)
			{
				TargetPoint = homingEnemy.VirtualPosition;
			}
			if (FlightStep(offsetMissleVector, ref forwardTimeLeft, ref traveled) || traveled > MaxTargetDistance * 2f)
			{
				break;
			}
		}
		// Tornado добавил цели самонаведения полный Power башни (Power снаряда * CountShots)
		if (homingEnemy != null && homingEnemy.UniqueName == homingName)
		{
			homingEnemy.theoreticalDamage = Mathf.Max(homingEnemy.theoreticalDamage - Dictionary_CurrentValue["Power"] * Dictionary_CurrentValue["CountShots"], 0f);
		}
		DamageAreaOwnerTargets(VirtualPosition, Dictionary_CurrentValue["FireRadiusWeapon"], EngineDefine.WEAPON_TYPE.TORNADO);
		Managers.engineLevel.ExplodeObject(EngineDefine.WEAPON_TYPE.TORNADO, VirtualPosition);
		Target = null;
		ReturnToPool();
		Managers.engineLevel.WeaponTornadoPool.Add(this);
	}
}
