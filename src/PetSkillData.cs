using UnityEngine;

/// <summary>
/// The selected pet's skill: the multipliers it gives the army's damage and attack speed and the
/// number of rewards a killed boss drops. All are 1 without a skill.
/// </summary>
public class PetSkillData {

	private static PetSkillData instance;
	public float upgradeRangePower = 1;
	public float upgradeRangeSpeed = 1;
	public float upgradeMeleePower = 1;
	public float upgradeMeleeSpeed = 1;
	public int upgradeMonsterDropReward = 1;

	public static PetSkillData GetInstance(){
		if(instance == null){
			instance = new PetSkillData();
			// The saved selected pet's skill holds from the start.
			int currentPet = PetData.GetInstance().GetCurrentPetData();
			if(currentPet != 0){
				instance.UpdatePetSkillEffectHandler(PetData.GetInstance().GetPetDataWithIndex(currentPet).petSkillID);
			}
		}
		return instance;
	}

	public SkillXmlData GetPetSkillData(int skillID){
		LoadXMLData.getInstance().LoadXML("skill", "XML/Skill/Skill" + skillID + ".xml");
		return LoadXMLData.getInstance().GetSkillXmlData();
	}

	/// <summary>
	/// Clears the last skill's effect and applies this one's.
	/// </summary>
	public void UpdatePetSkillEffectHandler(int skillID){
		upgradeRangePower = 1;
		upgradeRangeSpeed = 1;
		upgradeMeleePower = 1;
		upgradeMeleeSpeed = 1;
		upgradeMonsterDropReward = 1;
		SkillXmlData skill = GetPetSkillData(skillID);
		string type = skill.Data.skillType;
		if(type.Equals("rangePower")){
			upgradeRangePower = skill.Data.skillValue;
		}else if(type.Equals("rangeSpeed")){
			upgradeRangeSpeed = skill.Data.skillValue;
		}else if(type.Equals("meleePower")){
			upgradeMeleePower = skill.Data.skillValue;
		}else if(type.Equals("meleeSpeed")){
			upgradeMeleeSpeed = skill.Data.skillValue;
		}else if(type.Equals("dropReward")){
			upgradeMonsterDropReward = (int)skill.Data.skillValue;
		}
	}
}
