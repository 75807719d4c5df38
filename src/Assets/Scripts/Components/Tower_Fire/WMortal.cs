using UnityEngine;
using System.Collections;

/// <summary>
/// Снаряд Howitzer: летит по дуге в точку цели и бьёт всех в радиусе FireRadiusWeapon
/// </summary>
public class WMortal : Weapon
{
	public override void Main()
	{
		isLaunched = true;
		StartCoroutine(CoroutineFlight());
	}

	IEnumerator CoroutineFlight()
	{
		Vector2 startPoint = VirtualPosition;
		float distanceTotal = Vector2.Distance(startPoint, TargetPoint);
		while (VirtualPosition != TargetPoint)
		{
			yield return null;
			if (!Managers.isGameWork_cached)
			{
				continue;
			}
			MoveTo(Vector2.MoveTowards(VirtualPosition, TargetPoint, Speed * Time.deltaTime), VirtualAngle);
			// дуга: снаряд растёт к середине пути
			float t = 1f - Vector2.Distance(VirtualPosition, TargetPoint) / distanceTotal;
			float scale = 1f + 0.5f * Mathf.Sin(Mathf.PI * t);
			WeaponTransform.localScale = new Vector3(scale, scale, 1f);
		}
		WeaponTransform.localScale = Vector3.one;
		DamageAreaOwnerTargets(TargetPoint, Dictionary_CurrentValue["FireRadiusWeapon"], EngineDefine.WEAPON_TYPE.MORTAL);
		Managers.engineLevel.ExplodeObject(EngineDefine.WEAPON_TYPE.MORTAL, TargetPoint);
		ReturnToPool();
		Managers.engineLevel.WeaponMortalPool.Add(this);
	}
}
