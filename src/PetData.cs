using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's eggs and pets, saved in PlayerPrefs, and the selected pet. Most lookups take the
/// 1-based index their callers pass; the two removals and FeedEggDataAmount take a 0-based row
/// index.
/// </summary>
public class PetData {

	public class SaveEggData {
		// 1 is the best grade, 3 the plainest
		public int eggGrade;
		public int eggFood;
		public int eggMaxFood;
	}

	public class SavePetData {
		public int petID;
		public int petGrade;
		public int petSkillID;
		public int petLevel;
	}

	private static PetData instance;
	// meat for one food
	private int feedPrice = 100;
	private int petKinds = 3;
	private int skillKinds = 5;

	public static PetData GetInstance(){
		if(instance == null){
			instance = new PetData();
		}
		return instance;
	}

	//----------saved lists----------

	private List<int[]> Load(string key){
		List<int[]> list = new List<int[]>();
		foreach(string entry in PlayerPrefs.GetString(key, "").Split(';')){
			if(entry.Length > 0){
				string[] fields = entry.Split(',');
				int[] values = new int[fields.Length];
				for(int i = 0; i < fields.Length; i++){
					values[i] = int.Parse(fields[i]);
				}
				list.Add(values);
			}
		}
		return list;
	}

	private void Save(string key, List<int[]> list){
		string text = "";
		foreach(int[] values in list){
			if(text.Length > 0){
				text += ";";
			}
			for(int i = 0; i < values.Length; i++){
				if(i > 0){
					text += ",";
				}
				text += values[i];
			}
		}
		PlayerPrefs.SetString(key, text);
	}

	public SaveEggData[] GetAllEggData(){
		List<int[]> eggs = Load("EggData");
		SaveEggData[] allEggs = new SaveEggData[eggs.Count];
		for(int i = 0; i < eggs.Count; i++){
			allEggs[i] = new SaveEggData();
			allEggs[i].eggGrade = eggs[i][0];
			allEggs[i].eggFood = eggs[i][1];
			allEggs[i].eggMaxFood = eggs[i][2];
		}
		return allEggs;
	}

	public SavePetData[] GetAllPetData(){
		List<int[]> pets = Load("PetData");
		SavePetData[] allPets = new SavePetData[pets.Count];
		for(int i = 0; i < pets.Count; i++){
			allPets[i] = new SavePetData();
			allPets[i].petID = pets[i][0];
			allPets[i].petGrade = pets[i][1];
			allPets[i].petSkillID = pets[i][2];
			allPets[i].petLevel = pets[i][3];
		}
		return allPets;
	}

	public int GetPlayerEggDataLength(){
		return Load("EggData").Count;
	}

	public int GetPlayerPetDataLength(){
		return Load("PetData").Count;
	}

	//----------eggs----------

	public SaveEggData GetEggDataWithIndex(int index){
		return GetAllEggData()[index - 1];
	}

	// A new egg of random grade; the better the grade, the more food it needs.
	public void AddNewEggData(){
		int grade = Random.Range(1, 4);
		List<int[]> eggs = Load("EggData");
		eggs.Add(new int[]{grade, 0, (4 - grade) * 3});
		Save("EggData", eggs);
	}

	public void RemoveEggDataWithIndex(int row){
		List<int[]> eggs = Load("EggData");
		eggs.RemoveAt(row);
		Save("EggData", eggs);
	}

	/// <summary>
	/// Buys one food for the egg in that row: "full" when it fills the egg, "feed" otherwise, and
	/// "lack", changing nothing, when the player can't pay.
	/// </summary>
	public string FeedEggDataAmount(int row){
		if(GameData.GetInstance().GetCoin() < feedPrice){
			return "lack";
		}
		GameData.GetInstance().SpendCoin(feedPrice);
		List<int[]> eggs = Load("EggData");
		eggs[row][1] += 1;
		Save("EggData", eggs);
		return eggs[row][1] >= eggs[row][2] ? "full" : "feed";
	}

	//----------pets----------

	public SavePetData GetPetDataWithIndex(int index){
		return GetAllPetData()[index - 1];
	}

	public int GetPetDataLevel(int index){
		return GetPetDataWithIndex(index).petLevel;
	}

	// The damage of that pet kind at that level.
	public int GetPetDataPower(int level, int petID){
		LoadXMLData.getInstance().LoadXML("pet", "XML/Pet/Pet" + petID + ".xml");
		return LoadXMLData.getInstance().GetPetXmlData().Data.basePower * level;
	}

	public float GetPetDataAttackSpeed(int petID){
		LoadXMLData.getInstance().LoadXML("pet", "XML/Pet/Pet" + petID + ".xml");
		return LoadXMLData.getInstance().GetPetXmlData().Data.attackSpeed;
	}

	public void UpgradePetDataLevel(int index){
		List<int[]> pets = Load("PetData");
		pets[index - 1][3] += 1;
		Save("PetData", pets);
	}

	// A new level-1 pet of that grade, of a random kind with a random skill.
	public void AddPetDataWithIndex(int grade){
		List<int[]> pets = Load("PetData");
		pets.Add(new int[]{Random.Range(1, petKinds + 1), grade, Random.Range(1, skillKinds + 1), 1});
		Save("PetData", pets);
	}

	/// <summary>
	/// Removes the pet in that row; the selection stays on the same pet, or is cleared with it.
	/// </summary>
	public void RemovePetDataWithIndex(int row){
		List<int[]> pets = Load("PetData");
		pets.RemoveAt(row);
		Save("PetData", pets);
		int selected = GetCurrentPetData();
		if(selected == row + 1){
			SelectedPetData(0);
		}else if(selected > row + 1){
			SelectedPetData(selected - 1);
		}
	}

	// 1-based index of the selected pet, 0 for none
	public int GetCurrentPetData(){
		return PlayerPrefs.GetInt("CurrentPet", 0);
	}

	public void SelectedPetData(int index){
		PlayerPrefs.SetInt("CurrentPet", index);
	}
}
