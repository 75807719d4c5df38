using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Towers in the Level 01 scene, played through the host
public class TowerTests
{
	// Level 01 loaded; 400 money at start
	static void StartLevel()
	{
		TestHost.Begin();
		TestHost.Run("load Level 01", "frames 30");
	}

	static int Money()
	{
		MatchCollection m = Regex.Matches(TestHost.Run("show"), @"label_Money: (\d+)");
		return int.Parse(m[m.Count - 1].Groups[1].Value);
	}

	static int Count(string prefix)
	{
		return TestHost.Run("objects " + prefix).Split('\n').Count(l => l.StartsWith(prefix));
	}

	static Tower OnlyTower()
	{
		return Managers.engineTower.Dictionary_RuntimeTower.Values.Single()._Tower;
	}

	// key starts placement at the mouse; the grid and the other towers' bases decide
	[Fact]
	public void BuildChargesPriceOnlyWhereAllowed()
	{
		StartLevel();
		TestHost.Run("mouse 0 7.5", "key Alpha3", "frames 2");
		Assert.Equal(300, Money());
		Assert.Equal(1, Count("TOWER_LAZER(Clone)"));

		TestHost.Run("mouse -9 3", "key Alpha3", "frames 2", "mouse 1.5 7.5", "key Alpha3", "frames 2", "key Alpha1", "frames 2");
		Assert.Equal(300, Money());
		Assert.Equal(1, Count("TOWER_LAZER(Clone)"));
		Assert.Equal(0, Count("TOWER_MACHINE_GUN(Clone)"));

		// the tower button pressed, the tower dragged and released on free ground
		TestHost.Run("mouse 3 7.5", "pointer TOWER_ROCKET_LAUNCHER down", "mouse 0 2", "frames 20", "up", "frames 2");
		Assert.Equal(150, Money());
		Assert.Contains("TOWER_TORNADO is not interactable", TestHost.Run("click TOWER_TORNADO ButtonClick_TOWER_BUY TOWER_TORNADO"));
	}

	[Fact]
	public void TowerKillsEnemiesOfTheWave()
	{
		StartLevel();
		TestHost.Run("mouse 0 2", "key Alpha4", "wait 9", "click Managers ButtonClick_WAVE", "wait 20");
		Assert.True(Money() > 250);
		Assert.True(OnlyTower().DamageLog > 0f);
	}

	// a flamethrower's hit sets the soldier burning (BurningPower 2, doubled as the construction ends, for 3 s): it goes on after the tower is sold
	[Fact]
	public void FlameThrowerHitBurnsOnAfterTheTowerIsSold()
	{
		StartLevel();
		TestHost.Run("mouse -7.5 0.5", "key Alpha6", "wait 6", "click Managers ButtonClick_WAVE");
		UnitEnemy hit = null;
		for (int i = 0; i < 900 && hit == null; i++)
		{
			TestHost.Run("frames 1");
			hit = Managers.engineLevel.TargetListGround.FirstOrDefault(u => u.HealthCurrent < u.HealthFull);
		}
		TestHost.Run("key Backspace");
		Assert.Equal(0, Count("TOWER_FLAMETHROWER(Clone)"));
		float health = hit.HealthCurrent;
		TestHost.Run("wait 1");
		Assert.InRange(hit.HealthCurrent, health - 4.1f, health - 3.9f);
		health = hit.HealthCurrent;
		TestHost.Run("wait 3");
		Assert.InRange(hit.HealthCurrent, health - 8.1f, health - 7f);
		health = hit.HealthCurrent;
		TestHost.Run("wait 1");
		Assert.Equal(health, hit.HealthCurrent);
	}

	// select, upgrade with E, target type with Q, sell with Backspace
	[Fact]
	public void TowerPanelUpgradesAndSells()
	{
		StartLevel();
		int price = Managers.engineTower.Dictionary_TowerData["TOWER_LAZER"].Price;
		TestHost.Run("mouse 0 7.5", "key Alpha3", "wait 7", "click Managers rightPanelHide");
		string panel = TestHost.Run("pointer TOWER_LAZER.buttonCollider down", "show");
		Assert.Contains("labelTowerName: Laser", panel);
		Assert.Contains("labelUpgrade: UPGRADE " + (2 * price) + " $", panel);
		Assert.Contains("labelSale: SELL " + (int)(0.7f * price) + " $", panel);

		TestHost.Run("key E");
		Assert.Equal(400 - 3 * price, Money());
		TestHost.Run("wait 7", "pointer TOWER_LAZER.buttonCollider up", "pointer TOWER_LAZER.buttonCollider down");
		Assert.Equal(1, OnlyTower().UpgradeStage);
		Assert.Contains("labelSale: SELL " + (int)(0.7f * 2 * price) + " $", TestHost.Run("show"));

		TestHost.Run("key Q");
		Assert.Equal(EngineDefine.SEARCH_TARGET_TYPE.NEAREST_TOWER, OnlyTower().typeSearchTarget);
		Assert.Contains("button_Optimal is not interactable", TestHost.Run("click button_Optimal ButtonClick_Optimal"));

		TestHost.Run("key Backspace", "frames 1");
		Assert.Equal(400 - 3 * price + (int)(0.7f * 2 * price), Money());
		Assert.Equal(0, Count("TOWER_LAZER(Clone)"));
	}

