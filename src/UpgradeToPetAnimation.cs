using UnityEngine;

/// <summary>
/// Shows the pet hatched from a full egg, as DrawNewEggAnimation shows a drawn egg, with the
/// scene's card sparkle played again beside it.
/// </summary>
public class UpgradeToPetAnimation : DrawNewEggAnimation {

	void Awake(){
		imagePath = "Images/UI/Upgrade/FX/Pet_";
	}

	void Start(){
		GameObject sparkle = GameObject.Find("MonsterCardEffect");
		if(sparkle != null){
			sparkle.GetComponent<MostorCardEffect>().ReplayUpgradeToPetAnimation();
		}
	}
}
