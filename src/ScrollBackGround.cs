using UnityEngine;

/// <summary>
/// The battle's background theme: the current one is saved, and each change moves to the next
/// theme, back to the first after the last, and unlocks it.
/// </summary>
public class ScrollBackGround {

	private static ScrollBackGround instance;

	public static ScrollBackGround GetInstance(){
		if(instance == null){
			instance = new ScrollBackGround();
		}
		return instance;
	}

	public int GetCurrentTheme(){
		return PlayerPrefs.GetInt("CurrentTheme", 1);
	}

	public void ChangeTheme(){
		int theme = GetCurrentTheme() + 1;
		if(theme > GameData.GetInstance().xmlData.Data.maxTheme){
			theme = 1;
		}
		PlayerPrefs.SetInt("CurrentTheme", theme);
		PlayerPrefs.SetInt("UnlockTheme" + theme, 1);
	}
}
