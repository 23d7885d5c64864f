using UnityEngine;

/// <summary>
/// The tutorial's state: isTutorial is set while it runs, and each step reached is saved for
/// GameData.GetTutorialStatus.
/// </summary>
public class TutorialHandler {

	private static TutorialHandler instance;
	public bool isTutorial;

	public static TutorialHandler GetInstance(){
		if(instance == null){
			instance = new TutorialHandler();
		}
		return instance;
	}

	public void TutorialNextStep(int step){
		PlayerPrefs.SetInt("TutorialStep", step);
	}
}
