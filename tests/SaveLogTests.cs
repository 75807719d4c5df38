using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Saves, the load-wave panel, game log and replay, screenshot, sound and music in the Level 01 scene
public class SaveLogTests
{
	const string Save1 = "Level 01 - medium - Wave 001.xml", Save2 = "Level 01 - medium - Wave 002.xml";

	static string Level(params string[] commands)
	{
		TestHost.Begin();
		return TestHost.Run(new[] { "load Level 01", "frames 120" }.Concat(commands).ToArray());
	}

	static string Line(string shown, string prefix)
	{
		return shown.Split('\n').Select(l => l.Trim()).Last(l => l.StartsWith(prefix));
	}

	static string Prefs(string key)
	{
		return Managers.dataManager.LoadPlayerPrefs(key, "");
	}

	// the load-wave entries, wave 1 first
	static ButtonClickParam Entry(int wave)
	{
		return Managers.engineLevel.ContentGameLoadWave.transform.GetChild(wave - 1).GetComponent<ButtonClickParam>();
	}

	[Fact]
	public void AutoSaveAtEachWaveAndContinueRestoresIt()
	{
		TestHost.Begin();
		// a device whose locale writes a decimal comma
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		TestHost.Run("frames 60", "click LevelScene ButtonClick_PlayGame", "wait 8", "mouse 0 7.5", "key Alpha3",
			"click Managers ButtonClick_Shop", "click Managers ButtonClick_BuyWeapons STRIKE_MINE", "click Managers ButtonClick_Shop", "click Managers ButtonClick_WAVE", "wait 30");
		Camera.main.orthographicSize = 12f;
		string before = TestHost.Run("wait 36", "show");
		Assert.Contains("label_Wave: WAVE 2 / 3", before);
		// wave 2 saved as the enemies of wave 1 were gone; date and health beside it
		string save = Prefs(Save2);
		Assert.Contains("level=\"Level 01\" difficulty=\"medium\"", save);
		Assert.Contains("health=\"" + Prefs(Save2 + ".health.txt") + "\"", save);
		Assert.Matches("money=\"\\d+\".*camera.size=\"12\"", save);
		Assert.Contains("<strike name=\"STRIKE_MINE\">", save);
		Assert.Matches("<tower name=\"TOWER_LAZER\" .* position.x=\"0\" position.y=\"7.5\"", save);
		Assert.NotEmpty(Prefs(Save2 + ".datetime.txt"));
		Assert.Equal("2", Prefs("Level 01 - medium.lastwavesavegame.txt"));

		string after = TestHost.Run("click Managers ButtonClick_ExitGame", "wait 3", "frames 60", "click LevelScene ButtonClick_Continue", "wait 8", "show", "objects TOWER_LAZER(");
		Assert.Contains("== scene Level 01", after);
		foreach (string label in new[] { "label_Wave:", "label_Money:", "label_Health:", "STRIKE_MINE.Label1:" })
		{
			Assert.Equal(Line(before, label), Line(after, label));
		}
		Assert.Equal("STRIKE_MINE.Label1: 1", Line(after, "STRIKE_MINE.Label1:"));
		Assert.EndsWith(" 0 7.5", Line(after, "TOWER_LAZER(Clone)"));
		Assert.Equal(12f, Camera.main.orthographicSize);
	}

	[Fact]
	public void LoadWavePanelLoadsDeletesAndRestoresFactorySaves()
	{
		string shown = Level("click Managers ButtonClick_WAVE", "frames 5", "click Managers ButtonClick_OPTIONS", "click Managers ButtonClick_GameLoad", "show");
		Assert.Contains("Label: WAVE 1 / LabelTop: HEALTH 20 / LabelBottom: " + Prefs(Save1 + ".datetime.txt"), string.Join(" / ", shown.Split('\n').Select(l => l.Trim())));
		Assert.Contains("Label: WAVE 3", shown);
		Assert.True(Entry(1).Btn.interactable && Entry(1).ButtonClickOptions.Btn.interactable);
		Assert.False(Entry(2).Btn.interactable || Entry(2).ButtonClickOptions.Btn.interactable);

		// the factory save of wave 2 and its replay
		TestHost.Run("click Managers ButtonClick_RestoreSaveReplay");
		Assert.True(Entry(2).Btn.interactable);
		Assert.NotEmpty(Prefs("Level 01 - medium - Wave 002.txt"));

		// the delete button of wave 1
		TestHost.Run("click ButtonDelete ButtonClick");
		Assert.False(Managers.dataManager.CheckPlayerPrefs(Save1));
		Assert.False(Entry(1).Btn.interactable);
		Assert.Contains("is not interactable", TestHost.Run("click ButtonClickGameWave(Clone) ButtonClick"));

		Entry(2).ButtonClick();
		shown = TestHost.Run("wait 3", "show", "objects TOWER_");
		Assert.Contains("label_Wave: WAVE 2 / 3", shown);
		Assert.Contains("label_Money: 460 MONEY", shown);
		Assert.Contains("label_Health: HEALTH 12", shown);
		Assert.Contains("TOWER_ROCKET_LAUNCHER(Clone)1 0 0", shown);

		TestHost.Run("click Managers ButtonClick_DeleteSaveReplay");
		Assert.False(Managers.dataManager.CheckPlayerPrefs(Save2));
		Assert.False(Managers.dataManager.CheckPlayerPrefs("Level 01 - medium - Wave 002.txt"));
		Assert.False(Entry(2).Btn.interactable);
	}

