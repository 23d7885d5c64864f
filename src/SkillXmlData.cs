/// <summary>
/// XML/Skill/Skill{id}.xml: one pet skill. skillType names the multiplier it sets in PetSkillData
/// ("rangePower", "rangeSpeed", "meleePower", "meleeSpeed" or "dropReward") and skillValue its value.
/// </summary>
public class SkillXmlData {

	public SkillData Data;

	public class SkillData {
		public string skillDescrption;
		public string skillType;
		public float skillValue;
	}
}
