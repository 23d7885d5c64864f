using UnityEngine;

/// <summary>
/// The boss of the current theme (tagged Boss). Its hit points come from the theme's Boss XML;
/// when they run out it stops fighting, the army cheers and its MonsterCardAnimation plays the death
/// sequence, after which the wave moves on and the next monster comes. A boss still fighting when
/// the escape time runs out walks off to the left, and the next monster of the same wave comes.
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
		SetArmyWin(false);
	}

	void Update () {
		if(canAttack && MonsterEscapeBar.GetInstance().CheckEscape()){
			transform.position = new Vector2(transform.position.x - 2 * Time.deltaTime, transform.position.y);
			if(transform.position.x < -6){
				Destroy(transform.parent.gameObject);
				NextMonster();
			}
		}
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
			SetArmyWin(true);
			cardAnimation.PlayDeathAnimation(NextWave);
		}
	}

	// Below lackey wave 5 the next lackey wave comes; after the boss wave (5) the next wave starts
	// from lackey wave 1.
	void NextWave(){
		int lackeyWave = GameData.GetInstance().GetLackeyWave();
		if(lackeyWave < 5){
			GameData.GetInstance().SaveLackeyWave(lackeyWave + 1);
		}else{
			GameData.GetInstance().SaveLackeyWave(1);
			GameData.GetInstance().SaveWave(GameData.GetInstance().GetWave() + 1);
		}
		NextMonster();
	}

	void NextMonster(){
		GameObject monster = (GameObject)Instantiate(Resources.Load("Prefab/BossRoot"));
		monster.transform.position = GameObject.Find("BossTypeSpawnPoint").transform.position;
	}

	// The army units on the field cheer while a monster dies and stop when the next one starts.
	void SetArmyWin(bool win){
		string[] armyTags = {"RangeArmy", "MeleeArmy", "FlyArmy"};
		foreach(string armyTag in armyTags){
			foreach(GameObject army in GameObject.FindGameObjectsWithTag(armyTag)){
				if(win){
					army.GetComponent<ArmyController>().StartWinAnimation();
				}else{
					army.GetComponent<ArmyController>().FinishWinAnimation();
				}
			}
		}
	}

	// The extra scale the boss's age gives: 0 when newborn, 1 at the oldest age.
	public float GetAgeScaleSize(){
		return (float)age / maxAge;
	}
}
