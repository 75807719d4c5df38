using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Базовый класс башни: значения из данных башни, поиск цели, поворот, перезарядка и выстрел,
/// строительство и улучшение, продажа, режим Ад, радиусы
/// </summary>
public abstract class Tower : MonoBehaviour, IUnitBase
{
	/// <summary>
	/// Голова башни (поворачивается к цели)
	/// </summary>
	public GameObject gTower;

	/// <summary>
	/// Основание башни
	/// </summary>
	public GameObject gMount;

	public SpriteRenderer spriteTower;
	public AudioSource sndFire;
	public Animator TowerAnimator;

	/// <summary>
	/// Радиус основания (занятое место) и радиус стрельбы
	/// </summary>
	public SpriteRenderer spriteBaseRadius;
	public SpriteRenderer spriteRadius;

	public Color radarSuccess = new Color(0.549019623f, 0.549019623f, 0.8627451f, 0.5019608f);
	public Color radarError = new Color(0.7843137f, 0.2352941f, 0.2352941f, 0.5019608f);

	Dictionary<string, float> Dictionary_DefaultValue;
	public Dictionary<string, float> Dictionary_CurrentValue;
	Dictionary<string, List<DataManager.UpgradeDataOperation>> Dictionary_UpgradeListValue = new Dictionary<string, List<DataManager.UpgradeDataOperation>>();

	/// <summary>
	/// Типы целей в порядке приоритета
	/// </summary>
	public EngineDefine.SEARCH_TARGET_PRIMARY[] SearchTargetTypeList = new EngineDefine.SEARCH_TARGET_PRIMARY[0];

	public UnitEnemy TargetUnitEnemy;

	protected EngineLevel engineLevel;

	public string UnitName { get; set; }
	public string UniqueName { get; set; }
	public Vector2 VirtualPosition { get; set; }
	public float VirtualAngle { get; set; }
	public UnitStatus status { get; set; }
	public int UpgradeStage { get; set; }
	public int MaximumUpgradeStage { get; private set; }
	public float UpgradeTimeLeft { get; set; }
	public float ReloadHellFireTimeLeft { get; set; }
	public float DamageLog { get; set; }
	public float reloadCount { get; set; }
	public bool isLoadedGame { get; set; }
	public bool isStartHellFire { get; private set; }
	public EngineDefine.HELLFIRE_STATUS StatusHellFire { get; private set; }
	public EngineDefine.SEARCH_TARGET_TYPE typeSearchTarget { get; set; }
	public EngineDefine.WEAPON_TYPE WeaponType { get; private set; }

	public Tower _Tower { get { return this; } }
	public Weapon _Weapon { get { return null; } }
	public UnitEnemy _UnitEnemy { get { return null; } }

	// длительность текущего строительства или улучшения
	float upgradeTimeTotal;
	// остаток режима Ад
	float hellFireTimeLeft;
	// строительство закончено, следующие SetUpgradeTower - улучшения
	bool isBuilt;
	bool isAttack;

	public abstract void Init();
	public abstract void BeginUpgrade();
	public abstract void EndUpgrade();
	public abstract void BeginAttack();
	public abstract void EndAttack();
	public abstract void StartHellFire();
	public abstract void EndHellFire();
	public abstract void TowerFire();

	/// <summary>
	/// Обновить каждый кадр (для башен со своей покадровой логикой)
	/// </summary>
	public virtual void UpdateFrame()
	{
	}

	void Awake()
	{
		Messenger<bool>.AddListener("TOWER_BASE_RADIUS", OnTowerBaseRadius);
		Messenger<bool>.AddListener("TOWER_RADIUS", OnTowerRadius);
	}

	void OnDestroy()
	{
		Messenger<bool>.RemoveListener("TOWER_BASE_RADIUS", OnTowerBaseRadius);
		Messenger<bool>.RemoveListener("TOWER_RADIUS", OnTowerRadius);
	}

	void OnTowerBaseRadius(bool isShow)
	{
		if (isShow)
		{
			ShowBaseRadius();
		}
		else
		{
			HideBaseRadius();
		}
	}

	void OnTowerRadius(bool isShow)
	{
		if (isShow)
		{
			ShowRadius();
		}
		else
		{
			HideRadius();
		}
	}