	// base radii shown while placing and while paused
	[Fact]
	public void RadiiShownWhilePlacingAndPaused()
	{
		StartLevel();
		TestHost.Run("mouse 0 7.5", "key Alpha3", "wait 7", "click Managers rightPanelHide");
		Assert.Equal(0, Count("spriteBaseRadius"));
		TestHost.Run("mouse 6 7.5", "down", "click Managers ButtonClick_TOWER_BUY TOWER_LAZER", "frames 2");
		Assert.Equal(2, Count("spriteBaseRadius"));
		TestHost.Run("up", "frames 1", "wait 7", "click Managers rightPanelHide");
		Assert.Equal(0, Count("spriteBaseRadius"));
		TestHost.Run("click Managers ButtonClick_PAUSE", "frames 1");
		Assert.Equal(2, Count("spriteBaseRadius"));
		TestHost.Run("click Managers ButtonClick_PAUSE", "frames 1");
		Assert.Equal(0, Count("spriteBaseRadius"));
	}

	// hellfire: reload, then F fires for HellFireTime with stronger values, then reloads again
	[Fact]
	public void HellFireCycle()
	{
		StartLevel();
		TestHost.Run("mouse 0 7.5", "key Alpha3", "wait 7");
		Tower tower = OnlyTower();
		Assert.Equal(EngineDefine.HELLFIRE_STATUS.RELOADING, tower.StatusHellFire);
		TestHost.Run("key F");
		Assert.Equal(EngineDefine.HELLFIRE_STATUS.RELOADING, tower.StatusHellFire);

		float power = tower.Dictionary_CurrentValue["Power"];
		tower.ReloadHellFireTimeLeft = 0.1f;
		TestHost.Run("wait 0.2", "pointer TOWER_LAZER.buttonCollider down", "key F", "frames 1");
		Assert.Equal(EngineDefine.HELLFIRE_STATUS.FIRE, tower.StatusHellFire);
		Assert.Equal(4f * power, tower.Dictionary_CurrentValue["Power"]);

		TestHost.Run("wait " + (tower.Dictionary_CurrentValue["HellFireTime"] + 0.1f).ToString(System.Globalization.CultureInfo.InvariantCulture));
		Assert.Equal(EngineDefine.HELLFIRE_STATUS.RELOADING, tower.StatusHellFire);
		Assert.Equal(power, tower.Dictionary_CurrentValue["Power"]);
		Assert.True(tower.ReloadHellFireTimeLeft > tower.Dictionary_CurrentValue["HellFireReload"] - 1f);
	}

	// each target type picks its own enemy among those in range (the howitzer kept from firing)
	[Fact]
	public void TargetChoicePerType()
	{
		StartLevel();
		TestHost.Run("mouse 0 2", "key Alpha7", "wait 8");
		Tower tower = OnlyTower();
		tower.reloadCount = 1e6f;
		TestHost.Run("click Managers ButtonClick_WAVE", "wait 10");
		for (int i = 0; i < Managers.engineLevel.TargetListGround.Count; i++)
		{
			Managers.engineLevel.TargetListGround[i].HealthCurrent = 1000f + 100f * i;
		}
		Assert.Same(Choose(tower, "Strong").Last(), tower.TargetUnitEnemy);
		Assert.Same(Choose(tower, "Weak").First(), tower.TargetUnitEnemy);
		UnitEnemy nearest = Choose(tower, "NearestTower").OrderBy(e => Vector2Distance(tower, e)).First();
		Assert.Same(nearest, tower.TargetUnitEnemy);
	}

	// the enemies in range after the selected tower's target type button was pressed, weakest first
	static UnitEnemy[] Choose(Tower tower, string button)
	{
		TestHost.Run("click Managers ButtonClick_" + button, "frames 1");
		UnitEnemy[] inRange = Managers.engineLevel.TargetListGround.Where(e => Vector2Distance(tower, e) <= tower.Dictionary_CurrentValue["FireRadius"]).OrderBy(e => e.HealthCurrent).ToArray();
		Assert.True(inRange.Length >= 2);
		return inRange;
	}

	static float Vector2Distance(Tower tower, UnitEnemy enemy)
	{
		return UnityEngine.Vector2.Distance(tower.VirtualPosition, enemy.VirtualPosition);
	}
}
