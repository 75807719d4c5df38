using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Группа юнитов волны: после задержки выпускает юнитов строем (GroupPosition, GroupRadius) через интервал,
/// с коэффициентами количества, интервала, денег, здоровья, брони и силы
/// </summary>
public class EnemyGroup : MonoBehaviour
{
	public string UnitName;

	public WaveGroupVelosity GroupVelosity;

	// выбор полосы: "random" - случайная, иначе по очереди
	public string GroupType;

	// ключ строя в EngineLevel.Dictionary_TransformList ("2".."6"), иначе по одному
	public string GroupPosition;

	public float GroupRadius = 1f;

	public float CountCoefficient = 1f;

	public float IntervalCoefficient = 1f;

	public float MoneyCoefficient = 1f;

	public float HealthCoefficient = 1f;

	public float ArmorCoefficient = 1f;

	// сила юнита: урон игроку на конце дороги
	public float PowerCoefficient = 1f;

	// задержка перед выходом группы (секунды)
	public int GroupDelay;

	private List<Vector2> Formation;

	private float VelosityCoeff;

	public void Init()
	{
		if (Managers.engineLevel.Dictionary_TransformList.ContainsKey(GroupPosition))
		{
			Formation = Managers.engineLevel.Dictionary_TransformList[GroupPosition];
		}
		else
		{
			Formation = new List<Vector2>() { Vector2.zero };
		}
		switch (GroupVelosity)
		{
			case WaveGroupVelosity.SLOW:
				VelosityCoeff = 0.75f;
				break;
			case WaveGroupVelosity.FAST:
				VelosityCoeff = 1.5f;
				break;
			default:
				VelosityCoeff = 1f;
				break;
		}
	}

	public IEnumerator CreateGroup(WaveGenerator waveGenerator, PathLevel pathLevel, int wave)
	{
		yield return WaitGameTime(GroupDelay);
		int count = Mathf.Max(1, Mathf.RoundToInt(waveGenerator.GetCount(wave) * CountCoefficient));
		float interval = waveGenerator.GetInterval(wave) * IntervalCoefficient;
		int laneCount = pathLevel.DistanceLength.Length;
		int created = 0;
		for (int step = 0; created < count; ++step)
		{
			int lane = (GroupType == "random") ? UnityEngine.Random.Range(0, laneCount) : step % laneCount;
			for (int i = 0; i < Formation.Count && created < count; ++i)
			{
				CreateUnit(waveGenerator.pathLevelName, pathLevel, lane, Formation[i] * GroupRadius, created, count);
				created++;
			}
			if (created < count)
			{
				yield return WaitGameTime(interval);
			}
		}
	}

	private IEnumerator WaitGameTime(float time)
	{
		while (time > 0f)
		{
			do
			{
				yield return new WaitForFixedUpdate();
			}
			while (!Managers.isGameWork_cached);
			time -= Time.fixedDeltaTime;
		}
	}

	private void CreateUnit(string pathLevelName, PathLevel pathLevel, int lane, Vector2 offset, int index, int count)
	{
		EngineLevel engineLevel = Managers.engineLevel;
		int seed = engineLevel.GetGamePlayCounter() * 100 + index;
		UnitEnemy unitEnemy = engineLevel.CreateUnitEnemy(pathLevel.GetPoint(0f, lane), engineLevel.Dictionary_UnitEnemyData[UnitName],
			pathLevelName, lane, 0f, index, count, seed);
		unitEnemy.HealthFull *= HealthCoefficient;
		unitEnemy.HealthCurrent = unitEnemy.HealthFull;
		unitEnemy.ArmorCurrent *= ArmorCoefficient;
		unitEnemy.PlayerMoney = Mathf.Max(unitEnemy.PlayerMoney * MoneyCoefficient, 1f);
		unitEnemy.PlayerScore = Mathf.Max(unitEnemy.HealthFull / 100f, 1f);
		unitEnemy.PlayerDamage *= PowerCoefficient;
		unitEnemy.VelosityCoeff = VelosityCoeff;
		unitEnemy.RandomOffsetVector = offset;
		unitEnemy.VirtualPosition += offset;
		unitEnemy.UnitEnemyTransform.position = unitEnemy.VirtualPosition;
	}
}
