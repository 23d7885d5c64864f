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

	// The age and the album card are decided here, before MonsterCardAnimation's Start picks where
	// the card flies.
	void Awake () {
		theme = ScrollBackGround.GetInstance().GetCurrentTheme();
		maxAge = GameData.GetInstance().xmlData.Data.maxBossAge;
		// A boss comes at a random age unless the scene gave it one.
		if(age <= 0){
			age = Random.Range(1, maxAge + 1);
		}
		// Only a boss older than the one in the album earns the album card.
		MonsterCardAnimation cardAnimation = GetComponent<MonsterCardAnimation>();
		cardAnimation.bossAge = age;
		cardAnimation.isBigestMonster = age > GameData.GetInstance().GetBossAge(theme);
	}

	void Start () {
		LoadXMLData.getInstance().LoadXML("boss", "XML/Boss/Boss" + theme + ".xml");
		bossXmlData = LoadXMLData.getInstance().GetBossXmlData();
		hp = bossXmlData.Data.bossHP;
		// Each boss has its own escape time.
		MonsterEscapeBar.GetInstance().escapeTimer = 0;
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
			// The card, and with it the album's age, shows only from lackey wave 5.
			if(cardAnimation.isBigestMonster && GameData.GetInstance().GetLackeyWave() >= 5){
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
