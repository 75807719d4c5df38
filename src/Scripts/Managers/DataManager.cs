using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Данные игры (Resources/Data, Resources/Languages) и данные игрока (PlayerPrefs); живёт между сценами
public class DataManager : MonoBehaviour, IGameManager
{
	#region TYPES
	public class UnitEnemyData
	{
		public string Name;
		public EngineDefine.PATH_TYPE PathType;
		public EngineDefine.UNIT_TYPE UnitType;
		public string ImageName;
		public string ImageLeg1;
		public string ImageLeg2;
		public string[] AnimateFrame;
		public int createSoldierCount;
		public Vector2 PhysicsOffset;
		public Vector2 PhysicsSize;
		public Vector3[] ParticlePosition;
		public Vector2[] ExplosionPosition;
		public Dictionary<string, float> Dictionary_Data = new Dictionary<string, float>();

		public UnitEnemyData()
		{
		}

		public UnitEnemyData(UnitEnemyData source)
		{
			Name = source.Name;
			PathType = source.PathType;
			UnitType = source.UnitType;
			ImageName = source.ImageName;
			ImageLeg1 = source.ImageLeg1;
			ImageLeg2 = source.ImageLeg2;
			AnimateFrame = source.AnimateFrame == null ? null : (string[])source.AnimateFrame.Clone();
			createSoldierCount = source.createSoldierCount;
			PhysicsOffset = source.PhysicsOffset;
			PhysicsSize = source.PhysicsSize;
			ParticlePosition = source.ParticlePosition == null ? null : (Vector3[])source.ParticlePosition.Clone();
			ExplosionPosition = source.ExplosionPosition == null ? null : (Vector2[])source.ExplosionPosition.Clone();
			Dictionary_Data = new Dictionary<string, float>(source.Dictionary_Data);
		}
	}

	public class TowerData
	{
		public string Name;
		public int Price;
		public bool isButtonPress;
		public ButtonData btnData;
		public Dictionary<string, string> Dictionary_Data = new Dictionary<string, string>();

		public TowerData()
		{
		}

		public TowerData(TowerData source)
		{
			Name = source.Name;
			Price = source.Price;
			Dictionary_Data = new Dictionary<string, string>(source.Dictionary_Data);
		}
	}

	public class StrikeData
	{
		public string Name;
		public Dictionary<string, float> Dictionary_Data = new Dictionary<string, float>();

		public StrikeData()
		{
		}

		public StrikeData(StrikeData source)
		{
			Name = source.Name;
			Dictionary_Data = new Dictionary<string, float>(source.Dictionary_Data);
		}
	}

	public class LevelData
	{
		public string Status;
		public string ImageName;
		public List<string> AvailableTower = new List<string>();
		public List<string> AvailableStrike = new List<string>();
		public Dictionary<string, DifficultyData> Dictionary_DifficultyData = new Dictionary<string, DifficultyData>();
	}

	public class DifficultyData
	{
		public string Name;
		public bool isDisplay;
		public Dictionary<string, string> Dictionary_Data = new Dictionary<string, string>();
	}

	// операция улучшения значения: add (+value), mul (*value), percent (+value %)
	public class UpgradeDataOperation
	{
		public string Operation;
		public float Value;
	}

	public enum CLOUD_STATUS
	{
		IDLE,
		PROCESS_READ,
		PROCESS_SAVE,
		ERROR
	}

	public delegate void RewardedVideoAdsCallBackDelegate(EngineDefine.ADS_RESULT result);

	// показы рекламы за день
	[Serializable]
	public class ShowAdsData
	{
		public string Day = string.Empty;
		public int Count;
	}

	[Serializable]
	public class UserDataBase
	{
		public string CurrentLevelName;
		public string SelectedDifficulty;
		public bool AutoHidePanels;
		public bool GameLog;
		public bool GameLogReplay;
		public bool GameReplay;
		public bool EnableCanvasAnimate;
		public float SoundVolume;
		public float MusicVolume;
		public bool Enable60FPS;
		public float GameSpeed;
		public bool MaxScale;
		public bool DisplayTime;
		public bool DisplayFPS;
		public bool EnableExplosion;
		public ProtectedInt32 Coins = new ProtectedInt32();
		public ProtectedInt32 NUNMER_OF_KILLED_ENEMY = new ProtectedInt32();
		// купленные улучшения (имена из Data/upgrades)
		public List<string> Upgrades = new List<string>();
	}
	#endregion