	/// <summary>
	/// Значения из данных башни и данных улучшений; состояние новой или загруженной башни
	/// </summary>
	protected void InitBefore()
	{
		engineLevel = Managers.engineLevel;
		Dictionary<string, string> data = Managers.engineTower.Dictionary_TowerData[UnitName].Dictionary_Data;
		Dictionary_DefaultValue = new Dictionary<string, float>();
		foreach (KeyValuePair<string, string> item in data)
		{
			float value;
			if (float.TryParse(item.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				Dictionary_DefaultValue.Add(item.Key, value);
			}
		}
		// "Power.2" улучшается как "Power"
		Managers.dataManager.GetUpgradeDataList(UnitName, Dictionary_UpgradeListValue);
		foreach (string key in new List<string>(Dictionary_DefaultValue.Keys))
		{
			int dot = key.IndexOf('.');
			string upgradeKey = dot < 0 ? key : key.Substring(0, dot);
			if (Dictionary_UpgradeListValue.ContainsKey(upgradeKey))
			{
				Dictionary_DefaultValue[key] = Managers.dataManager.SetUpgradeDataValue(upgradeKey, Dictionary_UpgradeListValue, Dictionary_DefaultValue[key]);
			}
		}
		Dictionary_CurrentValue = new Dictionary<string, float>(Dictionary_DefaultValue);
		MaximumUpgradeStage = (int)Dictionary_DefaultValue["MaximumUpgradeStage"];

		string text;
		List<EngineDefine.SEARCH_TARGET_PRIMARY> targetTypes = new List<EngineDefine.SEARCH_TARGET_PRIMARY>();
		if (data.TryGetValue("SearchTarget", out text))
		{
			foreach (string typeName in text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				targetTypes.Add((EngineDefine.SEARCH_TARGET_PRIMARY)Enum.Parse(typeof(EngineDefine.SEARCH_TARGET_PRIMARY), typeName));
			}
		}
		SearchTargetTypeList = targetTypes.ToArray();
		if (data.TryGetValue("WeaponType", out text))
		{
			WeaponType = (EngineDefine.WEAPON_TYPE)Enum.Parse(typeof(EngineDefine.WEAPON_TYPE), text);
		}

		VirtualPosition = transform.position;
		if (isLoadedGame)
		{
			// статус, стадия и таймеры уже прочитаны из сохранения: повторить законченные стадии
			isBuilt = !(status == UnitStatus.Upgrade && UpgradeStage == 0);
			int savedStage = UpgradeStage;
			int lastStage = status == UnitStatus.Upgrade ? savedStage - 1 : savedStage;
			for (int stage = 0; stage <= lastStage; stage++)
			{
				UpgradeStage = stage;
				SetStageValues(stage);
				EndUpgrade();
			}
			UpgradeStage = savedStage;
			upgradeTimeTotal = isBuilt ? GetTowerUpgradeTime(UpgradeStage - 1) : Dictionary_CurrentValue["UpgradeTime"];
			StatusHellFire = ReloadHellFireTimeLeft > 0f ? EngineDefine.HELLFIRE_STATUS.RELOADING : EngineDefine.HELLFIRE_STATUS.AVAILABLE;
			VirtualAngle = (gTower != null ? gTower : gMount).transform.eulerAngles.z;
		}
		else
		{
			// новая башня, идёт выбор места
			status = UnitStatus.Initializing;
			UpgradeStage = 0;
			StatusHellFire = EngineDefine.HELLFIRE_STATUS.RELOADING;
			ReloadHellFireTimeLeft = Dictionary_CurrentValue["HellFireReload"];
			ShowBaseRadius();
			ShowRadius();
		}
	}

	/// <summary>
	/// Башня поставлена на карту
	/// </summary>
	public void InitAfter(UnitStatus newStatus)
	{
		transform.position = VirtualPosition;
		status = newStatus;
	}

	void Update()
	{
		if (status == UnitStatus.Initializing || status == UnitStatus.Remove || !Managers.isGameWork_cached)
		{
			return;
		}
		float deltaTime = Time.deltaTime;
		UpdateHellFire(deltaTime);
		if (status == UnitStatus.Upgrade)
		{
			UpgradeTimeLeft -= deltaTime;
			if (UpgradeTimeLeft <= 0f)
			{
				CompleteUpgrade();
			}
		}
		else if (status == UnitStatus.Working && Dictionary_CurrentValue.ContainsKey("FireRadius"))
		{
			UpdateAttack(deltaTime);
		}
		UpdateFrame();
	}

	void UpdateAttack(float deltaTime)
	{
		if (reloadCount > 0f)
		{
			reloadCount -= deltaTime;
		}
		if (!CheckCurrentTarget())
		{
			TargetUnitEnemy = SearchTarget();
		}
		if (TargetUnitEnemy == null)
		{
			if (isAttack)
			{
				isAttack = false;
				EndAttack();
			}
			return;
		}
		if (!isAttack)
		{
			isAttack = true;
			BeginAttack();
		}
		// поворот головы к цели
		Vector2 vectorToTarget = TargetUnitEnemy.VirtualPosition - VirtualPosition;
		float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg - 90f;
		float deltaAngle = Mathf.DeltaAngle(VirtualAngle, angle);
		VirtualAngle += deltaAngle * Mathf.Clamp01(EngineDefine.MAX_SPEED_OF_ROTATION_ANGLE * deltaTime);
		(gTower != null ? gTower : gMount).transform.eulerAngles = new Vector3(0, 0, VirtualAngle);

		if (reloadCount <= 0f && Mathf.Abs(deltaAngle) <= EngineDefine.MAX_SPEED_OF_ROTATION_ANGLE)
		{
			reloadCount = Dictionary_CurrentValue["FireReload"];
			TowerFire();
		}
	}

	public List<UnitEnemy> GetTargetList(EngineDefine.SEARCH_TARGET_PRIMARY targetType)
	{
		switch (targetType)
		{
		case EngineDefine.SEARCH_TARGET_PRIMARY.UNIT_ENEMY_GROUND:
			return engineLevel.TargetListGround;
		case EngineDefine.SEARCH_TARGET_PRIMARY.UNIT_ENEMY_AIR:
			return engineLevel.TargetListAir;
		case EngineDefine.SEARCH_TARGET_PRIMARY.UNIT_ENEMY_SEA:
			return engineLevel.TargetListSea;
		default:
			return null;
		}
	}

	// жив и не будет уничтожен уже выпущенными снарядами
	static bool IsTargetAlive(UnitEnemy item)
	{
		return item != null && item.status == UnitStatus.Working && item.HealthCurrent - item.theoreticalDamage > Mathf.Epsilon;
	}

	/// <summary>
	/// Поиск цели в радиусе стрельбы: по приоритету типов, затем по типу выбора
	/// </summary>
	UnitEnemy SearchTarget()
	{
		float fireRadius = Dictionary_CurrentValue["FireRadius"];
		for (int p = 0; p < SearchTargetTypeList.Length; p++)
		{
			List<UnitEnemy> targetList = GetTargetList(SearchTargetTypeList[p]);
			if (targetList == null)
			{
				continue;
			}
			UnitEnemy bestTarget = null;
			float bestValue = 0f;
			for (int i = 0; i < targetList.Count; i++)
			{
				UnitEnemy item = targetList[i];
				if (!IsTargetAlive(item))
				{
					continue;
				}
				float distance = Vector2.Distance(VirtualPosition, item.VirtualPosition);
				if (distance > fireRadius)
				{
					continue;
				}
				float value;
				switch (typeSearchTarget)
				{
				case EngineDefine.SEARCH_TARGET_TYPE.NEAREST_TOWER:
					value = -distance;
					break;
				case EngineDefine.SEARCH_TARGET_TYPE.NEAREST_PATH:
					value = item.DistanceTraveled;
					break;
				case EngineDefine.SEARCH_TARGET_TYPE.STRONG:
					value = item.HealthCurrent;
					break;
				case EngineDefine.SEARCH_TARGET_TYPE.WEAK:
					value = -item.HealthCurrent;
					break;
				default:
					// OPTIMAL: первый по списку (раньше всех вышедший)
					return item;
				}
				if (bestTarget == null || value > bestValue)
				{
					bestTarget = item;
					bestValue = value;
				}
			}
			if (bestTarget != null)
			{
				return bestTarget;
			}
		}
		return null;
	}

	/// <summary>
	/// Текущая цель жива и ещё в радиусе (с продлением COEFFICIENT_FIRE_RADIUS)
	/// </summary>
	public bool CheckCurrentTarget()
	{
		if (!IsTargetAlive(TargetUnitEnemy))
		{
			return false;
		}
		if (Array.IndexOf(SearchTargetTypeList, TargetType(TargetUnitEnemy)) < 0)
		{
			return false;
		}
		return Vector2.Distance(VirtualPosition, TargetUnitEnemy.VirtualPosition) <= Dictionary_CurrentValue["FireRadius"] * EngineDefine.COEFFICIENT_FIRE_RADIUS;
	}

	static EngineDefine.SEARCH_TARGET_PRIMARY TargetType(UnitEnemy item)
	{
		switch (item.PathLevelType)
		{
		case EngineDefine.PATH_TYPE.AIR:
			return EngineDefine.SEARCH_TARGET_PRIMARY.UNIT_ENEMY_AIR;
		case EngineDefine.PATH_TYPE.SEA:
			return EngineDefine.SEARCH_TARGET_PRIMARY.UNIT_ENEMY_SEA;
		default:
			return EngineDefine.SEARCH_TARGET_PRIMARY.UNIT_ENEMY_GROUND;
		}
	}

	/// <summary>
	/// Есть ли воздушная цель в радиусе стрельбы
	/// </summary>
	public bool isAirTarget()
	{
		if (Array.IndexOf(SearchTargetTypeList, EngineDefine.SEARCH_TARGET_PRIMARY.UNIT_ENEMY_AIR) < 0)
		{
			return false;
		}
		float fireRadius = Dictionary_CurrentValue["FireRadius"];
		foreach (UnitEnemy item in engineLevel.TargetListAir)
		{
			if (IsTargetAlive(item) && Vector2.Distance(VirtualPosition, item.VirtualPosition) <= fireRadius)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Сбросить цель: она будет выбрана заново
	/// </summary>
	public void ResetTarget()
	{
		TargetUnitEnemy = null;
	}

	/// <summary>
	/// Поменять тип цели на позиции index со следующим по приоритету
	/// </summary>
	public void NextTargetTypePriority(int index)
	{
		int length = SearchTargetTypeList.Length;
		if (index < 0 || index >= length || length < 2)
		{
			return;
		}
		int next = (index + 1) % length;
		EngineDefine.SEARCH_TARGET_PRIMARY targetType = SearchTargetTypeList[index];
		SearchTargetTypeList[index] = SearchTargetTypeList[next];
		SearchTargetTypeList[next] = targetType;
		ResetTarget();
	}

	//====== Улучшение ======

	/// <summary>
	/// Начать строительство (первый вызов) или улучшение до следующей стадии
	/// </summary>
	public void SetUpgradeTower()
	{
		if (isBuilt)
		{
			UpgradeStage++;
			upgradeTimeTotal = GetTowerUpgradeTime(UpgradeStage - 1);
		}
		else
		{
			upgradeTimeTotal = Dictionary_CurrentValue["UpgradeTime"];
		}
		UpgradeTimeLeft = upgradeTimeTotal;
		status = UnitStatus.Upgrade;
		if (isAttack)
		{
			isAttack = false;
			EndAttack();
		}
		TargetUnitEnemy = null;
		BeginUpgrade();
	}

	void CompleteUpgrade()
	{
		UpgradeTimeLeft = 0f;
		isBuilt = true;
		SetStageValues(UpgradeStage);
		EndUpgrade();
		status = UnitStatus.Working;
		Managers.engineTower.TowerUpgradeCompleteHandler(this);
	}

	// значения стадии: "Power.2" заменяет "Power" на стадии 2
	void SetStageValues(int stage)
	{
		string suffix = "." + stage.ToString(CultureInfo.InvariantCulture);
		foreach (KeyValuePair<string, float> item in Dictionary_DefaultValue)
		{
			if (item.Key.EndsWith(suffix, StringComparison.Ordinal))
			{
				Dictionary_CurrentValue[item.Key.Substring(0, item.Key.Length - suffix.Length)] = item.Value;
			}
		}
	}

	/// <summary>
	/// Время улучшения со стадии stage на следующую
	/// </summary>
	public float GetTowerUpgradeTime(int stage)
	{
		return Dictionary_CurrentValue["UpgradeTime"] * (stage + 1) / EngineDefine.COEFFICIENT_UPGRADE_TIME;
	}

	// цена уровня: постройка, затем каждое улучшение дороже в COEFFICIENT_PRICE_UPGRADE раз за стадию
	float GetPriceLevel(int stage)
	{
		float price = Dictionary_DefaultValue["Price"];
		return stage == 0 ? price : price * EngineDefine.COEFFICIENT_PRICE_UPGRADE * stage;
	}

	/// <summary>
	/// Цена следующего улучшения, 0 - улучшать некуда
	/// </summary>
	public int GetPriceUpgrade()
	{
		if (UpgradeStage >= MaximumUpgradeStage)
		{
			return 0;
		}
		return (int)GetPriceLevel(UpgradeStage + 1);
	}

	/// <summary>
	/// Цена продажи: COEFFICIENT_SALE от цены текущего уровня
	/// </summary>
	public int getPriceSale()
	{
		return (int)(EngineDefine.COEFFICIENT_SALE * GetPriceLevel(UpgradeStage));
	}

	public float UpgradeProgressBarValue
	{
		get
		{
			if (status != UnitStatus.Upgrade)
			{
				return 0f;
			}
			return 1f - UpgradeTimeLeft / upgradeTimeTotal;
		}
	}

	public void sellTower()
	{
		int priceSale = getPriceSale();
		if (isAttack)
		{
			isAttack = false;
			EndAttack();
		}
		status = UnitStatus.Remove;
		HideRadius();
		HideBaseRadius();
		Managers.engineTower.TowerRemoveHandler(this);
		Managers.engineLevel.AddMoney(priceSale);
		Destroy(gameObject);
	}

	//====== Режим Ад ======

	/// <summary>
	/// Кнопка: включить Ад, когда он перезаряжен
	/// </summary>
	public void TowerHellFire()
	{
		if (StatusHellFire == EngineDefine.HELLFIRE_STATUS.AVAILABLE)
		{
			isStartHellFire = true;
		}
	}

	/// <summary>
	/// Удар: включить Ад без ожидания перезарядки
	/// </summary>
	public void EnableHellFire()
	{
		isStartHellFire = true;
	}

	void UpdateHellFire(float deltaTime)
	{
		if (StatusHellFire == EngineDefine.HELLFIRE_STATUS.RELOADING && status == UnitStatus.Working)
		{
			ReloadHellFireTimeLeft -= deltaTime;
			if (ReloadHellFireTimeLeft <= 0f)
			{
				ReloadHellFireTimeLeft = 0f;
				StatusHellFire = EngineDefine.HELLFIRE_STATUS.AVAILABLE;
				Managers.engineTower.TowerHellFireStatusHandler(this);
			}
		}
		else if (StatusHellFire == EngineDefine.HELLFIRE_STATUS.FIRE)
		{
			hellFireTimeLeft -= deltaTime;
			if (hellFireTimeLeft <= 0f)
			{
				hellFireTimeLeft = 0f;
				EndHellFire();
				StatusHellFire = EngineDefine.HELLFIRE_STATUS.RELOADING;
				ReloadHellFireTimeLeft = Dictionary_CurrentValue["HellFireReload"];
				Managers.engineTower.TowerHellFireStatusHandler(this);
			}
		}
		if (isStartHellFire && status == UnitStatus.Working && StatusHellFire != EngineDefine.HELLFIRE_STATUS.FIRE)
		{
			isStartHellFire = false;
			StatusHellFire = EngineDefine.HELLFIRE_STATUS.FIRE;
			hellFireTimeLeft = Dictionary_CurrentValue["HellFireTime"];
			StartHellFire();
			Managers.engineTower.TowerHellFireStatusHandler(this);
		}
	}

	public float ReloadHellFireProgressBarValue
	{
		get
		{
			switch (StatusHellFire)
			{
			case EngineDefine.HELLFIRE_STATUS.RELOADING:
				return 1f - ReloadHellFireTimeLeft / Dictionary_CurrentValue["HellFireReload"];
			case EngineDefine.HELLFIRE_STATUS.FIRE:
				return hellFireTimeLeft / Dictionary_CurrentValue["HellFireTime"];
			default:
				return 1f;
			}
		}
	}

	//====== Радиусы и выбор ======

	public void ShowBaseRadius()
	{
		if (spriteBaseRadius != null)
		{
			SetRadius(spriteBaseRadius, Dictionary_CurrentValue["baseRadius"]);
		}
	}

	public void HideBaseRadius()
	{
		if (spriteBaseRadius != null)
		{
			spriteBaseRadius.gameObject.SetActive(false);
		}
	}

	public void ShowRadius()
	{
		if (spriteRadius != null && Dictionary_CurrentValue.ContainsKey("FireRadius"))
		{
			SetRadius(spriteRadius, Dictionary_CurrentValue["FireRadius"]);
		}
	}

	public void HideRadius()
	{
		if (spriteRadius != null)
		{
			spriteRadius.gameObject.SetActive(false);
		}
	}

	// круг диаметром 1 растягивается до радиуса
	static void SetRadius(SpriteRenderer sprite, float radius)
	{
		sprite.transform.localScale = new Vector3(radius * 2f, radius * 2f, 1f);
		sprite.gameObject.SetActive(true);
	}

	/// <summary>
	/// Цвет радиусов: можно ли поставить башню
	/// </summary>
	public void setTowerRadiusColor(Color color)
	{
		if (spriteBaseRadius != null)
		{
			spriteBaseRadius.color = color;
		}
		if (spriteRadius != null)
		{
			spriteRadius.color = color;
		}
	}

	public void ButtonClick_TOWER_SELECTED()
	{
		Managers.engineTower.TowerButtonClickHandler(this);
	}
}
