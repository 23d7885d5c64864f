using UnityEngine;

/// <summary>
/// The selected pet in battle (tagged Pet): its damage and attack speed come from PetData. It fires
/// at the boss every petAttackSpeed seconds while the boss can be attacked and isn't escaping.
/// </summary>
public class PetController : MonoBehaviour {

	public int petPower;
	public float petAttackSpeed;
	private int petID;
	private float attackTimer;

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
		petID = pet.petID;
		petPower = PetData.GetInstance().GetPetDataPower(pet.petLevel, pet.petID);
		petAttackSpeed = PetData.GetInstance().GetPetDataAttackSpeed(pet.petID);
	}

	void Update(){
		GameObject boss = GameObject.FindGameObjectWithTag("Boss");
		if(boss == null || !boss.GetComponent<BossController>().canAttack || MonsterEscapeBar.GetInstance().CheckEscape()){
			return;
		}
		attackTimer += Time.deltaTime;
		if(attackTimer < petAttackSpeed){
			return;
		}
		attackTimer = 0;
		GameObject bullet = (GameObject)Instantiate(Resources.Load("Prefab/Army/PetBullet"));
		bullet.transform.position = transform.position;
		bullet.GetComponent<PetArmyBullet>().bulletDamage = petPower;
		bullet.GetComponent<PetArmyBullet>().SetPetID(petID);
	}

	// Removes this pet from battle.
	public void PetDeath(){
		Destroy(gameObject);
	}
}
