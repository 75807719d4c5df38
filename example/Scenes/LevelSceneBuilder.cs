using UnityEngine;
using UnityEngine.UI;

// The LevelScene scene (level select) as its scene file holds it: objects named as the fields they fill.
public static class LevelSceneBuilder
{
	public static void Build()
	{
		GameObject canvas = UI("Canvas", null);

		GameObject panelScroll = UI("PanelScroll", canvas.transform);
		HorizontalScrollSnap scrollSnap = panelScroll.AddComponent<HorizontalScrollSnap>();
		GameObject content = UI("ContentObject", panelScroll.transform);
		content.AddComponent<GridLayoutGroup>();
		scrollSnap.ScreensContainer = content.GetComponent<RectTransform>();

		GameObject levelScene = new GameObject("LevelScene");
		LevelScene scene = levelScene.AddComponent<LevelScene>();
		scene.DataManagerPrefab = DataManagerPrefab();
		scene.LevelIconPrefab = LevelIconPrefab();
		scene.ContentObject = content;
		scene.PanelScroll = scrollSnap;

		scene.label_Back = Label("label_Back", MakeButton("btnBack", canvas.transform).transform);
		scene.label_Upgrade = Label("label_Upgrade", MakeButton("btnUpgrade", canvas.transform).transform);
		scene.btnPlay = MakeButtonData("btnPlay", canvas.transform, null);
		scene.label_Play = Label("label_Play", scene.btnPlay.transform);
		scene.btnContinue = MakeButtonData("btnContinue", canvas.transform, null);
		scene.label_Continue = Label("label_Continue", scene.btnContinue.transform);
		scene.btnEasy = MakeButtonData("btnEasy", canvas.transform, "SelectedEasy");
		scene.label_Easy = Label("label_Easy", scene.btnEasy.transform);
		scene.btnMedium = MakeButtonData("btnMedium", canvas.transform, "SelectedMedium");
		scene.label_Medium = Label("label_Medium", scene.btnMedium.transform);
		scene.btnHard = MakeButtonData("btnHard", canvas.transform, "SelectedHard");
		scene.label_Hard = Label("label_Hard", scene.btnHard.transform);
		scene.btnNightmare = MakeButtonData("btnNightmare", canvas.transform, "SelectedNightmare");
		scene.label_Nightmage = Label("label_Nightmage", scene.btnNightmare.transform);
		scene.btnLeaderboard = MakeButtonData("btnLeaderboard", canvas.transform, null);
		scene.label_Leaderboard = Label("label_Leaderboard", scene.btnLeaderboard.transform);
		scene.btnAchivements = MakeButtonData("btnAchivements", canvas.transform, null);
		scene.label_Achivements = Label("label_Achivements", scene.btnAchivements.transform);

		scene.sprite_AwardBlood = new Sprite("AwardBlood");
		scene.sprite_AwardSilver = new Sprite("AwardSilver");
		scene.sprite_AwardGold = new Sprite("AwardGold");
		scene.sprite_MapIcon = new Sprite[] { new Sprite("MapIcon_01"), new Sprite("MapIcon_02") };

		scene.ImageBlackBackground = BlackBackground(canvas.transform);

		GameObject music = new GameObject("MusicFx");
		scene.MusicFx = music.AddComponent<AudioSource>();
		scene.MusicFx.clip = new AudioClip("MenuMusic", 60f);
		scene.MusicFx.loop = true;
	}

	// the DataManager prefab, tag DataManager: both menu scenes and the level create it when none lives yet
	public static GameObject DataManagerPrefab()
	{
		GameObject prefab = GameObject.CreatePrefab("DataManager");
		prefab.tag = "DataManager";
		prefab.AddComponent<DataManager>();
		return prefab;
	}

	public static Image BlackBackground(Transform parent)
	{
		Image image = UI("ImageBlackBackground", parent).AddComponent<Image>();
		image.color = new Color(0f, 0f, 0f, 1f);
		return image;
	}

	public static GameObject UI(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>();
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		return go;
	}

	public static Text Label(string name, Transform parent)
	{
		return UI(name, parent).AddComponent<Text>();
	}

	static GameObject MakeButton(string name, Transform parent)
	{
		GameObject go = UI(name, parent);
		go.AddComponent<Image>();
		go.AddComponent<Button>().targetGraphic = go.GetComponent<Image>();
		return go;
	}

	// a button with ButtonData; selectedImage names the highlight image the difficulty buttons show when chosen
	static ButtonData MakeButtonData(string name, Transform parent, string selectedImage)
	{
		GameObject go = MakeButton(name, parent);
		ButtonData data = go.AddComponent<ButtonData>();
		data.btn = go.GetComponent<Button>();
		data.img = selectedImage != null ? UI(selectedImage, go.transform).AddComponent<Image>() : go.GetComponent<Image>();
		return data;
	}

	// the level item: icon, lock, scores of the selected difficulty, awards
	static GameObject LevelIconPrefab()
	{
		GameObject prefab = GameObject.CreatePrefab("LevelIcon");
		prefab.AddComponent<RectTransform>();
		MapIconData item = prefab.AddComponent<MapIconData>();
		item.imgIcon = UI("imgIcon", prefab.transform).AddComponent<Image>();
		item.imgBlack = UI("imgBlack", prefab.transform).AddComponent<Image>();
		item.imgLock = UI("imgLock", prefab.transform).AddComponent<Image>();
		item.txtLevelName = Label("txtLevelName", prefab.transform);
		item.txtPointsName = Label("txtPointsName", prefab.transform);
		item.txtPointsValue = Label("txtPointsValue", prefab.transform);
		item.txtHealthName = Label("txtHealthName", prefab.transform);
		item.txtHealthValue = Label("txtHealthValue", prefab.transform);
		item.txtTimeName = Label("txtTimeName", prefab.transform);
		item.txtTimeValue = Label("txtTimeValue", prefab.transform);
		item.imgAwardEasy = UI("imgAwardEasy", prefab.transform).AddComponent<Image>();
		item.imgAwardMedium = UI("imgAwardMedium", prefab.transform).AddComponent<Image>();
		item.imgAwardHard = UI("imgAwardHard", prefab.transform).AddComponent<Image>();
		return prefab;
	}
}
