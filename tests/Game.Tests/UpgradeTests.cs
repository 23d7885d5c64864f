/*
 * Tests the upgrade popup's unit and summon rows, and GameData's price, stat and short-amount
 * rules. UpgradeScreenTest holds the steps this file shares with the pet and egg tests. Open funds
 * meat through the coin store and elixir through the money store, opens the popup and waits for it
 * to settle. Press holds a zero-distance drag, TapAndWait taps a button, and Yes and No answer the
 * warning dialog. Several tests preset unit levels through PlayerPrefs keys before Open, so the
 * popup starts from them.
 */
using System;
using UnityEngine;
using Xunit;

public abstract class UpgradeScreenTest : GameTest
{
	protected static GameData Data { get { return GameData.GetInstance(); } }

	protected static void Open(int meat, int elixir)
	{
		// Because meat is added with AddCoin and elixir with AddMoney, the tests read meat with
		// GetCoin and elixir with GetMoney.
		Data.AddCoin(meat);
		Data.AddMoney(elixir);
		UIHandler.GetInstance().OpenPopup("upgrade");
		Player.Wait(1.5f);
	}

	/// <summary>A press held still for a few frames, as a finger taps.</summary>
	protected static void Press(string path)
	{
		// A drag of zero distance followed by half a second, used for tabs, gacha rows and locked
		// rows.
		Player.Drag(path, 0);
		Player.Wait(0.5f);
	}

	protected static void TapAndWait(string path)
	{
		Player.Tap(path);
		Player.Wait(0.5f);
	}

	protected static void Yes() { TapAndWait("WarnningDialog/YesBtn"); }
	protected static void No() { TapAndWait("WarnningDialog/NoBtn"); }
}

public class UnitUpgradeTests : UpgradeScreenTest
{
	[Fact]
	public void ARowShowsItsUnitAndATapUpgradesItWithMeat()
	{
		// The first row costs 50 meat, so 5000 - 50 = 4950. Its level goes from 1 to 2, power
		// becomes 4 and the next price doubles to 100.
		Open(5000, 0);
		Assert.Equal("Archer", Text("UpgradeItem0/ItemDescription"));
		Assert.Equal("Lv1", Text("UpgradeItem0/ItemLevelText"));
		Assert.Equal("50", Text("UpgradeItem0/ItemPrice"));
		Assert.Equal("Row_chicken-01", SpriteName("UpgradeItem0/ItemPriceType"));
		Assert.Equal("Row_bottle-01", SpriteName("UpgradeItem2/ItemPriceType"));

		TapAndWait("UpgradeItem0/LevelBG");
		Assert.Equal(4950, Data.GetCoin());
		Assert.Equal(2, Data.GetRangeUnitLevel(1));
		Assert.Equal(4, Data.LoadSingleData("Range1Power", 0));
		Assert.Equal("Lv2", Text("UpgradeItem0/ItemLevelText"));
		Assert.Equal("Dmg:4", Text("UpgradeItem0/ItemPowerText"));
		Assert.Equal("100", Text("UpgradeItem0/ItemPrice"));
	}

	[Fact]
	public void ElixirUnitsCostTheirBasePriceAndEveryFifthLevelBuysSpeed()
	{
		// Presets melee unit 2 at level 5 with power 20. Its upgrade to level 6 lowers the time
		// shown to 1.9/s and leaves power at 20.
		PlayerPrefs.SetInt("Melee2Level", 5);
		PlayerPrefs.SetInt("Melee2Power", 20);
		Open(5000, 12);
		Assert.Equal("1.9/s", Text("UpgradeItem3/ItemUpgradeTypeText"));
		TapAndWait("UpgradeItem2/LevelBG");
		// 12 elixir less the row's price of 5 leaves 7.
		Assert.Equal(7, Data.GetMoney());
		Assert.Equal(2, Data.GetRangeUnitLevel(2));
		TapAndWait("UpgradeItem3/LevelBG");
		Assert.Equal(6, Data.GetMeleeUnitLevel(2));
		Assert.Equal(1.9f, Data.LoadSingleData("Melee2Speed", 0f), 3);
		Assert.Equal(20, Data.LoadSingleData("Melee2Power", 0));
		Assert.Equal(5000 - 150 * 5, Data.GetCoin());
	}

