using UnityEngine;
using SimpleJSON;

/// <summary>
/// Opens the popups by name from Prefab/UIPopup and remembers the one open; it makes its own
/// GameObject when the scene has none.
/// </summary>
public class UIHandler : MonoBehaviour {

	private static UIHandler instance;
	public GameObject popup;
	public bool isDimScreen;

	public static UIHandler GetInstance(){
		if(instance == null){
			instance = new GameObject("UIHandler").AddComponent<UIHandler>();
		}
		return instance;
	}

	/// <summary>
	/// "setting" opens SettingPopup, "shop" ShopPopup; "dailyLogin" asks the server for the rewards
	/// first and opens nothing when no reply comes.
	/// </summary>
	public void OpenPopup(string popupName){
		if(popupName.Equals("dailyLogin")){
			StartCoroutine(API.GetDailyLogin(OpenDailyLoginPopup));
			return;
		}
		string prefabName = popupName.Substring(0, 1).ToUpper() + popupName.Substring(1) + "Popup";
		popup = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/" + prefabName));
	}

	private void OpenDailyLoginPopup(JSONNode serverData){
		if(serverData == null){
			return;
		}
		popup = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/DailyLoginPopup"));
		popup.GetComponent<DailyLoginPopup>().data = serverData;
	}

	public void ClosePopup(){
		popup = null;
	}

	public void SetDimScreen(bool dim){
		isDimScreen = dim;
	}
}
