using UnityEngine;

/// <summary>
/// The battle's bar: the army's damage fills the power bar, and the boss escapes once its escape
/// time has run out. It makes its own GameObject when the scene has none.
/// </summary>
public class MonsterEscapeBar : MonoBehaviour {

	private static MonsterEscapeBar instance;
	public float escapeTime = 30.0f;
	public float escapeTimer;
	public int powerBar;

	public static MonsterEscapeBar GetInstance(){
		if(instance == null){
			instance = new GameObject("MonsterEscapeBar").AddComponent<MonsterEscapeBar>();
		}
		return instance;
	}

	public void SetPowerBarClickTime(bool isClick, int damage){
		if(isClick){
			powerBar += damage;
		}
	}

	public bool CheckEscape(){
		return escapeTimer >= escapeTime;
	}

	void Update(){
		escapeTimer += Time.deltaTime;
	}
}
