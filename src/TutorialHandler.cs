using UnityEngine;

/// <summary>
/// The tutorial's state: each step reached is saved for GameData.GetTutorialStatus, and the
/// tutorial runs while the saved step lies after 0 and before 105, the last step the screens save.
/// </summary>
public class TutorialHandler {

	private static TutorialHandler instance;
	public bool isTutorial{
		get{
			int step = GameData.GetInstance().GetTutorialStatus();
			return step > 0 && step < 105;
		}
	}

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