	#region STATIC
	public static bool IS_INIT_RANDOM_TOWER = true;
	public static bool IS_INIT_RANDOM_STRIKE = true;
	public static bool IS_INIT_RANDOM_UNITENEMY = true;
	public static bool ULTRA_HD_EXPLOSION = false;
	public static bool LEVEL_BALANCING = false;
	public static bool REWRITE_AUTOSAVE_WAVE = true;
	public static int NumberOfTower;
	public static int NumberOfUnitEnemy;
	public static int NumberOfWeapon;
	public static Dictionary<string, ShowAdsData> Dictionary_ShowAds = new Dictionary<string, ShowAdsData>();
	#endregion

	private const string USER_DATA_KEY = "UserData";
	private const string USER_DATA_LEVELS_KEY = "UserDataLevels";
	private const int MAX_ADS_PER_DAY = 10;
	private const float FADE_TIME = 0.5f;

	public ManagerStatus status { get; private set; }

	public Dictionary<string, string> Dictionary_Languages = new Dictionary<string, string>();
	public Dictionary<string, LevelData> Dictionary_LevelData = new Dictionary<string, LevelData>();
	public Dictionary<string, Dictionary<string, string>> Dictionary_Price = new Dictionary<string, Dictionary<string, string>>();
	public Dictionary<string, string> Dictionary_LeaderBoard = new Dictionary<string, string>();
	public Dictionary<string, string> Dictionary_Achivements = new Dictionary<string, string>();
	public Dictionary<string, bool> Dictionary_isAchivementsOpen = new Dictionary<string, bool>();
	private Dictionary<string, TowerData> Dictionary_TowerData = new Dictionary<string, TowerData>();
	private Dictionary<string, StrikeData> Dictionary_StrikeData = new Dictionary<string, StrikeData>();
	private Dictionary<string, UnitEnemyData> Dictionary_UnitEnemyData = new Dictionary<string, UnitEnemyData>();
	private Dictionary<string, Dictionary<string, string>> Dictionary_Upgrade = new Dictionary<string, Dictionary<string, string>>();

	public UserDataBase UserData;
	public bool ModifyUserData;
	public bool ModifyUserDataLevels;

	public CLOUD_STATUS CloudStatus_UserData { get; set; }
	public CLOUD_STATUS CloudStatus_UserDataLevels { get; set; }
	public bool isContinueLoadLevel { get; set; }
	public int WaveNumberLoadLevel { get; set; }
	public bool isConvertLanguageText { get; private set; }
	public string CurrentCultureName { get; private set; }
	public int FPS { get; set; }
	public int FPS_MIN { get; set; }
	public int FPS_MAX { get; set; }
	private int fpsFrames;
	private float fpsTime;

	public bool isConnected
	{
		get { return Social.localUser.authenticated; }
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		Startup();
	}

