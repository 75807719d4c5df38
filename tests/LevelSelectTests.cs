using System.Linq;
using UnityEngine;
using Xunit;

// Level select (LevelScene), loading screen (LoadScene) and the DataManager rules they rest on.
public class LevelSelectTests
{
	static DataManager Data()
	{
		return GameObject.FindGameObjectWithTag("DataManager").GetComponent<DataManager>();
	}

	static string Lines(string output, string prefix)
	{
		return string.Join("\n", output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(prefix)));
	}

	static bool Interactable(string button)
	{
		return !TestHost.Run("click " + button + " Press").Contains("is not interactable");
	}

	[Fact]
	public void LevelItemsShowNameLockAndScoresOfSelectedDifficulty()
	{
		TestHost.Begin();
		string shown = TestHost.Run("frames 60", "show", "objects imgLock");
		Assert.Single(Lines(shown, "imgLock ").Split('\n'));
		Assert.Contains("txtLevelName: LEVEL 1", shown);
		Assert.Contains("txtLevelName: LEVEL 2", shown);
		Assert.Contains("label_Play: PLAY", shown);
		Assert.DoesNotContain("txtPointsName", shown);
		Assert.True(Interactable("btnLeaderboard"));

		// a won difficulty shows its score, health and time on the item
		DataManager.DifficultyData medium = Data().Dictionary_LevelData["Level 01"].Dictionary_DifficultyData["medium"];
		medium.isDisplay = true;
		medium.Dictionary_Data["score"] = "25300";
		medium.Dictionary_Data["health"] = "18";
		medium.Dictionary_Data["time"] = "125.5";
		shown = TestHost.Run("click LevelScene ButtonClick_MEDIUM", "show");
		Assert.EndsWith(" 25 300", Lines(shown, "txtPointsValue: "));
		Assert.Contains("txtHealthValue: 18", shown);
		Assert.Contains("txtTimeValue: 02:05", shown);
	}

	[Fact]
	public void DifficultyChoiceIsHighlightedAndKeptAfterRestart()
	{
		TestHost.Begin();
		Assert.Equal("SelectedMedium 0 0", Lines(TestHost.Run("frames 60", "objects Selected"), "Selected"));
		Assert.Equal("SelectedHard 0 0", Lines(TestHost.Run("click LevelScene ButtonClick_HARD", "frames 2", "objects Selected"), "Selected"));

		EngineLoop.Reset();
		Host.Start();
		Assert.Equal("SelectedHard 0 0", Lines(TestHost.Run("frames 60", "objects Selected"), "Selected"));
	}

	[Fact]
	public void SelectingLevelEnablesPlayAndContinueOnlyWhereTheyWork()
	{
		TestHost.Begin();
		TestHost.Run("frames 60");
		Assert.True(Interactable("btnPlay"));
		Assert.False(Interactable("btnContinue"));

		TestHost.Run("click PanelScroll NextScreen", "frames 120");
		Assert.Equal("Level 02", Data().UserData.CurrentLevelName);
		Assert.False(Interactable("btnPlay"));
		Assert.False(Interactable("btnContinue"));

		DataManager data = Data();
		data.SavePlayerPrefs(data.GetLevelSaveName("Level 01") + ".lastwavesavegame.txt", "2");
		data.SavePlayerPrefs(data.GetLevelSaveName("Level 01", 2), "<item/>");
		TestHost.Run("click PanelScroll PreviousScreen", "frames 120");
		Assert.True(Interactable("btnPlay"));
		Assert.True(Interactable("btnContinue"));
	}

	[Fact]
	public void PlayFadesToLoadingScreenThenLoadsLevel01()
	{
		TestHost.Begin();
		string shown = TestHost.Run("frames 60", "click LevelScene ButtonClick_PlayGame", "wait 1.5", "show");
		Assert.Contains("== scene LoadScene", shown);
		Assert.Contains("labelLoading: LOADING", shown);
		string tip = shown.Split('\n').Single(l => l.StartsWith("labelInfo: ")).Substring(11).Trim();
		Assert.Contains("\"" + tip + "\"", Resources.Load<TextAsset>("Languages/English").text);
		int percent = int.Parse(shown.Split('\n').Single(l => l.StartsWith("labelPercent: ")).Substring(14).Replace("%", "").Trim());
		Assert.InRange(percent, 1, 99);

		// the percent climbs to 100 %, shown for a frame before the level comes
		for (int i = 0; i < 600 && !shown.Contains("== scene Level 01"); i++)
			shown += TestHost.Run("frames 1", "show");
		Assert.Contains("labelPercent: 100 %", shown);
		Assert.Contains("== scene Level 01", shown);
	}

	[Fact]
	public void FourFingersOpenClosedLevelWhichFallsBackToLevel01Scene()
	{
		TestHost.Begin();
		TestHost.Run("frames 60", "click PanelScroll NextScreen", "frames 120", "touch 4", "frames 2");
		Assert.True(Interactable("btnPlay"));
		Assert.Equal("", Lines(TestHost.Run("objects imgLock"), "imgLock"));

		string shown = TestHost.Run("click LevelScene ButtonClick_PlayGame", "wait 7", "show");
		Assert.Contains("== scene Level 01", shown);
		Assert.Equal("Level 01", Data().UserData.CurrentLevelName);
	}

	[Fact]
	public void LeaderboardAndAchievementButtonsOpenSocialUi()
	{
		TestHost.Begin();
		string shown = TestHost.Run("frames 60", "click LevelScene ButtonClick_HARD", "click LevelScene ButtonClick_Leaderboard", "click LevelScene ButtonClick_Achivements");
		Assert.Contains("leaderboard_level_01_hard", shown);
		Assert.Contains("chievements", shown.Substring(shown.IndexOf("leaderboard_level_01_hard")));
	}

	[Fact]
	public void BackAndUpgradeScenesAreRefusedAndMenuStaysUsable()
	{
		TestHost.Begin();
		string shown = TestHost.Run("frames 60", "click LevelScene ButtonClick_Back", "wait 1", "click LevelScene ButtonClick_UpgradeScene", "wait 1", "click LevelScene ButtonClick_EASY", "frames 2", "show");
		Assert.Contains("Scene 'MenuScene' couldn't be loaded", shown);
		Assert.Contains("Scene 'UpgradeScene' couldn't be loaded", shown);
		Assert.Contains("== scene LevelScene", shown);
		Assert.Equal("SelectedEasy 0 0", Lines(TestHost.Run("objects Selected"), "Selected"));
		Assert.DoesNotContain("ImageBlackBackground", TestHost.Run("wait 1", "objects ImageBlack"));
	}

	[Fact]
	public void UserDataAndLevelProgressSurviveReload()
	{
		TestHost.Begin();
		TestHost.Run("frames 60");
		DataManager data = Data();
		data.AddCoins(-123);
		data.UserData.NUNMER_OF_KILLED_ENEMY.Value = 77;
		data.Dictionary_LevelData["Level 02"].Status = "open";
		data.Dictionary_LevelData["Level 01"].Dictionary_DifficultyData["easy"].Dictionary_Data["score"] = "4100";
		data.ModifyUserDataLevels = true;
		TestHost.Run("frames 1");

		EngineLoop.Reset();
		Host.Start();
		TestHost.Run("frames 10");
		data = Data();
		Assert.Equal(500 - 123, data.GetCoins());
		Assert.Equal(77, data.UserData.NUNMER_OF_KILLED_ENEMY.Value);
		Assert.Equal("open", data.Dictionary_LevelData["Level 02"].Status);
		Assert.Equal("4100", data.Dictionary_LevelData["Level 01"].Dictionary_DifficultyData["easy"].Dictionary_Data["score"]);
	}

	[Fact]
	public void TamperedSaveIsNotRead()
	{
		TestHost.Begin();
		TestHost.Run("frames 10");
		DataManager data = Data();
		data.SavePlayerPrefs("Level 01 - medium - Wave 002.xml", "<item/>");
		PlayerPrefs.SetString("Level 01 - medium - Wave 002.xml", "<item money=\"99999\"/>");
		Assert.False(data.CheckPlayerPrefs("Level 01 - medium - Wave 002.xml"));
		Assert.Equal("none", data.LoadPlayerPrefs("Level 01 - medium - Wave 002.xml", "none"));
	}

	[Fact]
	public void BoughtUpgradesChangeStrikeValuesInOrder()
	{
		TestHost.Begin();
		TestHost.Run("frames 10");
		DataManager data = Data();
		var list = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<DataManager.UpgradeDataOperation>>();
		data.GetUpgradeDataList("STRIKE_MINE", list);
		Assert.Empty(list);
		Assert.Equal(150f, data.SetUpgradeDataValue("Power", list, 150f));

		data.UserData.Upgrades.Add("STRIKE_MINE_POWER_1");
		data.UserData.Upgrades.Add("STRIKE_MINE_RELOAD_1");
		data.GetUpgradeDataList("STRIKE_MINE", list);
		Assert.Equal(165f, data.SetUpgradeDataValue("Power", list, 150f), 3);
		Assert.Equal(18f, data.SetUpgradeDataValue("FireReload", list, 20f), 3);
	}
}
