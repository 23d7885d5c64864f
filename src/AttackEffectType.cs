/*
 * Spawns and animates the boss's attack effects. BossAttackType instantiates a prefab at this
 * object's AttackPoint child and records the effect's kind in attackType at the same index as the
 * object in attackEffectPrefab. Update then moves each effect according to its kind until it ends,
 * and both entries are removed together. "scale" effects fly left while growing, "straight"
 * effects fly left, and "firePointAnimation" effects play a sprite sequence through UpdateImage.
 * Start must run first, because it creates both lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackEffectType : MonoBehaviour {
	/// <summary>
	/// curTime and frameSpeed time the sprite frames, which play from curAnimation, a list shared
	/// by all firePointAnimation effects.
	/// </summary>
	public float curTime;
	public float effectSpeed;
	private string attackEffectName = string.Empty;
	private List<GameObject> attackEffectPrefab;
	private List<string> attackType;
	private GameObject objPrefab;
	public float frameSpeed;
	public int curImageIndex;
	public List<Sprite> curAnimation;
	
	void Start () {
		attackEffectPrefab = new List<GameObject>();
		attackType = new List<string>();
		frameSpeed = 0.1f;
		// Effects left over from earlier are removed by tag.
		GameObject[] attackEffects = GameObject.FindGameObjectsWithTag("AttackEffect");
		for(int i=0;i<attackEffects.Length;i++){
			Destroy(attackEffects[i]);
		}
		// An unset speed defaults to 6 world units per second.
		if(effectSpeed <= 0){
			effectSpeed = 6.0f;
		}
	}
	
	/// <summary>
	/// Shows the next frame or, once past the last, destroys the effect and removes its entries
	/// from both lists.
	/// </summary>
	private void UpdateImage(int attackTypeIndex){
		if(curAnimation==null)
		{
			return;
		}
		if(curImageIndex>=curAnimation.Count)
		{
			frameSpeed = 0.1f;
			Destroy(attackEffectPrefab[attackTypeIndex]);
			attackType.RemoveAt(attackTypeIndex);
			attackEffectPrefab.RemoveAt(attackTypeIndex);
			attackEffectName = string.Empty;
		}else
		{
			attackEffectPrefab[attackTypeIndex].GetComponent<SpriteRenderer>().sprite = curAnimation[curImageIndex];
		}
		// The index also moves past the end; BossAttackType starts the next animation afresh.
		curImageIndex++;
	}
	
	public void BossAttackType(string attackTypeName,string imageName){
		
		// Empty names are ignored.
		if(attackTypeName.Equals(string.Empty) || imageName.Equals(string.Empty)){
			return;
		}
		
		attackType.Add(attackTypeName);
		if(attackTypeName.Equals("scale")){
			attackEffectName = attackTypeName;
			objPrefab = (GameObject)Instantiate(Resources.Load("Prefab/AttackEffect/"+imageName));
			objPrefab.name = "BossAttackEffect";
			objPrefab.transform.position = GameObject.Find(gameObject.name+"/AttackPoint").transform.position;
			// Starts invisible; Update grows it by 1 per second and removes it at scale 1, about a
			// one-second life.
			objPrefab.transform.localScale = new Vector2(0,0);
			attackEffectPrefab.Add(objPrefab);
		}else if(attackTypeName.Equals("firePointAnimation")){
			
			// The sprite list is refilled and restarted from frame 0 for each new animation.
			Sprite[] imgAnimation = Resources.LoadAll<Sprite>("Images/AttackEffect/"+imageName);
			curAnimation.Clear();
			curImageIndex = 0;
			for(int i=0;i<imgAnimation.Length;i++){
				curAnimation.Add(imgAnimation[i]);
			}
			
			attackEffectName = attackTypeName;
			objPrefab = (GameObject)Instantiate(Resources.Load("Prefab/AttackEffect/"+imageName));
			objPrefab.name = "BossAttackEffect";
			objPrefab.transform.position = GameObject.Find(gameObject.name+"/AttackPoint").transform.position;
			objPrefab.transform.localScale = new Vector2(1.5f,1.5f);
			attackEffectPrefab.Add(objPrefab);
			
			GameObject boss = GameObject.FindGameObjectWithTag("Boss");
			// Effect size follows boss age: 0.7 + age/maxAge/0.8, so 0.7 at age 0 and 1.95 at
			// maxAge.
			float defScale = (float)boss.GetComponent<BossController>().age/boss.GetComponent<BossController>().maxAge/0.8f;
			objPrefab.transform.localScale = new Vector2(0.7f+defScale,0.7f+defScale);
			
		}else if(attackTypeName.Equals("straight")){
			
			attackEffectName = attackTypeName;
			objPrefab = (GameObject)Instantiate(Resources.Load("Prefab/AttackEffect/"+imageName));
			objPrefab.name = "BossAttackEffect";
			objPrefab.transform.position = GameObject.Find(gameObject.name+"/AttackPoint").transform.position;
			
			GameObject boss = GameObject.FindGameObjectWithTag("Boss");
			float defScale = (float)boss.GetComponent<BossController>().age/boss.GetComponent<BossController>().maxAge/0.8f;
			objPrefab.transform.localScale = new Vector2(0.7f+defScale,0.7f+defScale);
			
			attackEffectPrefab.Add(objPrefab);
			
			Debug.Log("attackTypeName==="+objPrefab);
		}
	}
	
	void Update () {
		if(attackEffectPrefab==null)
		{
			return;
		}
		for(int i=0;i<attackEffectPrefab.Count;i++){
			if(attackEffectPrefab[i]!=null && attackType[i].Equals("scale")){
				attackEffectPrefab[i].transform.position = new Vector2(attackEffectPrefab[i].transform.position.x-(Time.deltaTime*effectSpeed),attackEffectPrefab[i].transform.position.y);
				attackEffectPrefab[i].transform.localScale = new Vector2(attackEffectPrefab[i].transform.localScale.x+Time.deltaTime,attackEffectPrefab[i].transform.localScale.y+Time.deltaTime);
				
				if(attackEffectPrefab[i].transform.localScale.x >= 1){
					Destroy(attackEffectPrefab[i]);
					attackType.RemoveAt(i);
					attackEffectPrefab.RemoveAt(i);
					attackEffectName = string.Empty;
				}
			}else if(attackEffectPrefab[i]!=null && attackType[i].Equals("firePointAnimation")){
				// Frames advance every frameSpeed/3 seconds; for example, 0.1/3 ≈ 0.033 s.
				curTime += Time.deltaTime*3;
				if(curTime>=frameSpeed)
				{
					UpdateImage(i);
					curTime = 0;
				}
			}else if(attackEffectPrefab[i]!=null && attackType[i].Equals("straight")){
				attackEffectPrefab[i].transform.position = new Vector2(attackEffectPrefab[i].transform.position.x-(Time.deltaTime*effectSpeed),attackEffectPrefab[i].transform.position.y);
				
				// Straight effects end at x −5.
				if(attackEffectPrefab[i].transform.position.x <= -5){
					Destroy(attackEffectPrefab[i]);
					attackType.RemoveAt(i);
					attackEffectPrefab.RemoveAt(i);
					attackEffectName = string.Empty;
				}
			}
		}
	}
}