	public void Startup()
	{
		status = ManagerStatus.Initializing;

		LoadLanguage(PlayerPrefs.GetString("LanguageSelected", "English"));
		Dictionary_Price = GetDoubleDictionaryFromXml(LoadResourceText("Data/prices"));
		Dictionary_Upgrade = GetDoubleDictionaryFromXml(LoadResourceText("Data/upgrades"));
		LoadTowerData(LoadResourceText("Data/towers"));
		LoadStrikeData(LoadResourceText("Data/strikes"));
		LoadUnitEnemyData(LoadResourceText("Data/enemies"));
		LoadLevelData(LoadResourceText("Data/levels"), false);
		foreach (KeyValuePair<string, Dictionary<string, string>> item in GetDoubleDictionaryFromXml(LoadResourceText("Data/leaderboards")))
		{
			Dictionary_LeaderBoard.Add(item.Key, item.Value["id"]);
		}
		foreach (KeyValuePair<string, Dictionary<string, string>> item in GetDoubleDictionaryFromXml(LoadResourceText("Data/achievements")))
		{
			Dictionary_Achivements.Add(item.Key, item.Value["id"]);
			Dictionary_isAchivementsOpen.Add(item.Key, PlayerPrefs.GetInt(EngineDefine.ACHIVEMENTS_PREFIX + item.Key, 0) == 1);
		}

		// данные игрока: сохранённые, иначе по умолчанию
		string userData = LoadPlayerPrefs(USER_DATA_KEY, string.Empty);
		if (userData.Length == 0)
		{
			userData = LoadResourceText("Data/userdata");
		}
		UserData = JsonUtility.FromJson<UserDataBase>(userData);
		string userDataLevels = LoadPlayerPrefs(USER_DATA_LEVELS_KEY, string.Empty);
		if (userDataLevels.Length > 0)
		{
			LoadLevelData(userDataLevels, true);
		}
		foreach (string adsKey in new string[] { EngineDefine.SHOW_ADS_COINS, EngineDefine.SHOW_ADS_LOAD_LEVEL })
		{
			string ads = LoadPlayerPrefs(adsKey, string.Empty);
			Dictionary_ShowAds[adsKey] = ads.Length > 0 ? JsonUtility.FromJson<ShowAdsData>(ads) : new ShowAdsData();
		}

		Social.localUser.Authenticate(delegate(bool success)
		{
			Debug.Log("Social authenticate: " + success);
		});

		status = ManagerStatus.Started;
	}

	void Update()
	{
		// кадры за секунду реального времени; EngineLevel сбрасывает FPS, FPS_MIN, FPS_MAX в 0
		fpsFrames++;
		fpsTime += Time.unscaledDeltaTime;
		if (fpsTime >= 1f)
		{
			FPS = Mathf.RoundToInt(fpsFrames / fpsTime);
			FPS_MIN = FPS_MIN == 0 ? FPS : Math.Min(FPS_MIN, FPS);
			FPS_MAX = Math.Max(FPS_MAX, FPS);
			fpsFrames = 0;
			fpsTime = 0f;
		}
		if (ModifyUserData)
		{
			SaveUserData(false);
		}
		if (ModifyUserDataLevels)
		{
			SaveUserDataLevels(false);
		}
	}

	#region LOAD DATA
	private static string LoadResourceText(string path)
	{
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		return textAsset.text;
	}

	private void LoadLanguage(string language)
	{
		TextAsset textAsset = Resources.Load<TextAsset>("Languages/" + language);
		if (textAsset == null)
		{
			textAsset = Resources.Load<TextAsset>("Languages/English");
		}
		using (XmlTextReader reader = new XmlTextReader(new StringReader(textAsset.text)))
		{
			reader.MoveToContent();
			CurrentCultureName = reader.GetAttribute("culture");
			isConvertLanguageText = bool.Parse(reader.GetAttribute("convert"));
		}
		foreach (KeyValuePair<string, Dictionary<string, string>> item in GetDoubleDictionaryFromXml(textAsset.text))
		{
			Dictionary_Languages[item.Key] = item.Value["value"];
		}
	}

	private void LoadTowerData(string xml)
	{
		foreach (KeyValuePair<string, Dictionary<string, string>> item in GetDoubleDictionaryFromXml(xml))
		{
			TowerData towerData = new TowerData();
			towerData.Name = item.Key;
			towerData.Dictionary_Data = item.Value;
			towerData.Price = int.Parse(item.Value["Price"], CultureInfo.InvariantCulture);
			Dictionary_TowerData.Add(item.Key, towerData);
		}
	}

	private void LoadStrikeData(string xml)
	{
		foreach (KeyValuePair<string, Dictionary<string, string>> item in GetDoubleDictionaryFromXml(xml))
		{
			StrikeData strikeData = new StrikeData();
			strikeData.Name = item.Key;
			foreach (KeyValuePair<string, string> value in item.Value)
			{
				strikeData.Dictionary_Data.Add(value.Key, float.Parse(value.Value, CultureInfo.InvariantCulture));
			}
			Dictionary_StrikeData.Add(item.Key, strikeData);
		}
	}