	[Fact]
	public void TooLittleMeatOpensTheWarningWhoseYesOpensTheShop()
	{
		// 10 meat is below the first row's price of 50, so the level stays 1 and the meat stays
		// 10. Yes then swaps the upgrade popup for the shop.
		Open(10, 0);
		TapAndWait("UpgradeItem0/LevelBG");
		Assert.Equal("You Need more Meat.", Text("WarnningDescription"));
		Assert.Equal(1, Data.GetRangeUnitLevel(1));
		Yes();
		Assert.Null(GameObject.Find("UpgradePopup(Clone)"));
		Assert.NotNull(GameObject.Find("ShopPopup(Clone)"));
		Assert.Equal(10, Data.GetCoin());
	}

	[Fact]
	public void TooLittleElixirWarnsAndNoGivesTheScreenBack()
	{
		Open(5000, 2);
		TapAndWait("UpgradeItem2/LevelBG");
		Assert.Equal("You Need more Elixir.", Text("WarnningDescription"));
		// No closes only the warning, and the next meat upgrade shows the screen still works.
		No();
		TapAndWait("UpgradeItem0/LevelBG");
		Assert.Equal(2, Data.GetRangeUnitLevel(1));
	}

	[Fact]
	public void ScrollingShowsLockedThemeRowsWhichOnlyWarn()
	{
		Open(5000, 100);
		Assert.False(GameObject.Find("UpgradeItem4/LevelBG").renderer.enabled);
		Assert.Equal("Theme", Text("UpgradeItem4/ItemUpgradeTypeText"));
		Assert.Equal(0.5f, GameObject.Find("UpgradeItem4/ItemBG").GetComponent<SpriteRenderer>().color.r);
		// A drag of 3 moves the list to y 4.5, showing the locked theme row and hiding the summon
		// row. A drag of 30 stops at 10.5, so scrolling is clamped.
		Player.Drag("UpgradeItemList", 3);
		Assert.Equal(4.5f, GameObject.Find("UpgradeItemList").transform.position.y, 3);
		Assert.True(GameObject.Find("UpgradeItem4/LevelBG").renderer.enabled);
		Assert.False(GameObject.Find("UpgradeItemRangeSummon/LevelBG").renderer.enabled);
		Player.Drag("UpgradeItemList", 30);
		Assert.Equal(10.5f, GameObject.Find("UpgradeItemList").transform.position.y, 3);
		Player.Drag("UpgradeItemList", -9);
		Press("UpgradeItem4/LevelBG");
		// Pressing the locked theme row only warns; the level and the meat stay unchanged.
		Assert.Equal("You must unlock new \ntheme.", Text("WarnningDescription"));
		Assert.Equal(1, Data.GetRangeUnitLevel(3));
		Assert.Equal(5000, Data.GetCoin());
	}

	[Fact]
	public void TheSummonRowsBuySummonSpeedUntilMaxed()
	{
		Open(100000, 0);
		// The summon row starts at Unlock with no time shown. The first tap unlocks it at level 1,
		// and prices read short, 500 then 2K. After five levels it shows Maxed, having cost 30600
		// meat in all.
		Assert.Equal("Summon Time:--/s", Text("UpgradeItemRangeSummon/ItemPowerText"));
		Assert.Equal("Unlock", Text("UpgradeItemRangeSummon/ItemLevelText"));
		TapAndWait("UpgradeItemRangeSummon/LevelBG");
		Assert.Equal("Summon Time:10/s", Text("UpgradeItemRangeSummon/ItemPowerText"));
		Assert.Equal("Lv1", Text("UpgradeItemRangeSummon/ItemLevelText"));
		Assert.Equal("500", Text("UpgradeItemRangeSummon/ItemPrice"));
		TapAndWait("UpgradeItemRangeSummon/LevelBG");
		Assert.Equal("2K", Text("UpgradeItemRangeSummon/ItemPrice"));
		for (int i = 0; i < 4; i++) TapAndWait("UpgradeItemRangeSummon/LevelBG");
		Assert.Equal(5, Data.GetSummonRangeLevel());
		Assert.Equal("Maxed", Text("UpgradeItemRangeSummon/ItemPrice"));
		Assert.Equal(100000 - 30600, Data.GetCoin());
		// The melee summon row levels separately from the range one.
		TapAndWait("UpgradeItemMeleeSummon/LevelBG");
		Assert.Equal(1, Data.GetSummonMeleeLevel());
	}

