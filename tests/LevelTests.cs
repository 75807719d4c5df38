using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The Level 01 scene: start, waves, enemies, end of road, game over, victory, pause/speed/options, labels, kills.
public class LevelTests
{
	static string Start(params string[] commands)
	{
		TestHost.Begin();
		return TestHost.Run(new[] { "load Level 01", "frames 120" }.Concat(commands).ToArray());
	}

	static string[] Lines(string output, string prefix)
	{
		return output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(prefix)).ToArray();
	}

	static UnitEnemy Enemy(string name)
	{
		return GameObject.Find(name).GetComponent<UnitEnemy>();
	}

	static List<UnitEnemy> Enemies()
	{
		EngineLevel el = Managers.engineLevel;
		return el.TargetListGround.Concat(el.TargetListAir).Concat(el.TargetListSea).ToList();
	}

	static void KillAll()
	{
		foreach (UnitEnemy u in Enemies())
		{
			u.AddDamage(null, 1000000f, 1f);
		}
	}

	static float Angle(float a)
	{
		return ((a % 360f) + 360f) % 360f;
	}

	[Fact]
	public void LevelStartShowsLabelsRoadsAndFlickeringWaveButton()
	{
		string shown = Start("show", "objects SpritePath");
		Assert.Contains("label_Money: 400 MONEY", shown);
		Assert.Contains("label_Health: HEALTH 20", shown);
		Assert.Contains("label_Wave: WAVE 1 / 3", shown);
		Assert.Contains("label_Info_Wave: PRESS THE WAVE BUTTON TO START", shown);
		Assert.True(Lines(shown, "SpritePathGround").Length >= 8);
		Assert.True(Lines(shown, "SpritePathAir").Length >= 6);
		Assert.True(Lines(shown, "SpritePathSea").Length >= 6);

		Image wave = GameObject.Find("buttonWave").GetComponent<Button>().image;
		HashSet<string> sprites = new HashSet<string>();
		for (int i = 0; i < 8; i++)
		{
			TestHost.Run("frames 10");
			sprites.Add(wave.overrideSprite.name);
		}
		Assert.Equal(new[] { "BUTTON_SPRITE_WAVE_OFF", "BUTTON_SPRITE_WAVE_ON" }, sprites.OrderBy(s => s));
	}

	// a managers object without a shop, as the game-work check allows: the other managers start
	[Fact]
	public void LevelWithoutShopStartsItsManagers()
	{
		TestHost.Begin();
		GameObject managers = null;
		SceneManager.RegisterScene("Level 01", () =>
		{
			Level01Builder.Build();
			managers = GameObject.Find("Managers");
			Object.Destroy(managers.GetComponent<EngineShop>());
			managers.SetActive(false);
		});
		TestHost.Run("load Level 01", "frames 1");
		managers.SetActive(true);
		string shown = TestHost.Run("frames 120", "show");
		Assert.Equal(ManagerStatus.Started, Managers.engineAudio.status);
		Assert.Contains("label_Wave: WAVE 1 / 3", shown);
	}

	[Fact]
	public void WavesSpawnGroupsInFormationAlongTheirLanes()
	{
		TestHost.Begin();
		// the wave generator XML's difficulties (hard 1.5) replace the scene's
		SceneManager.RegisterScene("Level 01", () =>
		{
			Level01Builder.Build();
			GameObject.Find("Managers").GetComponent<DataLevel>().DifficultyHardValue = 3f;
		});
		string shown = TestHost.Run("frames 60", "click LevelScene ButtonClick_HARD", "load Level 01", "frames 120", "click Managers ButtonClick_WAVE", "frames 3", "show", "objects Soldier_1");
		Assert.Contains("label_Info_Air: AIR RAID IN 1 WAVE", shown);
		Assert.DoesNotContain("PRESS THE WAVE BUTTON", shown);
		Assert.Single(Lines(shown, "Soldier_1 "));
		// hard: health 100 x 1.5
		Assert.Equal(150f, Enemy("Soldier_1 1").HealthFull, 3);
		Assert.Equal(1.5f, Enemy("Soldier_1 1").PlayerScore, 3);

		// wave 1 on Road_Ground_1: 4 soldiers every 1.5 s, lanes in turn, then after 2 s 2 tanks every 3 s
		shown = TestHost.Run("wait 1.6", "objects Soldier_1");
		Assert.Equal(2, Lines(shown, "Soldier_1 ").Length);
		Assert.Equal(4f, Enemy("Soldier_1 2").VirtualPosition.y, 2);
		// the bonus of wave 1 on this road goes to one of the first two soldiers
		Assert.Single(Enemies(), u => u.StrikeBonusName == "STRIKE_PLAYER_MONEY");
		shown = TestHost.Run("wait 9", "objects Soldier_1", "objects Tank_1");
		Assert.Equal(4, Lines(shown, "Soldier_1 ").Length);
		Assert.Equal(2, Lines(shown, "Tank_1 ").Length);
		// the first soldier turned the corner (-4, 3) and walks down
		UnitEnemy first = Enemy("Soldier_1 1");
		Assert.Equal(-4f, first.VirtualPosition.x, 2);
		Assert.Equal(180f, Angle(first.VirtualAngle), 1);

		// the wave button starts the next wave early: groups of 3 soldiers, and the sea road
		shown = TestHost.Run("click Managers ButtonClick_WAVE", "frames 3", "show", "objects Soldier_2", "objects Sea_1");
		Assert.Contains("label_Wave: WAVE 2 / 3", shown);
		Assert.Contains("label_Info_Air: AIR RAID IN THE NEXT WAVE", shown);
		Assert.Equal(3, Lines(shown, "Soldier_2 ").Length);
		Assert.Single(Lines(shown, "Sea_1 "));

		// wave 3: air units in pairs, one boss after 1 s
		shown = TestHost.Run("wait 4", "click Managers ButtonClick_WAVE", "frames 3", "objects Air_1", "objects Boss_1");
		Assert.Equal(2, Lines(shown, "Air_1 ").Length);
		Assert.Empty(Lines(shown, "Boss_1 "));
		shown = TestHost.Run("wait 2", "objects Air_1");
		Assert.Equal(4, Lines(shown, "Air_1 ").Length);
		// the boss: health not scaled by difficulty; cmoney 2, cpower 2, SLOW
		UnitEnemy boss = Enemies().Single(u => u.UnitName == "Boss_1");
		Assert.True(boss.isBoss);
		Assert.Equal(3000f, boss.HealthFull, 3);
		Assert.Equal(200f, boss.PlayerMoney, 3);
		Assert.Equal(20f, boss.PlayerDamage, 3);
		Assert.Equal(0.75f, boss.VelosityCoeff, 3);
	}

	[Fact]
	public void ArmourAbsorbsItsShareUntilDestroyed()
	{
		Start("click Managers ButtonClick_WAVE", "wait 7");
		UnitEnemy tank = Enemy("Tank_1 5");
		Assert.Equal(0.4f, tank.ArmorCurrent, 3);
		tank.AddDamage(null, 100f, 0.1f);
		Assert.Equal(600f - 100f * 0.7f, tank.HealthCurrent, 2);
		tank.AddDamage(null, 100f, 1f);
		Assert.Equal(430f, tank.HealthCurrent, 2);
		Assert.Equal(0f, tank.ArmorCurrent);
	}

	[Fact]
	public void RoadLanesGivePointsByShareOfTheirLength()
	{
		Start();
		PathLevel road = Managers.dataLevel.DictionaryPathLevel["Road_Ground_1"];
		Assert.Equal(new[] { 40f, 44f }, road.DistanceLength);
		Assert.Equal(new Vector2(-14f, 3f), road.GetPoint(0f, 0));
		Assert.Equal(new Vector2(0f, -3f), road.GetPoint(0.5f, 0));
		Assert.Equal(new Vector2(14f, 4f), road.GetPoint(1f, 1));
	}

	[Fact]
	public void EnemiesAtTheEndCostHealthUntilGameOver()
	{
		string shown = Start("click Managers ButtonClick_WAVE", "wait 66", "show", "objects Soldier_1", "objects Tank_1");
		// 4 soldiers x 1 and 2 tanks x 3 reached the end and left
		Assert.Contains("label_Health: HEALTH 10", shown);
		Assert.Empty(Lines(shown, "Soldier_1 "));
		Assert.Empty(Lines(shown, "Tank_1 "));
		Assert.Contains("label_Info_Wave: NEXT WAVE IN", shown);
		Assert.Contains("label_Wave: WAVE 2 / 3", shown);

		shown = TestHost.Run("wait 50", "show");
		Assert.True(Managers.engineLevel.isGameOver);
		Assert.Contains("label_RestartLevel:", shown);
		Assert.DoesNotContain("label_ResumeGame:", shown);
		Assert.False(GameObject.Find("MusicFx").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void KilledEnemiesPayMoneyScoreAndLeaveSoldiersAndExplosions()
	{
		Start("click Managers ButtonClick_WAVE", "wait 7");
		int killed = Managers.dataManager.UserData.NUNMER_OF_KILLED_ENEMY.Value;
		UnitEnemy tank = Enemy("Tank_1 5");
		tank.AddDamage(null, 1000000f, 1f);
		string shown = TestHost.Run("frames 2", "show", "objects Tank_1", "objects Soldier_", "objects Explosion");
		// money of Tank_1: 20
		Assert.Contains("label_Money: 420 MONEY", shown);
		Assert.Equal(killed + 1, Managers.dataManager.UserData.NUNMER_OF_KILLED_ENEMY.Value);
		Assert.Empty(Lines(shown, "Tank_1 5"));
		Assert.NotEmpty(Lines(shown, "Explosion"));
		Assert.Contains(Managers.engineLevel.UnitEnemyGroundPool, u => u == tank);
	}

	[Fact]
	public void VictoryWritesScoreOpensNextLevelAndReturnsToLevelSelectAfterTheWinMusic()
	{
		Start();
		Button wave = GameObject.Find("buttonWave").GetComponent<Button>();
		for (int i = 0; i < 200 && !Managers.engineLevel.isLevelEnd; i++)
		{
			TestHost.Run(wave.interactable ? "click Managers ButtonClick_WAVE" : "frames 1", "frames 30");
			KillAll();
		}
		Assert.Contains("label_Info_Wave: HIGH SCORE", TestHost.Run("show"));
		DataManager.LevelData level = Managers.dataManager.Dictionary_LevelData["Level 01"];
		Assert.Equal("3", level.Dictionary_DifficultyData["medium"].Dictionary_Data["award"]);
		Assert.Equal("5", level.Dictionary_DifficultyData["medium"].Dictionary_Data["achivements"]);
		Assert.Equal("open", Managers.dataManager.Dictionary_LevelData["Level 02"].Status);

		// full health: the 12 s win music, longer than the 7 s default, decides the exit delay
		Assert.Equal("MUSIC_WIN_20", Managers.engineAudio.MusicFx.clip.name);
		Assert.Contains("== scene Level 01", TestHost.Run("wait 11", "show"));
		string shown = TestHost.Run("wait 2", "frames 60", "show");
		Assert.Contains("== scene LevelScene", shown);
		Assert.Matches(@"txtPointsValue: +\d", shown);
		Assert.Contains("txtHealthValue: 20", shown);
	}

	[Fact]
	public void PauseSpeedOptionsEscapeAndPanels()
	{
		Start("click Managers ButtonClick_WAVE", "frames 3");
		Vector2 at = Enemy("Soldier_1 1").VirtualPosition;
		TestHost.Run("click Managers ButtonClick_PAUSE", "wait 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(at, Enemy("Soldier_1 1").VirtualPosition);
		TestHost.Run("click Managers ButtonClick_PAUSE", "click Managers ButtonClick_SPEED", "frames 2");
		Assert.Equal(Managers.dataManager.UserData.GameSpeed, Time.timeScale);
		TestHost.Run("click Managers ButtonClick_SPEED", "frames 2");
		Assert.Equal(1f, Time.timeScale);

		string shown = TestHost.Run("click Managers ButtonClick_OPTIONS", "show");
		Assert.Contains("label_ResumeGame: RESUME", shown);
		Assert.Equal(0f, Time.timeScale);
		shown = TestHost.Run("key Escape", "show");
		Assert.DoesNotContain("label_ResumeGame:", shown);
		Assert.Equal(1f, Time.timeScale);

		GameObject strikes = Managers.engineLevel.Panel_Strike;
		bool shownBefore = strikes.activeSelf;
		TestHost.Run("click Managers PanelWeaponShowHide", "frames 2");
		Assert.NotEqual(shownBefore, strikes.activeSelf);

		shown = TestHost.Run("click Managers ButtonClick_RestartLevel", "wait 3", "show");
		Assert.Contains("label_Wave: WAVE 1 / 3", shown);
		Assert.Empty(Enemies());
		shown = TestHost.Run("click Managers ButtonClick_ExitGame", "wait 3", "show");
		Assert.Contains("== scene LevelScene", shown);
	}

	[Fact]
	public void FpsAndClockLabelsFollowTheUserData()
	{
		string shown = Start("show");
		Assert.DoesNotContain("label_Time:", shown);
		Assert.DoesNotContain("label_FPS:", shown);
		Managers.dataManager.UserData.DisplayTime = true;
		Managers.dataManager.UserData.DisplayFPS = true;
		shown = TestHost.Run("load Level 01", "wait 3", "show");
		Assert.Matches(@"label_Time: \d", shown);
		Assert.Contains("label_FPS: 60", shown);
		Assert.Contains("label_FPS_MIN: 60", shown);
	}
}
