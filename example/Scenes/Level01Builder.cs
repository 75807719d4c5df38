using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The `Level 01` scene as its scene file holds it: the Managers object, the canvas, the camera, the roads and the prefabs.
// Objects are named as the fields they fill; labels of a button are named "<button>.<field>".
public static partial class Level01Builder
{
	static readonly string[] Towers = { "TOWER_MACHINE_GUN", "TOWER_NITROGEN", "TOWER_LAZER", "TOWER_ROCKET_LAUNCHER", "TOWER_LIGHTNING", "TOWER_FLAMETHROWER", "TOWER_HOWITZER", "TOWER_TORNADO", "TOWER_COMMAND_POST" };
	static readonly string[] Strikes = { "STRIKE_MINE", "STRIKE_TOWER_UPGRADE", "STRIKE_TOWER_HELLFIRE", "STRIKE_PLAYER_HEALTH", "STRIKE_PLAYER_MONEY", "STRIKE_PLAYER_COINS" };
	// strikes with a reload wait on the strike panel; the player strikes act as soon as they are made (bought or picked up)
	static readonly string[] PanelStrikes = { "STRIKE_MINE", "STRIKE_TOWER_UPGRADE", "STRIKE_TOWER_HELLFIRE" };
	static readonly string[] CoinPacks = { "COINS_PACK_1", "COINS_PACK_2", "COINS_PACK_3", "COINS_ADS" };

