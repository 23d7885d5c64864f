using System;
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
}
