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
			float step = Speed * Time.deltaTime;
			Vector2 direction;
			if (forwardTimeLeft > 0f)
			{
				forwardTimeLeft -= Time.deltaTime;
				direction = ((Vector2)(WeaponTransform.rotation * Vector3.up) + (Vector2)offsetMissleVector * 0.5f).normalized;
			}
			else
			{
				if (Vector2.Distance(VirtualPosition, TargetPoint) <= step)
				{
					MoveTo(TargetPoint, VirtualAngle);
					isHit = isTargetAlive;
					break;
				}
				direction = (TargetPoint - VirtualPosition).normalized;
			}
			MoveTo(VirtualPosition + direction * step, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f);
			traveled += step;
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
