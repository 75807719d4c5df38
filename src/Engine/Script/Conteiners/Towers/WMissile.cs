using UnityEngine;
using System.Collections;

/// <summary>
/// Ракета RocketLauncher: сначала летит по направлению запуска со смещением, потом к цели; попадание наносит урон цели
/// </summary>
public class WMissile : Weapon
{
	public Transform Target;
	public Vector3 offsetMissleVector;
	public UnitEnemy targetEnemy;
	public float fowardTime;

	/// <summary>
	/// Максимальная длина пути снаряда
	/// </summary>
	public float MaxTargetDistance;

	public override void Main()
	{
		isLaunched = true;
		if (isHellFire)
		{
			spriteWeapon.color = Color.red;
		}
		StartCoroutine(CoroutineFlight());
	}

	IEnumerator CoroutineFlight()
	{
		// юнит из пула может стать другим юнитом, пока ракета летит
		string targetName = targetEnemy.UniqueName;
		float power = Dictionary_CurrentValue["Power"];
		float forwardTimeLeft = fowardTime;
		float traveled = 0f;
		bool isHit = false;
		while (true)
		{
			yield return null;
			if (!Managers.isGameWork_cached)
			{
				continue;
			}
			bool isTargetAlive = targetEnemy.status == UnitStatus.Working && targetEnemy.UniqueName == targetName;
			if (isTargetAlive)
			{
				TargetPoint = Target.position;
			}
			if (FlightStep(offsetMissleVector, ref forwardTimeLeft, ref traveled))
			{
				isHit = isTargetAlive;
				break;
			}
			if (traveled > MaxTargetDistance * 2f)
			{
				break;
			}
		}
		if (isHit)
		{
			// AddDamage снимает и ожидаемый урон
			targetEnemy.WeaponEnemyType = EngineDefine.WEAPON_TYPE.MISSLE;
			targetEnemy.AddDamage(TowerOwner, power, GetArmorDestructionForce());
		}
		else if (targetEnemy.UniqueName == targetName)
		{
			targetEnemy.theoreticalDamage = Mathf.Max(targetEnemy.theoreticalDamage - power, 0f);
		}
		Managers.engineLevel.ExplodeObject(EngineDefine.WEAPON_TYPE.MISSLE, VirtualPosition);
		ReturnToPool();
		Managers.engineLevel.WeaponMisslePool.Add(this);
	}
}
