using UnityEngine;

/// <summary>
/// One army unit's data, read from XML/Army/Range or XML/Army/Melee.
/// </summary>
public class ArmyData {
	public int armyID;
	public string armyName;
	public int basePower;
	public float baseSpeed;
	public int baseSummonTime;
	// 0 meat, 1 elixir
	public int priceType;
	public int basePrice;
	public int unlockThemeID;
	public float firePointOffsetX;
	public float firePointOffsetY;
	// "Range" or "Melee", the folder the unit is read from; set by GameData.SummonUnitList.
	public string armyType;
}
