using UnityEngine;

/// <summary>Test helpers beside the scene that example/BattleScene.cs makes.</summary>
public static partial class BattleScene
{
	/// <summary>An army unit as its prefab holds it, given its unit data before its start.</summary>
	public static GameObject Unit(string tag, string xmlPath, float x)
	{
		GameObject unit = Make("Unit" + tag, x, -1);
		unit.tag = tag;
		unit.AddComponent<SpriteRenderer>();
		unit.AddComponent<Animator>();
		unit.AddComponent<AudioSource>();
		Make("FirePoint", x + 0.3f, -0.7f, unit.transform);
		LoadXMLData.getInstance().LoadXML("army", xmlPath);
		unit.AddComponent<ArmyController>().SetArmyData(LoadXMLData.getInstance().GetArmyXmlData());
		return unit;
	}

	public static int BossHP { get { return Boss.GetComponent<BossController>().hp; } }
}
