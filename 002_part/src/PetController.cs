using UnityEngine;

/// <summary>
/// The selected pet in battle (tagged Pet): its damage and attack speed come from PetData.
/// </summary>
public class PetController : MonoBehaviour {

	public int petPower;
	public float petAttackSpeed;

	void Start(){
		UpdatePetData();
	}

	// Reloads the selected pet's stats, after an upgrade.
	public void UpdatePetData(){
		int index = PetData.GetInstance().GetCurrentPetData();
		if(index == 0){
			return;
		}
		PetData.SavePetData pet = PetData.GetInstance().GetPetDataWithIndex(index);
		petPower = PetData.GetInstance().GetPetDataPower(index, pet.petID);
		petAttackSpeed = PetData.GetInstance().GetPetDataAttackSpeed(pet.petID);
	}

	// Removes this pet from battle.
	public void PetDeath(){
		Destroy(gameObject);
	}
}
