using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Генератор волн одной дороги: по сигналу LEVEL_START_WAVE выпускает группы своей волны одну за другой
/// </summary>
public class WaveGenerator : MonoBehaviour
{
	public string pathLevelName;

	// прирост количества юнитов группы с номером волны и его степень
	public float DIFFICULTY_COUNT;

	public float DIFFICULTY_COUNT_POW;

	// степень, с которой интервал меняется от START_INTERVAL (первая волна) к END_INTERVAL (последняя)
	public float DIFFICULTY_INTERVAL_POW;

	public float START_COUNT;

	public float START_INTERVAL;

	public float END_INTERVAL;

	public Dictionary<int, List<EnemyGroup>> Dictionary_EnemyGroup = new Dictionary<int, List<EnemyGroup>>();

	private PathLevel pathLevel;

	public void Init()
	{
		pathLevel = Managers.dataLevel.DictionaryPathLevel[pathLevelName];
		Messenger<int>.AddListener("LEVEL_START_WAVE", OnStartWave);
	}

	private void OnDestroy()
	{
		Messenger<int>.RemoveListener("LEVEL_START_WAVE", OnStartWave);
	}

	public bool CheckExistWave(int wave)
	{
		return Dictionary_EnemyGroup.ContainsKey(wave);
	}

	public bool CheckExistWave(int wave, EngineDefine.PATH_TYPE pathType)
	{
		return pathLevel.PathType == pathType && CheckExistWave(wave);
	}

	// количество юнитов группы в волне (до коэффициента группы)
	public float GetCount(int wave)
	{
		return START_COUNT + DIFFICULTY_COUNT * Mathf.Pow(wave - 1, DIFFICULTY_COUNT_POW);
	}

	// интервал между выходами юнитов группы в волне (до коэффициента группы)
	public float GetInterval(int wave)
	{
		int waves = Managers.dataLevel.CountWaves;
		float progress = (waves > 1) ? (float)(wave - 1) / (waves - 1) : 1f;
		return Mathf.Lerp(START_INTERVAL, END_INTERVAL, Mathf.Pow(progress, DIFFICULTY_INTERVAL_POW));
	}

	private void OnStartWave(int wave)
	{
		if (!CheckExistWave(wave))
		{
			return;
		}
		Managers.engineLevel.StartWaveBegin();
		StartCoroutine(StartWave(wave));
	}

	private IEnumerator StartWave(int wave)
	{
		foreach (EnemyGroup enemyGroup in Dictionary_EnemyGroup[wave])
		{
			yield return enemyGroup.CreateGroup(this, pathLevel, wave);
		}
		Managers.engineLevel.StartWaveEnd();
	}
}