	// атрибуты описания юнита; остальные атрибуты - числа Dictionary_Data
	private static readonly List<string> UnitEnemyAttributes = new List<string>() { "path", "type", "image", "leg1", "leg2", "frames", "soldiers", "physicsoffset", "physicssize", "particles", "explosion" };

	private void LoadUnitEnemyData(string xml)
	{
		foreach (KeyValuePair<string, Dictionary<string, string>> item in GetDoubleDictionaryFromXml(xml))
		{
			Dictionary<string, string> values = item.Value;
			UnitEnemyData unitEnemyData = new UnitEnemyData();
			unitEnemyData.Name = item.Key;
			unitEnemyData.PathType = (EngineDefine.PATH_TYPE)Enum.Parse(typeof(EngineDefine.PATH_TYPE), values["path"]);
			unitEnemyData.UnitType = (EngineDefine.UNIT_TYPE)Enum.Parse(typeof(EngineDefine.UNIT_TYPE), values["type"]);
			unitEnemyData.ImageName = values["image"];
			values.TryGetValue("leg1", out unitEnemyData.ImageLeg1);
			values.TryGetValue("leg2", out unitEnemyData.ImageLeg2);
			string value;
			if (values.TryGetValue("frames", out value))
			{
				unitEnemyData.AnimateFrame = value.Split(' ');
			}
			if (values.TryGetValue("soldiers", out value))
			{
				unitEnemyData.createSoldierCount = int.Parse(value);
			}
			unitEnemyData.PhysicsOffset = ParseVectors(values["physicsoffset"])[0];
			unitEnemyData.PhysicsSize = ParseVectors(values["physicssize"])[0];
			if (values.TryGetValue("particles", out value))
			{
				unitEnemyData.ParticlePosition = ParseVectors(value);
			}
			if (values.TryGetValue("explosion", out value))
			{
				unitEnemyData.ExplosionPosition = Array.ConvertAll(ParseVectors(value), v => (Vector2)v);
			}
			foreach (KeyValuePair<string, string> data in values)
			{
				if (!UnitEnemyAttributes.Contains(data.Key))
				{
					unitEnemyData.Dictionary_Data.Add(data.Key, float.Parse(data.Value, CultureInfo.InvariantCulture));
				}
			}
			Dictionary_UnitEnemyData.Add(item.Key, unitEnemyData);
		}
	}

	// "x y z;x y z" -> Vector3[]
	private static Vector3[] ParseVectors(string text)
	{
		string[] items = text.Split(';');
		Vector3[] vectors = new Vector3[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			string[] xyz = items[i].Trim().Split(' ');
			float[] v = new float[3];
			for (int j = 0; j < xyz.Length && j < 3; j++)
			{
				v[j] = float.Parse(xyz[j], CultureInfo.InvariantCulture);
			}
			vectors[i] = new Vector3(v[0], v[1], v[2]);
		}
		return vectors;
	}

