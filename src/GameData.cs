using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved data. Every value is kept in PlayerPrefs, and SaveGameData writes them out.
/// </summary>
public class GameData {

	private static GameData instance;

	// Set while the daily login popup is on screen, so other popups ignore taps.
	public bool isShowingDailyLoginPopup;

	// Main.xml, loaded once
	public MainXmlData xmlData;

	// The units that can be summoned: those whose theme is unlocked. SummonUnitList rebuilds it.
	public List<ArmyXmlData> summonUnitList = new List<ArmyXmlData>();

	public static GameData GetInstance(){
		if(instance == null){
			instance = new GameData();
			LoadXMLData.getInstance().LoadXML("main", "XML/Main/Main.xml");
			instance.xmlData = LoadXMLData.getInstance().GetMainXmlData();
		}
		return instance;
	}

	public void SaveGameData(){
		PlayerPrefs.Save();
	}

	// true means sound effects are off
	public bool getFXSoundStatus(){
		return PlayerPrefs.GetInt("FXSoundOff", 0) == 1;
	}

	public void SaveFXSoundStatus(bool isOff){
		PlayerPrefs.SetInt("FXSoundOff", isOff ? 1 : 0);
	}

	// true means background music is off
	public bool getBGMusicStatus(){
		return PlayerPrefs.GetInt("BGMusicOff", 0) == 1;
	}

	public void SaveBGMusicStatus(bool isOff){
		PlayerPrefs.SetInt("BGMusicOff", isOff ? 1 : 0);
	}

	/// <summary>
	/// The day of the player's run of daily logins: a login on the same date keeps the day, on the
	/// next date adds one, and after a longer gap the run starts again at 1.
	/// </summary>
	public int GetDailyLoginCurrentDay(){
		DateTime today = DateTime.Now.Date;
		string lastLogin = PlayerPrefs.GetString("LastLoginDate", "");
		int day = PlayerPrefs.GetInt("DailyLoginDay", 0);
		if(lastLogin.Equals(today.ToString("yyyy-MM-dd"))){
			day = Math.Max(day, 1);
		}else if(lastLogin.Equals(today.AddDays(-1).ToString("yyyy-MM-dd"))){
			day = day + 1;
		}else{
			day = 1;
		}
		PlayerPrefs.SetString("LastLoginDate", today.ToString("yyyy-MM-dd"));
		PlayerPrefs.SetInt("DailyLoginDay", day);
		return day;
	}

	/// <summary>
	/// The age of the biggest boss caught in that theme; 0 while none is, which locks its album card.
	/// </summary>
	public int GetBossAge(int theme){
		return PlayerPrefs.GetInt("BossAge" + theme, 0);
	}

	public void SaveBossAge(int theme, int age){
		PlayerPrefs.SetInt("BossAge" + theme, age);
	}

	//----------waves----------

	// the boss wave the player has reached
	public int GetWave(){
		return PlayerPrefs.GetInt("Wave", 1);
	}

	public void SaveWave(int wave){
		PlayerPrefs.SetInt("Wave", wave);
	}

	// the wave of lackeys within the current boss wave
	public int GetLackeyWave(){
		return PlayerPrefs.GetInt("LackeyWave", 1);
	}

	public void SaveLackeyWave(int lackeyWave){
		PlayerPrefs.SetInt("LackeyWave", lackeyWave);
	}

	// the flying unit's damage
	public int GetFlyPowerLevel(){
		return PlayerPrefs.GetInt("FlyPowerLevel", 1);
	}

	//----------meat (coin) and elixir (money)----------

	public int GetCoin(){
		return PlayerPrefs.GetInt("Coin", 0);
	}

	public void AddCoin(int amount){
		PlayerPrefs.SetInt("Coin", GetCoin() + amount);
	}

	public void SpendCoin(int amount){
		PlayerPrefs.SetInt("Coin", GetCoin() - amount);
	}

	public int GetMoney(){
		return PlayerPrefs.GetInt("Money", 0);
	}

	public void AddMoney(int amount){
		PlayerPrefs.SetInt("Money", GetMoney() + amount);
	}

	public void SpendMoney(int amount){
		PlayerPrefs.SetInt("Money", GetMoney() - amount);
	}

	//----------unit levels and stats----------