	[Fact]
	public void AUnitAtTheTopLevelShowsMaxedAndUpgradesNoMore()
	{
		// Range unit 1 preset at level 50 shows Maxed, and a tap leaves its level and the meat
		// unchanged.
		PlayerPrefs.SetInt("Range1Level", 50);
		PlayerPrefs.SetInt("Range1Power", 80);
		Open(5000, 0);
		Assert.Equal("Maxed", Text("UpgradeItem0/ItemPrice"));
		Assert.Equal("Dmg:82", Text("UpgradeItem0/ItemPowerText"));
		TapAndWait("UpgradeItem0/LevelBG");
		Assert.Equal(50, Data.GetRangeUnitLevel(1));
		Assert.Equal(5000, Data.GetCoin());
	}

	[Fact]
	public void InTheTutorialOnlyRowTwoUpgradesFreeAndCancelMovesOn()
	{
		// At tutorial step 7 only row 2 upgrades, at no cost. That upgrade moves the step to 8,
		// and Cancel moves it to 9.
		TutorialHandler.GetInstance().TutorialNextStep(7);
		Open(0, 0);
		Assert.Equal("0", Text("UpgradeItem2/ItemPrice"));
		TapAndWait("UpgradeItem0/LevelBG");
		Assert.Equal(1, Data.GetRangeUnitLevel(1));
		TapAndWait("UpgradeItem2/LevelBG");
		Assert.Equal(2, Data.GetRangeUnitLevel(2));
		Assert.Equal(8, Data.GetTutorialStatus());
		Assert.Equal(0, Data.GetMoney());
		Player.Tap("UpgradeCancel");
		Assert.Equal(9, Data.GetTutorialStatus());
		Player.Wait(0.5f);
		Assert.Null(GameObject.Find("UpgradePopup(Clone)"));
	}
}

public class GameDataRuleTests : GameTest
{
	[Fact]
	public void StatsFollowTheUpgradeRuleAndPricesAndAmountsReadShort()
	{
		GameData data = GameData.GetInstance();
		// Power from base 10 grows as level times base up to level 5, holds at 50 for level 6,
		// then rises to 60 at level 7. Speed from base 2 holds through level 5, then drops by 0.1
		// at levels 6 and 11.
		Assert.Equal(new[] { 10, 20, 50, 50, 60 }, Array.ConvertAll(new[] { 1, 2, 5, 6, 7 }, l => data.GetRangePowerLevel(1, l, 10)));
		Assert.Equal(new[] { 2f, 2f, 1.9f, 1.8f }, Array.ConvertAll(new[] { 1, 5, 6, 11 }, l => (float)Math.Round(data.GetMeleeAttackSpeedLevel(1, l, 2f), 3)));
		Assert.Equal(150, data.computingUpdatePrice(50, 3));
		// Amounts of a thousand or more are cut to one decimal with K or M; for example, 1550
		// gives "1.5K" and 2345678 gives "2.3M".
		Assert.Equal(new[] { "950", "1.5K", "2.3M" }, Array.ConvertAll(new[] { 950, 1550, 2345678 }, data.computingCoinToString));
	}

	[Fact]
	public void OnlyUnlockedThemesUnitsCanBeSummoned()
	{
		GameData data = GameData.GetInstance();
		// Theme 1 starts unlocked and theme 2 locked. Unlocking theme 2 through its PlayerPrefs
		// key and rebuilding raises the summon list from 4 units to 6.
		Assert.Equal(1, data.GetUnlockThemeStatus(1));
		Assert.Equal(0, data.GetUnlockThemeStatus(2));
		data.SummonUnitList();
		Assert.Equal(4, data.summonUnitList.Count);
		PlayerPrefs.SetInt("UnlockTheme2", 1);
		data.SummonUnitList();
		Assert.Equal(6, data.summonUnitList.Count);
	}
}
