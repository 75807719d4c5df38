using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// The shop, the strikes of the strike panel, the player strikes and the bonus strikes, played through the host
public class StrikeShopTests
{
	// Level 01 loaded, 500 coins, 400 money; the shop open
	static void StartInShop()
	{
		TestHost.Begin();
		TestHost.Run("load Level 01", "frames 120", "click Managers ButtonClick_Shop");
	}

	static int Number(string shown, string label)
	{
		MatchCollection m = Regex.Matches(shown, Regex.Escape(label) + @": *([\d ]+)");
		return int.Parse(m[m.Count - 1].Groups[1].Value.Replace(" ", ""));
	}

	static string[] Lines(string shown, string prefix)
	{
		return shown.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(prefix)).ToArray();
	}

	// aim the strike of a panel button at a point and release
	static string[] Aim(string strike, float x, float y)
	{
		return new[] { "click " + strike + " ButtonClick_Down", "mouse " + x + " " + y, "down", "up" };
	}

	[Fact]
	public void ShopPausesShowsStrikePanelAndSellsStrikesForCoins()
	{
		TestHost.Begin();
		string shown = TestHost.Run("load Level 01", "frames 120", "click Managers PanelWeaponShowHide", "click Managers ButtonClick_WAVE", "wait 2", "show");
		Assert.Empty(Lines(shown, "STRIKE_MINE.Label1"));

		shown = TestHost.Run("click Managers ButtonClick_Shop", "objects Soldier_1", "wait 2", "objects Soldier_1", "show");
		string[] soldiers = Lines(shown, "Soldier_1 ");
		Assert.NotEmpty(soldiers);
		Assert.Equal(soldiers.Take(soldiers.Length / 2), soldiers.Skip(soldiers.Length / 2));
		Assert.Single(Lines(shown, "STRIKE_MINE.Label1"));
		Assert.Equal(500, Number(shown, "label_Coins"));
		Assert.Contains("Shop.STRIKE_MINE.Label1: 100 / coins", shown);
		shown = TestHost.Run("click Managers ButtonClick_Tab TabCoins", "show");
		Assert.Contains("Shop.COINS_PACK_2.Label1: 4.99 $", shown);
		Assert.DoesNotContain("Shop.STRIKE_MINE", shown);

		shown = TestHost.Run("click Managers ButtonClick_Tab TabStore", "click Managers ButtonClick_BuyWeapons STRIKE_MINE",
			"click Managers ButtonClick_BuyWeapons STRIKE_TOWER_HELLFIRE", "click Managers ButtonClick_BuyWeapons STRIKE_TOWER_HELLFIRE", "show");
		Assert.Equal(100, Number(shown, "label_Coins"));
		Assert.Contains("STRIKE_MINE.Label1: 1", shown);
		Assert.Contains("STRIKE_TOWER_HELLFIRE.Label1: 2", shown);
		Assert.Equal(3, Managers.engineShop.WeaponCount);
		// 100 coins: the 150-coin upgrade can't be bought
		Assert.False(Managers.engineShop.Dictionary_ShopButtonData["STRIKE_TOWER_UPGRADE"].btn.interactable);
		shown = TestHost.Run("click Managers ButtonClick_BuyWeapons STRIKE_TOWER_UPGRADE", "show");
		Assert.Equal(100, Number(shown, "label_Coins"));
		Assert.Contains("STRIKE_TOWER_UPGRADE.Label1: \n", shown);

		shown = TestHost.Run("click Managers ButtonClick_Shop", "wait 1", "objects Soldier_1", "show");
		Assert.NotEqual(soldiers.Last(), Lines(shown, "Soldier_1 ").Last());
		Assert.Empty(Lines(shown, "STRIKE_MINE.Label1"));
	}

	// store packs: paid only when the store pays; the ad pack only when an ad is ready
	[Fact]
	public void CoinsComeOnlyFromPaidPurchasesAndWatchedAds()
	{
		StartInShop();
		string shown = TestHost.Run("click Managers ButtonClick_Tab TabCoins", "click Managers ButtonClick_BuyCoins COINS_PACK_2", "click Managers ButtonClick_BuyCoins COINS_ADS", "show");
		Assert.Equal(500, Number(shown, "label_Coins"));
		Assert.False(Managers.engineShop.btnAdsCoins.btn.interactable);
		try
		{
			StoreController.PayPurchases = true;
			Advertisement.Ready = true;
			shown = TestHost.Run("click Managers ButtonClick_BuyCoins COINS_PACK_2", "wait 5.5", "click Managers ButtonClick_BuyCoins COINS_ADS", "click Managers ButtonClick_Tab TabCoins", "show");
		}
		finally
		{
			StoreController.PayPurchases = false;
			Advertisement.Ready = false;
		}
		// 3000 + 300 free, then 50 for the ad
		Assert.Equal(3850, Number(shown, "label_Coins"));
		Assert.Equal(3850, Managers.dataManager.GetCoins());
	}

	// mines laid around the point blow up the enemies that come in reach; mines off the road wait
	[Fact]
	public void MineStrikeLaysMinesThatBlowUpEnemiesInReach()
	{
		StartInShop();
		TestHost.Run("click Managers ButtonClick_BuyWeapons STRIKE_MINE", "click Managers ButtonClick_BuyWeapons STRIKE_MINE", "click Managers ButtonClick_Shop", "click Managers ButtonClick_WAVE", "wait 5");
		string shown = TestHost.Run(Aim("STRIKE_MINE", -4f, 0f).Concat(new[] { "wait 2", "objects WeaponMine", "show" }).ToArray());
		string[] mines = Lines(shown, "WeaponMine");
		Assert.Contains("STRIKE_MINE.Label1: 1", shown);
		Assert.NotEmpty(mines);
		Assert.All(mines, m => Assert.True(Vector2.Distance(new Vector2(-4f, 0f), Point(m)) < 2f));

		shown = TestHost.Run(Aim("STRIKE_MINE", 8f, -11f).Concat(new[] { "wait 30", "objects WeaponMine", "show" }).ToArray());
		Assert.True(Number(shown, "label_Money") > 400);
		mines = Lines(shown, "WeaponMine");
		Assert.Equal(6, mines.Length);
		Assert.All(mines, m => Assert.True(Point(m).y < -9f));
		Assert.Empty(Lines(shown, "STRIKE_MINE.Label1: 1"));
	}

	static Vector2 Point(string objectLine)
	{
		string[] t = objectLine.Split(' ');
		return new Vector2(float.Parse(t[t.Length - 2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(t[t.Length - 1], System.Globalization.CultureInfo.InvariantCulture));
	}

	// the reload runs from the first wave; each full reload raises the level: the next one takes 2.3 times longer, mines get stronger and more
	[Fact]
	public void StrikeReloadRaisesItsUpgradeLevel()
	{
		StartInShop();
		// bought in a frame's Update: the strike's Start comes the next frame
		new GameObject("ClickBuy").AddComponent<CommandInUpdate>().Command = "click Managers ButtonClick_BuyWeapons STRIKE_MINE";
		string shown = TestHost.Run("frames 1", "click Managers ButtonClick_Shop", "wait 10", "show");
		Assert.Contains("STRIKE_MINE.Label2: \n", shown);
		shown = TestHost.Run("click Managers ButtonClick_WAVE", "wait 10", "show");
		Assert.InRange(Number(shown, "STRIKE_MINE.Label2"), 48, 50);
		shown = TestHost.Run("wait 10.1", "show");
		Assert.Contains("STRIKE_MINE.Label2: 100%", shown);
		shown = TestHost.Run("wait 46", "show");
		Assert.Contains("STRIKE_MINE.Label2: 200%", shown);

		shown = TestHost.Run(Aim("STRIKE_MINE", 8f, -11f).Concat(new[] { "wait 3", "objects WeaponMine" }).ToArray());
		Assert.Equal(7, Lines(shown, "WeaponMine").Length);
		Assert.Equal(300f, GameObject.Find("WeaponMine(Clone)").GetComponent<Weapon>().Dictionary_CurrentValue["Power"]);
	}

	// a bought reload upgrade (-10 %) counts once: 18 s, not 16.2 s
	[Fact]
	public void BoughtReloadUpgradeShortensTheStrikeReloadOnce()
	{
		StartInShop();
		Managers.dataManager.UserData.Upgrades.Add("STRIKE_MINE_RELOAD_1");
		string shown = TestHost.Run("click Managers ButtonClick_BuyWeapons STRIKE_MINE", "click Managers ButtonClick_Shop", "click Managers ButtonClick_WAVE", "wait 9", "show");
		Assert.InRange(Number(shown, "STRIKE_MINE.Label2"), 48, 50);
	}

	// the radar must cover a tower: upgrade raises its stage, hellfire sets it on fire
	[Fact]
	public void TowerStrikesUpgradeAndSetHellfireOnTowersUnderTheRadar()
	{
		StartInShop();
		TestHost.Run("click Managers ButtonClick_BuyWeapons STRIKE_TOWER_UPGRADE", "click Managers ButtonClick_BuyWeapons STRIKE_TOWER_HELLFIRE", "click Managers ButtonClick_Shop",
			"mouse 0 7.5", "key Alpha3", "wait 7", "click Managers ButtonClick_WAVE", "wait 1");
		Tower tower = Managers.engineTower.Dictionary_RuntimeTower.Values.Single()._Tower;
		// nothing under the radar: the strike stays
		string shown = TestHost.Run(Aim("STRIKE_TOWER_UPGRADE", 10f, -8f).Concat(new[] { "frames 2", "show" }).ToArray());
		Assert.Contains("STRIKE_TOWER_UPGRADE.Label1: 1", shown);
		// aimed at the tower, then moved away before the release
		shown = TestHost.Run("click STRIKE_TOWER_UPGRADE ButtonClick_Down", "mouse 0.5 7", "down", "mouse 10 -8", "up", "frames 2", "show");
		Assert.Contains("STRIKE_TOWER_UPGRADE.Label1: 1", shown);
		Assert.Equal(0, tower.UpgradeStage);

		shown = TestHost.Run(Aim("STRIKE_TOWER_UPGRADE", 0.5f, 7f).Concat(new[] { "wait 8", "show" }).ToArray());
		Assert.DoesNotContain("STRIKE_TOWER_UPGRADE.Label1: 1", shown);
		Assert.Equal(1, tower.UpgradeStage);

		TestHost.Run(Aim("STRIKE_TOWER_HELLFIRE", 0.5f, 7f).Concat(new[] { "frames 2" }).ToArray());
		Assert.Equal(EngineDefine.HELLFIRE_STATUS.FIRE, tower.StatusHellFire);
	}

	// the player strikes act as soon as they are made (no panel button): health, money, coins
	[Fact]
	public void PlayerStrikesActAtOnce()
	{
		StartInShop();
		string shown = TestHost.Run("click Managers ButtonClick_BuyWeapons STRIKE_PLAYER_HEALTH", "click Managers ButtonClick_BuyWeapons STRIKE_PLAYER_MONEY",
			"click Managers ButtonClick_BuyWeapons STRIKE_PLAYER_COINS", "frames 2", "show", "objects STRIKE_PLAYER_COINS(Clone)");
		Assert.Contains("label_Health: HEALTH 25", shown);
		Assert.Contains("label_Money: 600 MONEY", shown);
		int coins = Number(shown, "label_Coins");
		Assert.InRange(coins, 500 - 210 + 5, 500 - 210 + 20);
		Assert.Equal(coins, Managers.dataManager.GetCoins());
		Assert.Empty(Lines(shown, "STRIKE_PLAYER_COINS(Clone)"));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Managers.engineShop.HealthCount, Managers.engineShop.MoneyCount, Managers.engineShop.WeaponCount });
	}

	// an enemy with a bonus drops it where it dies; a click (or 7 s) makes the strike
	[Fact]
	public void EnemiesDropBonusStrikesThatAClickOrSevenSecondsPickUp()
	{
		TestHost.Begin();
		TestHost.Run("load Level 01", "frames 120", "click Managers ButtonClick_WAVE", "wait 11", "click Managers ButtonClick_WAVE", "wait 2");
		EngineLevel el = Managers.engineLevel;
		UnitEnemy money = el.TargetListGround.Single(u => u.StrikeBonusName == "STRIKE_PLAYER_MONEY");
		UnitEnemy mine = el.TargetListGround.Single(u => u.StrikeBonusName == "STRIKE_MINE");
		Vector2 at = mine.VirtualPosition;
		mine.AddDamage(null, 100000f, 1f);
		string shown = TestHost.Run("frames 1", "objects STRIKE_MINE");
		Assert.Contains(string.Format(System.Globalization.CultureInfo.InvariantCulture, "STRIKE_MINE {0:0.###} {1:0.###}", at.x, at.y), shown);
		shown = TestHost.Run("pointer StrikeBonusClick down", "frames 2", "show");
		Assert.Contains("STRIKE_MINE.Label1: 1", shown);

		int before = Number(shown, "label_Money");
		money.AddDamage(null, 100000f, 1f);
		shown = TestHost.Run("wait 6.5", "show");
		Assert.Equal(before + (int)money.PlayerMoney, Number(shown, "label_Money"));
		shown = TestHost.Run("wait 1", "objects STRIKE_PLAYER_MONEY", "show");
		Assert.Equal(before + (int)money.PlayerMoney + 200, Number(shown, "label_Money"));
		Assert.Empty(Lines(shown, "STRIKE_PLAYER_MONEY"));
	}
}
