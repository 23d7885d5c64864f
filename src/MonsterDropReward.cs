using UnityEngine;

/// <summary>
/// A pickup dropped by a killed boss: it springs out near the boss, then flies to the coin icon
/// and adds one meat or one elixir there.
/// </summary>
public class MonsterDropReward : MonoBehaviour {

	public string rewardType = "MonsterMeatReward";
	public float speed = 8.0f;
	private GameObject coinIcon;

	void Start(){
		coinIcon = GameObject.Find("CoinIcon");
		Vector3 boss = GameObject.Find("BossTypeSpawnPoint").transform.position;
		transform.position = new Vector2(boss.x + Random.Range(-1.0f, 1.0f), boss.y + Random.Range(-0.5f, 1.0f));
	}

	void Update(){
		Vector3 toIcon = coinIcon.transform.position - transform.position;
		float step = Time.deltaTime * speed;
		if(toIcon.magnitude > step){
			transform.position = transform.position + toIcon * (step / toIcon.magnitude);
			return;
		}
		if(rewardType.Equals("MonsterElixirReward")){
			GameData.GetInstance().AddMoney(1);
		}else{
			GameData.GetInstance().AddCoin(1);
		}
		Destroy(gameObject);
	}
}