	public int LoadSingleData(string key, int defaultValue){
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public float LoadSingleData(string key, float defaultValue){
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public int GetRangeUnitLevel(int armyID){
		return PlayerPrefs.GetInt("Range" + armyID + "Level", 1);
	}

	public void UpgradeRangeUnitLevel(int armyID, int level){
		PlayerPrefs.SetInt("Range" + armyID + "Level", level);
	}

	public int GetMeleeUnitLevel(int armyID){
		return PlayerPrefs.GetInt("Melee" + armyID + "Level", 1);
	}

	public void UpgradeMeleeUnitLevel(int armyID, int level){
		PlayerPrefs.SetInt("Melee" + armyID + "Level", level);
	}

	public void UpgradeRangePowerLevel(int armyID, int power){
		PlayerPrefs.SetInt("Range" + armyID + "Power", power);
	}

	public void UpgradeMeleePowerLevel(int armyID, int power){
		PlayerPrefs.SetInt("Melee" + armyID + "Power", power);
	}

	public void UpgradeRangeAttackSpeedLevel(int armyID, float speed){
		PlayerPrefs.SetFloat("Range" + armyID + "Speed", speed);
	}

	public void UpgradeMeleeAttackSpeedLevel(int armyID, float speed){
		PlayerPrefs.SetFloat("Melee" + armyID + "Speed", speed);
	}

	/// <summary>
	/// Damage at that level: each upgrade adds basePower, except the ones from a level divisible by
	/// 5, which make the unit faster instead. Example: level 7 with basePower 10 gives 60.
	/// </summary>
	public int GetRangePowerLevel(int armyID, int level, int basePower){
		return (level - (level - 1) / 5) * basePower;
	}

	public int GetMeleePowerLevel(int armyID, int level, int basePower){
		return GetRangePowerLevel(armyID, level, basePower);
	}

	/// <summary>
	/// Seconds between attacks at that level: 0.1 less for every upgrade from a level divisible by 5.
	/// </summary>
	public float GetRangeAttackSpeedLevel(int armyID, int level, float baseSpeed){
		return baseSpeed - (level - 1) / 5 * 0.1f;
	}

	public float GetMeleeAttackSpeedLevel(int armyID, int level, float baseSpeed){
		return GetRangeAttackSpeedLevel(armyID, level, baseSpeed);
	}

	public int GetSummonRangeLevel(){
		return PlayerPrefs.GetInt("SummonRangeLevel", 0);
	}

	public void UpgradeSummonRangeLevel(int currentLevel){
		PlayerPrefs.SetInt("SummonRangeLevel", currentLevel + 1);
	}

	public int GetSummonMeleeLevel(){
		return PlayerPrefs.GetInt("SummonMeleeLevel", 0);
	}

	public void UpgradeSummonMeleeLevel(int currentLevel){
		PlayerPrefs.SetInt("SummonMeleeLevel", currentLevel + 1);
	}

	/// <summary>
	/// The meat price of the upgrade from that level: basePrice at level 1, growing with the level.
	/// </summary>
	public int computingUpdatePrice(int basePrice, int level){
		return basePrice * level;
	}

	/// <summary>
	/// Short form of an amount: 950, 1.5K, 2.3M.
	/// </summary>
	public string computingCoinToString(int amount){
		if(amount >= 1000000){
			return computingTenthsToString(amount / 100000) + "M";
		}else if(amount >= 1000){
			return computingTenthsToString(amount / 100) + "K";
		}
		return "" + amount;
	}

	// A count of tenths as "2" or "2.3".
	private string computingTenthsToString(int tenths){
		if(tenths % 10 == 0){
			return "" + tenths / 10;
		}
		return tenths / 10 + "." + tenths % 10;
	}

	// 0 while the theme is locked; theme 1 is open from the start.
	public int GetUnlockThemeStatus(int theme){
		return theme <= 1 ? 1 : PlayerPrefs.GetInt("UnlockTheme" + theme, 0);
	}

	/// <summary>
	/// Rebuilds the list of units that can be summoned: every range and melee unit whose theme is
	/// unlocked.
	/// </summary>
	public void SummonUnitList(){
		summonUnitList.Clear();
		for(int i = 1; i <= xmlData.Data.maxArmy; i++){
			foreach(string kind in new string[]{"Range", "Melee"}){
				LoadXMLData.getInstance().LoadXML("army", "XML/Army/" + kind + "/" + kind + i + ".xml");
				ArmyXmlData unit = LoadXMLData.getInstance().GetArmyXmlData();
				unit.Data.armyType = kind;
				if(GetUnlockThemeStatus(unit.Data.unlockThemeID) != 0){
					summonUnitList.Add(unit);
				}
			}
		}
	}

	//----------tutorial----------

	public int GetTutorialStatus(){
		return PlayerPrefs.GetInt("TutorialStep", 0);
	}

	// The egg tutorial's first draw, which step 103 starts, is free.
	public bool GetTutorialDrawFirstPetStatus(){
		return GetTutorialStatus() >= 103;
	}
}
