using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Объект менеджеров уровня: находит (или создаёт) DataManager, берёт менеджеры со своего объекта и запускает их
public class Managers : MonoBehaviour
{
	public static DataManager dataManager { get; private set; }
	public static EngineLevel engineLevel { get; private set; }
	public static EngineTower engineTower { get; private set; }
	public static EngineStrike engineStrike { get; private set; }
	public static EngineShop engineShop { get; private set; }
	public static EngineAudio engineAudio { get; private set; }
	public static DataLevel dataLevel { get; private set; }

	// игровое время идёт: нет паузы, нет панели настроек, нет магазина
	public static bool isGameWork_cached { get; private set; }

	private List<IGameManager> startSequence;

	void Awake()
	{
		engineLevel = GetComponent<EngineLevel>();
		engineTower = GetComponent<EngineTower>();
		engineStrike = GetComponent<EngineStrike>();
		engineShop = GetComponent<EngineShop>();
		engineAudio = GetComponent<EngineAudio>();
		dataLevel = GetComponent<DataLevel>();
		isGameWork_cached = false;

		GameObject dataManagerObject = GameObject.FindGameObjectWithTag("DataManager");
		if (dataManagerObject == null)
		{
			dataManagerObject = Instantiate(engineLevel.DataManagerPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		}
		dataManager = dataManagerObject.GetComponent<DataManager>();

		startSequence = new List<IGameManager>();
		startSequence.Add(engineLevel);
		startSequence.Add(engineTower);
		startSequence.Add(engineStrike);
		if (engineShop != null)
		{
			startSequence.Add(engineShop);
		}
		startSequence.Add(engineAudio);

		StartCoroutine(StartupManagers());
	}

	private IEnumerator StartupManagers()
	{
		while (dataManager.status != ManagerStatus.Started)
		{
			yield return null;
		}

		foreach (IGameManager manager in startSequence)
		{
			manager.Startup();
		}

		int numReady = 0;
		while (numReady < startSequence.Count)
		{
			yield return null;
			numReady = 0;
			foreach (IGameManager manager in startSequence)
			{
				if (manager.status == ManagerStatus.Started)
				{
					numReady++;
				}
			}
		}
		// сохранённая громкость доходит до каналов, как от ползунков
		engineAudio.SoundVolume();
		engineAudio.MusicVolume();
		isGameWork();
	}

	// пересчитать isGameWork_cached; конец уровня не останавливает время (обратный отсчёт выхода StartEngine)
	public static bool isGameWork()
	{
		isGameWork_cached = engineLevel != null && !engineLevel.isPause && !engineLevel.isOptions && (engineShop == null || !engineShop.isShop);
		return isGameWork_cached;
	}
}
