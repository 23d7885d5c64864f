using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Summons the army in battle: once a kind's summon is unlocked, one unit of that kind every
/// UpgradeData.summonTime seconds of its summon level, picked from GameData's summon list.
/// </summary>
public class SummonArmyController : MonoBehaviour {

	private float rangeTimer, meleeTimer;
	private int summonCount;

	void Start(){
		GameData.GetInstance().SummonUnitList();
	}

	void Update(){
		rangeTimer = SummonArmy("Range", GameData.GetInstance().GetSummonRangeLevel(), rangeTimer);
		meleeTimer = SummonArmy("Melee", GameData.GetInstance().GetSummonMeleeLevel(), meleeTimer);
	}

	// Counts the kind's summon time and returns it, or 0 after a unit is made or while it is locked.
	float SummonArmy(string armyType, int summonLevel, float timer){
		if(summonLevel <= 0){
			return 0;
		}
		timer += Time.deltaTime;
		if(timer < UpgradeData.summonTime[summonLevel]){
			return timer;
		}
		List<ArmyXmlData> units = new List<ArmyXmlData>();
		foreach(ArmyXmlData unit in GameData.GetInstance().summonUnitList){
			if(unit.Data.armyType.Equals(armyType)){
				units.Add(unit);
			}
		}
		GameObject army = (GameObject)Instantiate(Resources.Load("Prefab/Army/" + armyType + "/" + armyType + "Army"));
		// Each unit has a name of its own, because ArmyController finds its FirePoint by name.
		summonCount++;
		army.name = armyType + "Army" + summonCount;
		army.transform.position = GameObject.Find("MeleeTypeSpawnPoint").transform.position;
		army.GetComponent<ArmyController>().SetArmyData(units[Random.Range(0, units.Count)]);
		return 0;
	}
}
