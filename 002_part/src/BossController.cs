using UnityEngine;

/// <summary>
/// The boss of the current theme (tagged Boss). Its hit points come from the theme's Boss XML;
/// when they run out it stops fighting and its MonsterCardAnimation plays the death sequence.
/// </summary>
public class BossController : MonoBehaviour {

	public BossXmlData bossXmlData;
	public int age;
	public int maxAge;
	public int hp;
	public bool canAttack;
	private int theme;

	void Start () {
		theme = ScrollBackGround.GetInstance().GetCurrentTheme();
		LoadXMLData.getInstance().LoadXML("boss", "XML/Boss/Boss" + theme + ".xml");
		bossXmlData = LoadXMLData.getInstance().GetBossXmlData();
		hp = bossXmlData.Data.bossHP;
		maxAge = GameData.GetInstance().xmlData.Data.maxBossAge;
		// A boss comes at a random age unless the scene gave it one.
		if(age <= 0){
			age = Random.Range(1, maxAge + 1);
		}
		// Only a boss older than the one in the album earns the album card.
		MonsterCardAnimation cardAnimation = GetComponent<MonsterCardAnimation>();
		cardAnimation.bossAge = age;
		cardAnimation.isBigestMonster = age > GameData.GetInstance().GetBossAge(theme);
		canAttack = true;
	}

	public void reduceHP(int damage){
		if(!canAttack){
			return;
		}
		hp -= damage;
		if(hp <= 0){
			canAttack = false;
			MonsterCardAnimation cardAnimation = GetComponent<MonsterCardAnimation>();
			if(cardAnimation.isBigestMonster){
				GameData.GetInstance().SaveBossAge(theme, age);
			}
			cardAnimation.PlayDeathAnimation(null);
		}
	}

	// The extra scale the boss's age gives: 0 when newborn, 1 at the oldest age.
	public float GetAgeScaleSize(){
		return (float)age / maxAge;
	}
}