	[Fact]
	public void GameLogSavesActionsPerWaveAndReplayRepeatsThemAtTheirTicks()
	{
		string shown = Level("show");
		Assert.DoesNotContain("label_GameLog:", shown);
		shown = TestHost.Run("click Managers ButtonClick_GameLog", "click Managers ButtonClick_WAVE", "wait 3", "mouse 0 7.5", "key Alpha3", "wait 66", "show");
		Assert.Contains("label_GameLog: LOG", shown);
		// in log mode the game pauses when the wave's last enemy is gone; resumed, wave 2 is saved with the log of wave 1
		Assert.True(Managers.engineLevel.isPause);
		TestHost.Run("click Managers ButtonClick_PAUSE", "frames 5");
		string[] log = Prefs("Level 01 - medium - Wave 001.txt").Split("\r\n");
		Assert.Equal("{\"C\":0,\"S\":[\"wave\",\"\"],\"I\":[],\"F\":[],\"V\":[]}", log[0]);
		Match build = Regex.Match(log[1], "^{\"C\":(\\d+),\"S\":\\[\"build\",\"TOWER_LAZER\"\\],\"I\":\\[\\],\"F\":\\[\\],\"V\":\\[{\"x\":0,\"y\":7.5}\\]}$");
		Assert.True(build.Success, log[1]);
		int tick = int.Parse(build.Groups[1].Value);

		// replay on, wave 1 loaded: the tower is built again at the logged tick
		TestHost.Run("click Managers ButtonClick_GameReplay", "click Managers ButtonClick_OPTIONS", "click Managers ButtonClick_GameLoad", "click ButtonClickGameWave(Clone) ButtonClick", "wait 3");
		Assert.Contains("label_GameReplay: REPLAY", TestHost.Run("show"));
		TestHost.Run("click Managers ButtonClick_PAUSE", "click Managers ButtonClick_WAVE");
		while (Managers.engineLevel.GetGamePlayCounter() <= tick)
		{
			Assert.Empty(Managers.engineTower.Dictionary_RuntimeTower);
			TestHost.Run("frames 1");
		}
		Assert.Contains("TOWER_LAZER(Clone)1 0 7.5", TestHost.Run("objects TOWER_LAZER("));
		Assert.Contains("label_Money: 300 MONEY", TestHost.Run("show"));
	}

	[Fact]
	public void ScreenshotWritesNamedPngWithThePanelsHidden()
	{
		Level("click Managers ButtonClick_OPTIONS", "click Managers ButtonClick_Screenshot");
		Assert.DoesNotContain("label_ResumeGame:", TestHost.Run("frames 1", "show"));
		string file = Directory.GetFiles(Application.persistentDataPath, "*.png").Single();
		Assert.Matches(@"^Level 01 - medium - Wave 001 - \d{4}-\d\d-\d\d_\d\d-\d\d-\d\d\.png$", Path.GetFileName(file));
		Assert.Contains("label_ResumeGame: RESUME", TestHost.Run("frames 1", "show"));
		Assert.True(GameObject.Find("Button_Screenshot").GetComponent<Button>().interactable);
	}

	[Fact]
	public void SlidersKeepVolumesPauseChannelsAndMusicRotates()
	{
		Level("mouse 0 7.5", "key Alpha3");
		EngineAudio audio = Managers.engineAudio;
		string track = audio.MusicFx.clip.name;
		Assert.Matches(@"^track\d\d$", track);
		Assert.True(audio.MusicFx.isPlaying);
		TestHost.Run("wait 3.1");
		Assert.NotEqual(track, audio.MusicFx.clip.name);
		// voices of the language: the built tower reports with the English voice
		TestHost.Run("wait 5");
		Assert.Same(Resources.Load("voice/English/VOICE_CONSTRUCTION_COMPLETE"), audio.VoiceFx.clip);

		TestHost.Run("click Managers ButtonClick_OPTIONS", "click SliderMusic set_value 0", "click SliderSound set_value 0", "frames 2");
		track = audio.MusicFx.clip.name;
		Assert.False(audio.MusicFx.isPlaying);
		Assert.False(audio.SoundFx.isPlaying);
		TestHost.Run("wait 4", "click SliderMusic set_value 0.25", "click SliderSound set_value 0.5", "frames 2");
		Assert.Equal(track, audio.MusicFx.clip.name);
		Assert.True(audio.MusicFx.isPlaying);
		Assert.Equal(0.5f, audio.SoundFx.volume);

		// kept in the user data; the voices follow the language chosen (no German voices here)
		PlayerPrefs.SetString("LanguageSelected", "German");
		EngineLoop.Reset();
		Host.Start();
		TestHost.Run("load Level 01", "frames 120");
		Assert.Equal(0.25f, Managers.dataManager.UserData.MusicVolume);
		Assert.Equal(0.5f, Managers.engineAudio.SliderSound.value);
		Assert.Equal(new[] { 0.25f, 0.5f, 0.5f }, new[] { Managers.engineAudio.MusicFx.volume, Managers.engineAudio.SoundFx.volume, Managers.engineAudio.VoiceFx.volume });
		Assert.Null(Managers.engineAudio.VOICE_CONSTRUCTION_COMPLETE);
	}
}
