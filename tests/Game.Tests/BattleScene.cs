using UnityEngine;

/// <summary>The objects of the game scene that the battle scripts find, as the scene holds them.</summary>
public static class BattleScene
{
	public static GameObject Boss;

	static GameObject Make(string name, float x, float y, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>The scene with a boss of that age at (3, 0); age 0 lets the boss pick one.</summary>
	public static GameObject Make(int bossAge)
	{
		GameObject root = Make("BossRoot", 3, 0);
		Boss = Make("Boss", 3, 0, root.transform);
		Boss.tag = "Boss";
		Boss.AddComponent<SpriteRenderer>();
		Boss.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
		Boss.AddComponent<AudioSource>();
		Boss.AddComponent<BossController>().age = bossAge;
		Boss.AddComponent<MonsterCardAnimation>();
		Make("AttackPoint", 2, 0, Boss.transform);
		GameObject hitBox = Make("BossCollider", 3, 0, Boss.transform);
		hitBox.tag = "BossCollider";
		hitBox.AddComponent<BoxCollider2D>().size = new Vector2(1, 3);
		Make("BossTypeSpawnPoint", 3, 0);
		Make("MeleeTypeSpawnPoint", -3, -1);
		GameObject coinIcon = Make("CoinIcon", -3, 4);
		coinIcon.AddComponent<SpriteRenderer>();
		coinIcon.AddComponent<ButtonScaleAnimation>();
		Make("AlbumBtn", 3, 4).AddComponent<SpriteRenderer>();
		Make("FireworksParticle ", 3, 0).AddComponent<ParticleSystem>();
		GameObject sparkle = Make("MonsterCardEffect", 3, 0);
		sparkle.AddComponent<SpriteRenderer>();
		sparkle.AddComponent<MostorCardEffect>();
		Make("DestroyLine", 7, 0).AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 20);
		Player.Frame();
		return Boss;
	}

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
