// The objects of the game scene that the battle scripts find, as the scene holds them (engine
// scenes are not written). The example's battle step and the tests both make them here.
using UnityEngine;

public static partial class BattleScene
{
	public static GameObject Boss;

	static GameObject Make(string name, float x, float y, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>The scene with a boss of that age; age 0 lets the boss pick one. The pet is there
	/// when one is selected.</summary>
	public static GameObject Make(int bossAge)
	{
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
		Make("SummonArmy", 0, 0).AddComponent<SummonArmyController>();
		if (PetData.GetInstance().GetCurrentPetData() != 0)
		{
			GameObject pet = Make("Pet", -4, -1);
			pet.tag = "Pet";
			pet.AddComponent<SpriteRenderer>();
			pet.AddComponent<PetController>();
		}
		MakeBoss(bossAge);
		Player.Frame();
		return Boss;
	}

	/// <summary>A monster of that age from the boss prefab at BossTypeSpawnPoint, its age given
	/// before its components wake, as a scene loads them.</summary>
	public static GameObject MakeBoss(int bossAge)
	{
		GameObject prefab = (GameObject)Resources.Load("Prefab/BossRoot");
		prefab.SetActive(false);
		GameObject root = (GameObject)Object.Instantiate(prefab);
		prefab.SetActive(true);
		root.transform.position = GameObject.Find("BossTypeSpawnPoint").transform.position;
		foreach (Transform child in root.transform) Boss = child.gameObject;
		Boss.GetComponent<BossController>().age = bossAge;
		root.SetActive(true);
		return Boss;
	}
}