	public static void Build()
	{
		GameObject cam = Go("CameraMain", null);
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographicSize = 16f;

		GameObject managers = Go("Managers", null);
		DataLevel dl = managers.AddComponent<DataLevel>();
		EngineLevel el = managers.AddComponent<EngineLevel>();
		EngineTower et = managers.AddComponent<EngineTower>();
		EngineStrike es = managers.AddComponent<EngineStrike>();
		EngineShop sh = managers.AddComponent<EngineShop>();
		EngineAudio ea = managers.AddComponent<EngineAudio>();
		managers.AddComponent<Managers>();
		el.CameraMain = camera;
		el.cameraEffectSnake = cam.AddComponent<CameraEffectSnake>();
		cam.AddComponent<DragObject>();
		el.soundExplosion = Go("soundExplosion", managers).AddComponent<SoundExplosion>();
		BuildLevelData(dl, el);
		BuildAudio(ea, managers);
		BuildPrefabs(el, et, es);

		// the canvas: screen-space, positions in pixels of the 1920x1080 screen
		GameObject canvas = Go("Canvas", null);
		canvas.AddComponent<RectTransform>();
		el.CanvasAC = canvas.AddComponent<Animator>();
		Place(canvas, 960, 540, 1920, 1080);

		GameObject up = Panel("Panel_Up", canvas, 960, 1040, 1920, 80);
		el.label_Money = Label("label_Money", up);
		el.label_Health = Label("label_Health", up);
		el.label_Wave = Label("label_Wave", up);
		el.buttonWave = Btn("buttonWave", up);
		el.Button_Weapon = Btn("Button_Weapon", up);
		el.label_ButtonWeapon = Label("label_ButtonWeapon", el.Button_Weapon.gameObject);
		el.Button_GetWeapon = Btn("Button_GetWeapon", up);
		el.label_ButtonShop = Label("label_ButtonShop", el.Button_GetWeapon.gameObject);
		sh.AnimateButtonShop = el.Button_GetWeapon.gameObject.AddComponent<AnimateColorImage>();
		sh.AnimateButtonShop.image = el.Button_GetWeapon.image;
		el.Panel_Options = Go("Panel_Options", up);
		el.buttonSpeed = Btn("buttonSpeed", el.Panel_Options);
		el.buttonPause = Btn("buttonPause", el.Panel_Options);
		el.buttonOptions = Btn("buttonOptions", el.Panel_Options);
		el.label_Info_Wave = Label("label_Info_Wave", canvas);
		el.label_Info_Air = Label("label_Info_Air", canvas);
		el.label_GameLog = Label("label_GameLog", canvas, "LOG");
		el.label_GameReplay = Label("label_GameReplay", canvas, "REPLAY");
		el.Panel_FPS = Go("Panel_FPS", canvas);
		el.label_FPS = Label("label_FPS", el.Panel_FPS);
		el.label_FPS_MIN = Label("label_FPS_MIN", el.Panel_FPS);
		el.label_FPS_MAX = Label("label_FPS_MAX", el.Panel_FPS);
		el.label_FPS_AVG = Label("label_FPS_AVG", el.Panel_FPS);
		el.Panel_Time = Go("Panel_Time", canvas);
		el.label_Time = Label("label_Time", el.Panel_Time);

		// strike panel (before the shop: its buttons carry the same names)
		GameObject strikePanel = Panel("Panel_Strike", canvas, 60, 540, 120, 800);
		el.Panel_Strike = strikePanel;
		es.ScrollPanelStrike = Go("ScrollPanelStrike", strikePanel).AddComponent<ScrollRect>();
		es.ButtonStrikeObjects = new GameObject[PanelStrikes.Length];
		for (int i = 0; i < PanelStrikes.Length; i++)
		{
			ButtonData bd = Data(PanelStrikes[i], es.ScrollPanelStrike.gameObject, 2, "");
			ButtonSendMessage msg = bd.gameObject.AddComponent<ButtonSendMessage>();
			StrikeManager sm = bd.gameObject.AddComponent<StrikeManager>();
			sm.StrikeName = PanelStrikes[i];
			sm.btnData = bd;
			sm.buttonMsg = msg;
			es.ButtonStrikeObjects[i] = bd.gameObject;
		}
		es.StrikeManagerObjects = es.ButtonStrikeObjects;

		// tower buttons
		GameObject towersPanel = Panel("Panel_Down_Towers", canvas, 960, 60, 1400, 120);
		el.Panel_Down_Towers = towersPanel;
		et.ButtonTowerObjects = new GameObject[Towers.Length];
		for (int i = 0; i < Towers.Length; i++)
		{
			et.ButtonTowerObjects[i] = Data(Towers[i], towersPanel, 1, "").gameObject;
			string tower = Towers[i];
			EventTrigger.Entry pointerDown = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
			pointerDown.callback.AddListener(e => et.ButtonClick_TOWER_BUY(tower));
			et.ButtonTowerObjects[i].AddComponent<EventTrigger>().triggers.Add(pointerDown);
		}
		et.ImageUIPanel = new[] { strikePanel.GetComponent<Image>(), towersPanel.GetComponent<Image>(), up.GetComponent<Image>() };

		// the right panel: the selected tower
		GameObject right = Panel("Panel_Right", canvas, 1800, 540, 240, 700);
		el.Panel_Right = right;
		et.labelTowerName = Label("labelTowerName", right);
		et.labelTowerInfo = Label("labelTowerInfo", right);
		et.button_Upgrade = Data("button_Upgrade", right, 0, "");
		et.labelUpgrade = et.button_Upgrade.Label1 = Label("labelUpgrade", et.button_Upgrade.gameObject);
		et.button_HellFire = Data("button_HellFire", right, 0, "");
		et.labelActivate = et.button_HellFire.Label1 = Label("labelActivate", et.button_HellFire.gameObject);
		et.button_Sale = Data("button_Sale", right, 0, "");
		et.labelSale = et.button_Sale.Label1 = Label("labelSale", et.button_Sale.gameObject);
		et.button_Optimal = Btn("button_Optimal", right);
		et.labelOptimal = Label("labelOptimal", et.button_Optimal.gameObject);
		et.button_NearestTower = Btn("button_NearestTower", right);
		et.labelNearestTower = Label("labelNearestTower", et.button_NearestTower.gameObject);
		et.button_NearestPath = Btn("button_NearestPath", right);
		et.labelNearestPath = Label("labelNearestPath", et.button_NearestPath.gameObject);
		et.button_Strong = Btn("button_Strong", right);
		et.labelStrong = Label("labelStrong", et.button_Strong.gameObject);
		et.button_Weak = Btn("button_Weak", right);
		et.labelWeak = Label("labelWeak", et.button_Weak.gameObject);
		et.progressUpgrade = Slide("progressUpgrade", right, 0f, 1f);
		et.labelProgressUpgrade = Label("labelProgressUpgrade", et.progressUpgrade.gameObject);
		et.BtnTargetPriorityList = new ButtonData[3];
		for (int i = 0; i < et.BtnTargetPriorityList.Length; i++)
		{
			et.BtnTargetPriorityList[i] = Data("BtnTargetPriority_" + i, right, 0, "");
		}
		et.spriteTargetIconAir = new Sprite("spriteTargetIconAir");
		et.spriteTargetIconGround = new Sprite("spriteTargetIconGround");
		et.spriteTargetIconSea = new Sprite("spriteTargetIconSea");

		// the shop: the store tab (strikes for coins) and the coins tab (coin packs)
		GameObject shop = Panel("Panel_Shop", canvas, 960, 540, 1000, 700);
		el.Panel_Shop = shop;
		sh.label_Coins = Label("label_Coins", shop);
		sh.BtnTabStore = Data("BtnTabStore", shop, 1, "");
		sh.BtnTabGetCoins = Data("BtnTabGetCoins", shop, 1, "");
		sh.TabStore = Go("TabStore", shop);
		sh.TabGetCoins = Go("TabGetCoins", shop);
		sh.InitScrollBarValue = new[] { Go("ScrollbarStore", sh.TabStore).AddComponent<Scrollbar>(), Go("ScrollbarCoins", sh.TabGetCoins).AddComponent<Scrollbar>() };
		sh.ShopButtonObjects = new GameObject[Strikes.Length + CoinPacks.Length];
		for (int i = 0; i < Strikes.Length; i++)
		{
			sh.ShopButtonObjects[i] = Data(Strikes[i], sh.TabStore, 3, "Shop.").gameObject;
		}
		for (int i = 0; i < CoinPacks.Length; i++)
		{
			sh.ShopButtonObjects[Strikes.Length + i] = Data(CoinPacks[i], sh.TabGetCoins, 3, "Shop.").gameObject;
		}
		sh.btnAdsCoins = sh.ShopButtonObjects[sh.ShopButtonObjects.Length - 1].GetComponent<ButtonData>();
		el.BlackBG = Panel("BlackBG", canvas, 960, 540, 1920, 1080);

		// the options panel
		GameObject setting = Panel("Panel_Setting", canvas, 960, 540, 700, 600);
		el.Panel_Setting = setting;
		el.Button_ResumeGame = Btn("Button_ResumeGame", setting);
		el.label_ResumeGame = Label("label_ResumeGame", el.Button_ResumeGame.gameObject);
		el.label_RestartLevel = Label("label_RestartLevel", Btn("Button_RestartLevel", setting).gameObject);
		el.label_ExitGame = Label("label_ExitGame", Btn("Button_ExitGame", setting).gameObject);
		el.Button_LoadGame = Btn("Button_LoadGame", setting);
		el.label_LoadGame = Label("label_LoadGame", el.Button_LoadGame.gameObject);
		el.Button_Screenshot = Btn("Button_Screenshot", setting);
		el.label_Screenshot = Label("label_Screenshot", el.Button_Screenshot.gameObject);
		ea.SliderMusic = Slide("SliderMusic", setting, 0f, 1f);
		el.label_Music = Label("label_Music", ea.SliderMusic.gameObject);
		ea.SliderSound = Slide("SliderSound", setting, 0f, 1f);
		el.label_Sound = Label("label_Sound", ea.SliderSound.gameObject);
		el.SliderSpeed = Slide("SliderSpeed", setting, 1f, 4f);
		// OnValueChanged of the sliders
		ea.SliderMusic.onValueChanged.AddListener(v => ea.MusicVolume());
		ea.SliderSound.onValueChanged.AddListener(v => ea.SoundVolume());
		el.SliderSpeed.onValueChanged.AddListener(v => el.GameSpeed());

		// the load-wave panel: one entry per wave made from ButtonClickGameWavePrefab
		el.PanelGameLoadWave = Panel("PanelGameLoadWave", canvas, 960, 540, 800, 800);
		el.ContentGameLoadWave = Go("ContentGameLoadWave", el.PanelGameLoadWave);
		el.PanelGameLoadWave.SetActive(false);

		el.LineBlackLeft = Panel("LineBlackLeft", canvas, 20, 540, 40, 1080);
		el.LineBlackRight = Panel("LineBlackRight", canvas, 1900, 540, 40, 1080);
		el.LineBlackLeft.SetActive(false);
		el.LineBlackRight.SetActive(false);
		el.ImageBlackBackground = Panel("ImageBlackBackground", canvas, 960, 540, 1920, 1080).GetComponent<Image>();

		// serialized lists (pools, target lists) come empty, never null, as Unity deserialises them
		foreach (System.Reflection.FieldInfo f in typeof(EngineLevel).GetFields())
		{
			if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(el) == null)
			{
				f.SetValue(el, Activator.CreateInstance(f.FieldType));
			}
		}
	}

	// the level's data: roads, grid, TextAssets of src/Assets/Levels/Level 01
	static void BuildLevelData(DataLevel dl, EngineLevel el)
	{
		// any other .xml is a factory save, any .txt a factory replay
		Dictionary<string, TextAsset> assets = new Dictionary<string, TextAsset>();
		List<TextAsset> saves = new List<TextAsset>(), replays = new List<TextAsset>();
		foreach (string file in Directory.GetFiles(LevelFolder()))
		{
			TextAsset asset = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
			assets[asset.name] = asset;
			if (Array.IndexOf(new[] { "WaveGenerator", "Bonus", "Coefficient" }, asset.name) < 0 && file.EndsWith(".xml"))
			{
				saves.Add(asset);
			}
			else if (file.EndsWith(".txt"))
			{
				replays.Add(asset);
			}
		}
		dl.xml_WaveGenerator = assets["WaveGenerator"];
		dl.xml_Bonus = assets["Bonus"];
		dl.xml_Coefficient = assets["Coefficient"];
		dl.BinaryGrid = assets["BinaryGrid"];
		dl.url_xml_WaveGenerator = "";
		dl.FactorySaveList = saves.ToArray();
		dl.FactoryReplayList = replays.ToArray();
		// read by EngineLevel before the wave XML (which sets them again) is loaded
		dl.DifficultyEasyValue = 0.5f;
		dl.DifficultyMediumValue = 1f;
		dl.DifficultyHardValue = 1.5f;
		dl.DifficultyNightmareValue = 2f;
		dl.MapSize = new Vector2(64f, 64f);
		dl.StartCash = 400;
		dl.HealthFull = 20;
		dl.CountWaves = 3;
		dl.GamePlayTimeMax = 600f;
		dl.SpriteTowerMountNumber = 1;
		dl.shadowVector = new Vector2(0.15f, -0.15f);
		dl.SpriteGrid = Go("SpriteGrid", null);
		dl.SpriteGrid.AddComponent<SpriteRenderer>().sprite = new Sprite("SpriteGrid");
		dl.SpriteGrid.SetActive(false);
		dl.ListPathLevel = new[]
		{
			Road("Road_Ground_1", EngineDefine.PATH_TYPE.GROUND, new[] { -14f, 3, -4, 3, -4, -3, 4, -3, 4, 3, 14, 3 }, new[] { -14f, 4, -5, 4, -5, -4, 5, -4, 5, 4, 14, 4 }),
			Road("Road_Air_1", EngineDefine.PATH_TYPE.AIR, new[] { -16f, 12, 0, 8, 16, 12 }),
			Road("Road_Sea_1", EngineDefine.PATH_TYPE.SEA, new[] { -16f, -12, 16, -12 }),
		};
		el.TransformCursorPathParent = Go("TransformCursorPathParent", null);
	}

	// a road: each lane a child, each waypoint a child of its lane
	static PathLevel Road(string name, EngineDefine.PATH_TYPE type, params float[][] lanes)
	{
		PathLevel road = Go(name, null).AddComponent<PathLevel>();
		road.PathType = type;
		for (int i = 0; i < lanes.Length; i++)
		{
			GameObject lane = Go("Lane_" + i, road.gameObject);
			for (int j = 0; j < lanes[i].Length; j += 2)
			{
				Go("Point_" + j / 2, lane).transform.position = new Vector3(lanes[i][j], lanes[i][j + 1], 0f);
			}
		}
		return road;
	}

	// found walking up from the program's folder or the current folder
	static string LevelFolder()
	{
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
		{
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				string p = Path.Combine(d.FullName, "src", "Assets", "Levels", "Level 01");
				if (Directory.Exists(p))
				{
					return p;
				}
			}
		}
		throw new DirectoryNotFoundException("src/Assets/Levels/Level 01");
	}

	// the audio channels (children named as their fields) and clips (blank, named as their fields)
	static void BuildAudio(EngineAudio ea, GameObject managers)
	{
		foreach (System.Reflection.FieldInfo f in typeof(EngineAudio).GetFields())
		{
			if (f.FieldType == typeof(AudioClip))
			{
				f.SetValue(ea, new AudioClip(f.Name, f.Name == "MUSIC_WIN" ? 9f : f.Name == "MUSIC_WIN_20" ? 12f : 1f));
			}
			else if (f.FieldType == typeof(AudioSource))
			{
				AudioSource source = Go(f.Name, managers).AddComponent<AudioSource>();
				if (f.Name != "MusicFx")
				{
					source.clip = new AudioClip(f.Name, 0.5f);
				}
				f.SetValue(ea, source);
			}
		}
	}

	static GameObject Go(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent.transform);
		}
		return go;
	}

	static void Place(GameObject go, float x, float y, float w, float h)
	{
		go.transform.position = new Vector3(x, y, 0f);
		((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
	}

	static GameObject Panel(string name, GameObject parent, float x, float y, float w, float h)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<Image>();
		Place(go, x, y, w, h);
		return go;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Go(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Button Btn(string name, GameObject parent)
	{
		GameObject go = Go(name, parent);
		Image img = go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		b.image = img;
		return b;
	}

	// a button with ButtonData and its labels "<prefix><name>.Label1".."LabelN"
	static ButtonData Data(string name, GameObject parent, int labels, string prefix)
	{
		Button b = Btn(name, parent);
		ButtonData bd = b.gameObject.AddComponent<ButtonData>();
		bd.btn = b;
		bd.img = b.image;
		if (labels > 0)
		{
			bd.Label1 = Label(prefix + name + ".Label1", b.gameObject);
		}
		if (labels > 1)
		{
			bd.Label2 = Label(prefix + name + ".Label2", b.gameObject);
		}
		if (labels > 2)
		{
			bd.Label3 = Label(prefix + name + ".Label3", b.gameObject);
		}
		return bd;
	}

	static Slider Slide(string name, GameObject parent, float min, float max)
	{
		Slider s = Go(name, parent).AddComponent<Slider>();
		s.minValue = min;
		s.maxValue = max;
		return s;
	}
}
