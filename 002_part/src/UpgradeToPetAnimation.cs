/// <summary>
/// Shows the pet hatched from a full egg, as DrawNewEggAnimation shows a drawn egg.
/// </summary>
public class UpgradeToPetAnimation : DrawNewEggAnimation {

	void Awake(){
		imagePath = "Images/UI/Upgrade/FX/Pet_";
	}
}