	// <levels><level name status [image towers strikes]><difficulty name display ...data/></level></levels>;
	// сохранённый прогресс (isSaved) меняет только уровни из данных игры
	private void LoadLevelData(string xml, bool isSaved)
	{
		using (XmlTextReader reader = new XmlTextReader(new StringReader(xml)))
		{
			LevelData levelData = null;
			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				if (reader.Name.Equals("level"))
				{
					string levelName = reader.GetAttribute("name");
					if (!Dictionary_LevelData.TryGetValue(levelName, out levelData))
					{
						if (isSaved)
						{
							continue;
						}
						levelData = new LevelData();
						Dictionary_LevelData.Add(levelName, levelData);
					}
					levelData.Status = reader.GetAttribute("status");
					if (!isSaved)
					{
						levelData.ImageName = reader.GetAttribute("image");
						levelData.AvailableTower = new List<string>(reader.GetAttribute("towers").Split(' '));
						levelData.AvailableStrike = new List<string>(reader.GetAttribute("strikes").Split(' '));
					}
				}
				else if (reader.Name.Equals("difficulty") && levelData != null)
				{
					DifficultyData difficultyData;
					string difficultyName = reader.GetAttribute("name");
					if (!levelData.Dictionary_DifficultyData.TryGetValue(difficultyName, out difficultyData))
					{
						difficultyData = new DifficultyData();
						difficultyData.Name = difficultyName;
						levelData.Dictionary_DifficultyData.Add(difficultyName, difficultyData);
					}
					difficultyData.isDisplay = bool.Parse(reader.GetAttribute("display"));
					while (reader.MoveToNextAttribute())
					{
						if (reader.Name != "name" && reader.Name != "display")
						{
							difficultyData.Dictionary_Data[reader.Name] = reader.Value;
						}
					}
				}
			}
		}
	}

	// элементы второго уровня: name (или имя элемента) -> остальные атрибуты
	public Dictionary<string, Dictionary<string, string>> GetDoubleDictionaryFromXml(string xml)
	{
		Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();
		using (XmlTextReader reader = new XmlTextReader(new StringReader(xml)))
		{
			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element || reader.Depth == 0)
				{
					continue;
				}
				string itemName = reader.GetAttribute("name");
				if (itemName == null)
				{
					itemName = reader.Name;
				}
				Dictionary<string, string> item = new Dictionary<string, string>();
				while (reader.MoveToNextAttribute())
				{
					if (reader.Name != "name")
					{
						item[reader.Name] = reader.Value;
					}
				}
				result[itemName] = item;
			}
		}
		return result;
	}
	#endregion

	#region COPY DATA
	public void CopyDictionaryTowerData(Dictionary<string, TowerData> destination)
	{
		foreach (KeyValuePair<string, TowerData> item in Dictionary_TowerData)
		{
			destination.Add(item.Key, new TowerData(item.Value));
		}
	}

	public void CopyDictionaryStrikeData(Dictionary<string, StrikeData> destination)
	{
		foreach (KeyValuePair<string, StrikeData> item in Dictionary_StrikeData)
		{
			destination.Add(item.Key, new StrikeData(item.Value));
		}
	}

	public void CopyDictionaryUnitEnemyData(Dictionary<string, UnitEnemyData> destination)
	{
		foreach (KeyValuePair<string, UnitEnemyData> item in Dictionary_UnitEnemyData)
		{
			destination.Add(item.Key, new UnitEnemyData(item.Value));
		}
	}
	#endregion

	#region UPGRADE
	// операции купленных улучшений для name (башня или удар), по ключам значений
	public void GetUpgradeDataList(string name, Dictionary<string, List<UpgradeDataOperation>> upgradeList)
	{
		foreach (KeyValuePair<string, Dictionary<string, string>> item in Dictionary_Upgrade)
		{
			if (item.Value["target"] != name || !UserData.Upgrades.Contains(item.Key))
			{
				continue;
			}
			string key = item.Value["key"];
			if (!upgradeList.ContainsKey(key))
			{
				upgradeList.Add(key, new List<UpgradeDataOperation>());
			}
			UpgradeDataOperation operation = new UpgradeDataOperation();
			operation.Operation = item.Value["operation"];
			operation.Value = float.Parse(item.Value["value"], CultureInfo.InvariantCulture);
			upgradeList[key].Add(operation);
		}
	}

	public float SetUpgradeDataValue(string key, Dictionary<string, List<UpgradeDataOperation>> upgradeList, float value)
	{
		List<UpgradeDataOperation> operations;
		if (upgradeList.TryGetValue(key, out operations))
		{
			foreach (UpgradeDataOperation operation in operations)
			{
				switch (operation.Operation)
				{
					case "add":
						value += operation.Value;
						break;
					case "mul":
						value *= operation.Value;
						break;
					case "percent":
						value += value * operation.Value / 100f;
						break;
				}
			}
		}
		return value;
	}
	#endregion

	#region USER DATA
	public void SaveUserData(bool isForce)
	{
		if (isForce || ModifyUserData)
		{
			SavePlayerPrefs(USER_DATA_KEY, JsonUtility.ToJson(UserData));
			ModifyUserData = false;
		}
	}

	public void SaveUserDataLevels(bool isForce)
	{
		if (!isForce && !ModifyUserDataLevels)
		{
			return;
		}
		StringBuilder sb = new StringBuilder();
		using (XmlWriter writer = XmlWriter.Create(sb))
		{
			writer.WriteStartElement("levels");
			foreach (KeyValuePair<string, LevelData> level in Dictionary_LevelData)
			{
				writer.WriteStartElement("level");
				writer.WriteAttributeString("name", level.Key);
				writer.WriteAttributeString("status", level.Value.Status);
				foreach (KeyValuePair<string, DifficultyData> difficulty in level.Value.Dictionary_DifficultyData)
				{
					writer.WriteStartElement("difficulty");
					writer.WriteAttributeString("name", difficulty.Key);
					writer.WriteAttributeString("display", difficulty.Value.isDisplay.ToString());
					foreach (KeyValuePair<string, string> data in difficulty.Value.Dictionary_Data)
					{
						writer.WriteAttributeString(data.Key, data.Value);
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
		SavePlayerPrefs(USER_DATA_LEVELS_KEY, sb.ToString());
		ModifyUserDataLevels = false;
	}

	public void SaveAdsData()
	{
		foreach (KeyValuePair<string, ShowAdsData> item in Dictionary_ShowAds)
		{
			SavePlayerPrefs(item.Key, JsonUtility.ToJson(item.Value));
		}
	}

	public int GetCoins()
	{
		return UserData.Coins.Value;
	}

	public void AddCoins(int coins)
	{
		UserData.Coins.Value += coins;
		ModifyUserData = true;
	}

	// номер уровня по порядку в данных (с 1)
	public int GetLevelNumber(string level)
	{
		int number = 0;
		foreach (string levelName in Dictionary_LevelData.Keys)
		{
			number++;
			if (levelName == level)
			{
				return number;
			}
		}
		return 0;
	}

	// "Level 01 - medium": сохранения уровня своей сложности
	public string GetLevelSaveName(string level)
	{
		return string.Format("Level {0:00} - {1}", GetLevelNumber(level), UserData.SelectedDifficulty);
	}

	public string GetLevelSaveName(string level, int wave)
	{
		return string.Format("{0} - Wave {1:000}.xml", GetLevelSaveName(level), wave);
	}

	public string GetLevelLogName(string level, int wave)
	{
		return string.Format("{0} - Wave {1:000}.txt", GetLevelSaveName(level), wave);
	}

	public static string FormatTimeFromSeconds(float seconds)
	{
		TimeSpan time = TimeSpan.FromSeconds(seconds);
		if (time.TotalHours >= 1)
		{
			return string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
		}
		return string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
	}
	#endregion

	#region PLAYERPREFS
	// значение хранится со своим хэшем (key + HASH_PREFIX); изменённое вне игры значение не читается
	public bool CheckPlayerPrefs(string key)
	{
		return PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(key + EngineDefine.HASH_PREFIX, string.Empty) == GetHash(PlayerPrefs.GetString(key, string.Empty));
	}

	public string LoadPlayerPrefs(string key, string defaultValue)
	{
		return CheckPlayerPrefs(key) ? PlayerPrefs.GetString(key, defaultValue) : defaultValue;
	}

	public void SavePlayerPrefs(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.SetString(key + EngineDefine.HASH_PREFIX, GetHash(value));
		PlayerPrefs.Save();
	}

	public void DeletePlayerPrefs(string key)
	{
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.DeleteKey(key + EngineDefine.HASH_PREFIX);
		PlayerPrefs.Save();
	}

	private static string GetHash(string value)
	{
		string salted = EngineDefine.SALT_STRING1_FOR_HASH + value + EngineDefine.SALT_STRING2_FOR_HASH + EngineDefine.SALT_SEED_FOR_HASH.ToString();
		return Convert.ToBase64String(MD5.HashData(Encoding.UTF8.GetBytes(salted)));
	}
	#endregion

	#region ADS, LEADERBOARD, ACHIVEMENTS
	private static string Today
	{
		get { return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }
	}

	// реклама готова и показов за сегодня меньше MAX_ADS_PER_DAY
	public bool isShowAdsVideo(string ads, string adsKey)
	{
		if (!Advertisement.IsReady(ads))
		{
			return false;
		}
		ShowAdsData showAds = Dictionary_ShowAds[adsKey];
		return showAds.Day != Today || showAds.Count < MAX_ADS_PER_DAY;
	}

	// награда (callback) только за досмотренную рекламу
	public void ShowAdsVideo(string ads, string adsKey, RewardedVideoAdsCallBackDelegate callback)
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = delegate(ShowResult result)
		{
			if (result == ShowResult.Finished)
			{
				ShowAdsData showAds = Dictionary_ShowAds[adsKey];
				if (showAds.Day != Today)
				{
					showAds.Day = Today;
					showAds.Count = 0;
				}
				showAds.Count++;
				callback(EngineDefine.ADS_RESULT.Finished);
			}
		};
		Advertisement.Show(ads, options);
	}

	public void DM_ShowLeaderboard(string leaderboardId)
	{
		Social.ShowLeaderboardUI(leaderboardId);
	}

	public void DM_SubmitScore(string leaderboardId, int score)
	{
		Social.ReportScore(score, leaderboardId, delegate(bool success)
		{
			Debug.Log("ReportScore " + leaderboardId + " " + score + ": " + success);
		});
	}

	public void DM_ShowAchievements()
	{
		Social.ShowAchievementsUI();
	}

	public void DM_UnlockAchivements(string achivementId, float progress = 100f)
	{
		Social.ReportProgress(achivementId, progress, delegate(bool success)
		{
			Debug.Log("ReportProgress " + achivementId + " " + progress + ": " + success);
		});
	}
	#endregion

	#region SOUND, SCENE TRANSITION
	public void SetSoundVolume(float volume)
	{
		EngineAudio engineAudio = Managers.engineAudio;
		foreach (AudioSource source in new AudioSource[] { engineAudio.SoundBomberFx, engineAudio.SoundFx, engineAudio.VoiceFx, engineAudio.TowerFx, engineAudio.UIButtonBuy, engineAudio.UIButtonBonus, engineAudio.UIButton, engineAudio.UIButtonLine, engineAudio.SoundLineFx })
		{
			if (source != null)
			{
				source.volume = volume;
			}
		}
	}

	public void SetMusicVolume(float volume)
	{
		Managers.engineAudio.MusicFx.volume = volume;
	}

	// затухание всех звучащих источников сцены перед переходом
	public void FadeOutMusic()
	{
		List<AudioSource> sources = new List<AudioSource>();
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			foreach (AudioSource source in root.GetComponentsInChildren<AudioSource>())
			{
				if (source.isPlaying)
				{
					sources.Add(source);
				}
			}
		}
		StartCoroutine(FadeOutSources(sources));
	}

	private IEnumerator FadeOutSources(List<AudioSource> sources)
	{
		float[] startVolume = new float[sources.Count];
		for (int i = 0; i < sources.Count; i++)
		{
			startVolume[i] = sources[i].volume;
		}
		for (float time = 0f; time < FADE_TIME; time += Time.unscaledDeltaTime)
		{
			for (int i = 0; i < sources.Count; i++)
			{
				if (sources[i] != null)
				{
					sources[i].volume = startVolume[i] * (1f - time / FADE_TIME);
				}
			}
			yield return null;
		}
		for (int i = 0; i < sources.Count; i++)
		{
			if (sources[i] != null)
			{
				sources[i].Stop();
				sources[i].volume = startVolume[i];
			}
		}
	}

	// затемнение (alpha 1) или проявление (alpha 0) сцены картинкой; затем загрузка сцены, если она названа
	public IEnumerator FadeTransitionScene(Image image, float alpha, string sceneName = "")
	{
		image.gameObject.SetActive(true);
		Color color = image.color;
		float startAlpha = color.a;
		for (float time = 0f; time < FADE_TIME; time += Time.unscaledDeltaTime)
		{
			color.a = Mathf.Lerp(startAlpha, alpha, time / FADE_TIME);
			image.color = color;
			yield return null;
		}
		color.a = alpha;
		image.color = color;
		if (alpha == 0f)
		{
			image.gameObject.SetActive(false);
		}
		if (!string.IsNullOrEmpty(sceneName))
		{
			SceneManager.LoadScene(sceneName);
			yield return null;
			// сцена не загрузилась: текущая остаётся, проявляем её обратно
			if (SceneManager.GetActiveScene().name != sceneName)
			{
				yield return FadeTransitionScene(image, 0f);
			}
		}
	}
	#endregion
}
