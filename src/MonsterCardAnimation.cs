/*
 * A boss-death sequence driven by Update as a numbered state machine in animationStatus.
 * PlayDeathAnimation starts it, then each frame runs one stage. First the Boss-tagged object
 * squashes and stretches, then shrinks to zero, while fireworks, sounds and a card effect play.
 * After that, lackey waves from 5 on show a spinning card that grows, waits for a click or five
 * seconds, and flies toward a UI target. Earlier waves spawn drop rewards instead. The sequence
 * ends by invoking the callback, adding rewardMeat as coins and destroying the parent object.
 */
using UnityEngine;
using System.Collections;

public class MonsterCardAnimation : MonoBehaviour
{
	/// <summary>
	/// Picks the card layout in ShowCard and the fly-to target in Start: true shows boss details
	/// and flies toward AlbumBtn, false shows a coin card and flies toward CoinIcon.
	/// </summary>
	public bool isBigestMonster = true;
	public delegate void MyDelegate();
	
	/// <summary>
	/// Stage index for Update: 0 to 11 are live stages, 12 is the finished state, and 99 idles
	/// until PlayDeathAnimation sets 0.
	/// </summary>
	private int animationStatus = 99;
	/// <summary>
	/// Only ShowCard's coin branch sets this, so every other path adds 0 coins in stage 11.
	/// </summary>
	private int rewardMeat;
	private GameObject bossObj;
	private GameObject monsterCard;
	/// <summary>
	/// -1 ignores clicks, 0 lets one click skip the stage 9 wait, and 1 means skip now.
	/// </summary>
	private int canScaleDown = (-1);
	
	// Monster Age
	public int bossAge;

	private float timer, targetPosX, targetPosY;
	
	private AudioClip monsterDeath;
	private AudioClip monsterDeathParticle;
		
	private AudioClip rotateCard;
	private AudioClip scaleUpCard;
	private AudioClip scaleDownCard;
	
	/// <summary>
	/// Baseline scale for the squash stages; each stage resets it to the scale it ended on, so
	/// later limits are relative to the previous stage.
	/// </summary>
	private float defaultScaleX = 0;
	private float defaultScaleY = 0;
	
	private MyDelegate cb;
	
	void Start()
	{
		// The animated object is found by tag, not taken from this component's own object.
		bossObj = GameObject.FindGameObjectWithTag("Boss");
		
		defaultScaleX = bossObj.transform.localScale.x;
		defaultScaleY = bossObj.transform.localScale.y;
		
		
		if(isBigestMonster){
			targetPosX = GameObject.Find("AlbumBtn").transform.position.x;
			targetPosY = GameObject.Find("AlbumBtn").transform.position.y;
		}
		else{
			targetPosX = GameObject.Find("CoinIcon").transform.position.x;
			targetPosY = GameObject.Find("CoinIcon").transform.position.y;
		}		
		
		monsterDeath = (AudioClip)Resources.Load("Sounds/UI/Monster_Death", typeof(AudioClip));
		monsterDeathParticle = (AudioClip)Resources.Load("Sounds/UI/Monster_DeathSmoke", typeof(AudioClip));
		
		rotateCard = (AudioClip)Resources.Load("Sounds/UI/Card_rotate", typeof(AudioClip));
		scaleUpCard = (AudioClip)Resources.Load("Sounds/UI/SoundEffect_Card_pop_up", typeof(AudioClip));
		scaleDownCard = (AudioClip)Resources.Load("Sounds/UI/SoundEffect_Card_return", typeof(AudioClip));		
	}

	/// <summary>
	/// Only stores the callback and arms stage 0; Start must already have run, because the stages
	/// rely on bossObj and the baseline scale it sets.
	/// </summary>
	public void PlayDeathAnimation(MyDelegate callBack)
	{
			cb = callBack;
			animationStatus = 0;
	}
	
	void ShowCard()
	{
		// The card's child parts below are looked up by name path under this instance.
		monsterCard = (GameObject)Instantiate(Resources.Load("Prefab/UIAnimation/Card"));

	// Like every clip in this class, the rotate sound plays only when getFXSoundStatus returns
	// false.
	if (!monsterCard.audio.isPlaying && !GameData.GetInstance().getFXSoundStatus () ) 
		     monsterCard.audio.PlayOneShot(rotateCard);
		
		GameObject spawnPoint = GameObject.Find("BossTypeSpawnPoint");
		monsterCard.transform.position = new Vector2(spawnPoint.transform.position.x , spawnPoint.transform.position.y + 0.5f);
		monsterCard.transform.localScale = new Vector2(0.1f, 0.1f);
		// A z angle of 360 seeds the per-frame spin that stage 6 adds to.
		monsterCard.transform.eulerAngles = new Vector3(monsterCard.transform.eulerAngles.x, monsterCard.transform.eulerAngles.y, 360);
		
		if(isBigestMonster){
			GameObject.Find(monsterCard.name + "/MonsterCard").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/Cards/BossImages/Monster" + ScrollBackGround.GetInstance().GetCurrentTheme(), typeof(Sprite));
			GameObject.Find(monsterCard.name + "/MonsterAge").GetComponent<TextMesh>().text = "AGE " + this.bossAge + "M";
			GameObject.Find(monsterCard.name + "/MonsterDescription1").GetComponent<TextMesh>().text = "" + gameObject.GetComponent<BossController>().bossXmlData.Data.bossDescription1;
			GameObject.Find(monsterCard.name + "/MonsterDescription2").GetComponent<TextMesh>().text = "" + gameObject.GetComponent<BossController>().bossXmlData.Data.bossDescription2;
			GameObject.Find(monsterCard.name + "/CardName").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/Cards/BossImages/MonsterName" + ScrollBackGround.GetInstance().GetCurrentTheme(), typeof(Sprite));
			int maxAge = gameObject.GetComponent<BossController>().maxAge;
			Sprite chickenSprite = (Sprite)Resources.Load("Images/Cards/MonsterCard_4", typeof(Sprite));
			// One to five chicken icons rate the boss age against maxAge in steps of 20 percent;
			// for example, maxAge 10 and bossAge 7 gives 7 >= 6, so four icons.
			if(bossAge >= maxAge * 0.8f){
				GameObject.Find(monsterCard.name + "/Chicken1").GetComponent<SpriteRenderer>().sprite =  chickenSprite;
				GameObject.Find(monsterCard.name + "/Chicken2").GetComponent<SpriteRenderer>().sprite =  chickenSprite;
				GameObject.Find(monsterCard.name + "/Chicken3").GetComponent<SpriteRenderer>().sprite =  chickenSprite;
				GameObject.Find(monsterCard.name + "/Chicken4").GetComponent<SpriteRenderer>().sprite =  chickenSprite;
				GameObject.Find(monsterCard.name + "/Chicken5").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			}else if(bossAge >= maxAge * 0.6f){
				GameObject.Find(monsterCard.name + "/Chicken1").GetComponent<SpriteRenderer>().sprite =  chickenSprite;
				GameObject.Find(monsterCard.name + "/Chicken2").GetComponent<SpriteRenderer>().sprite =  chickenSprite;
				GameObject.Find(monsterCard.name + "/Chicken3").GetComponent<SpriteRenderer>().sprite =  chickenSprite;
				GameObject.Find(monsterCard.name + "/Chicken4").GetComponent<SpriteRenderer>().sprite =  chickenSprite;
			}else if(bossAge >= maxAge * 0.4f){
				GameObject.Find(monsterCard.name + "/Chicken1").GetComponent<SpriteRenderer>().sprite =  chickenSprite;
				GameObject.Find(monsterCard.name + "/Chicken2").GetComponent<SpriteRenderer>().sprite =  chickenSprite;
				GameObject.Find(monsterCard.name + "/Chicken3").GetComponent<SpriteRenderer>().sprite =  chickenSprite;
			}else if(bossAge >= maxAge * 0.2f){
				GameObject.Find(monsterCard.name + "/Chicken1").GetComponent<SpriteRenderer>().sprite =  chickenSprite;
				GameObject.Find(monsterCard.name + "/Chicken2").GetComponent<SpriteRenderer>().sprite =  chickenSprite;
			}else{
				GameObject.Find(monsterCard.name + "/Chicken1").GetComponent<SpriteRenderer>().sprite =  chickenSprite;
			}
		}else{
			// Coin reward scales with the wave, so wave 3 gives 300 coins when stage 11 runs.
			rewardMeat = GameData.GetInstance().GetWave() * 100;
			GameObject.Find(monsterCard.name + "/MonsterCard").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/Cards/DrumsticksCard_2", typeof(Sprite));
		    GameObject.Find(monsterCard.name + "/CardName").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/Cards/DrumsticksCard_3", typeof(Sprite));
			GameObject.Find(monsterCard.name + "/Trap").GetComponent<SpriteRenderer>().sprite = null;
			// Besides clearing the Trap sprite, this moves it 0.1 left and 0.1 up.
			GameObject.Find(monsterCard.name + "/Trap").transform.position = new Vector2(GameObject.Find(monsterCard.name + "/Trap").transform.position.x - 0.1f 
				,GameObject.Find(monsterCard.name + "/Trap").transform.position.y + 0.1f);
			GameObject.Find(monsterCard.name + "/Chicken1").renderer.enabled = false;
			GameObject.Find(monsterCard.name + "/Chicken2").renderer.enabled = false;
			GameObject.Find(monsterCard.name + "/Chicken3").renderer.enabled = false;
			GameObject.Find(monsterCard.name + "/Chicken4").renderer.enabled = false;
			GameObject.Find(monsterCard.name + "/Chicken5").renderer.enabled = false;
			GameObject.Find(monsterCard.name + "/MonsterAge").GetComponent<TextMesh>().text = "";
			GameObject.Find(monsterCard.name + "/MonsterDescription1").GetComponent<TextMesh>().text = "";
			GameObject.Find(monsterCard.name + "/MonsterDescription2").GetComponent<TextMesh>().text = "";
		}
	}
	
	/// <summary>
	/// Spawns drop rewards one at a time, 0.01 s apart, and only while the lackey wave is below 5.
	/// </summary>
	IEnumerator KilledLackeyReward() {
		if( GameData.GetInstance().GetLackeyWave() < 5) {
	
			int Amount = 10;
			// The default is 10 drops; an upgrade value above 1 replaces it.
			if (PetSkillData.GetInstance().upgradeMonsterDropReward > 1)
				    Amount = PetSkillData.GetInstance().upgradeMonsterDropReward;
		
			for(int i=0; i < Amount ; i++) {
				
				GameObject rewardPrefab = null;
				
				// Random.Range on ints excludes 100, so values 5 to 99 (95 in 100) give meat and 0
				// to 4 give elixir.
				int ranNum = Random.Range(0, 100);
				if(ranNum > 4){
				    rewardPrefab = (GameObject)Instantiate(Resources.Load("Prefab/UIAnimation/MonsterMeatReward"));
					rewardPrefab.GetComponent<MonsterDropReward>().rewardType = "MonsterMeatReward";
				}else{
                    rewardPrefab = (GameObject)Instantiate(Resources.Load("Prefab/UIAnimation/MonsterElixirReward"));
					rewardPrefab.GetComponent<MonsterDropReward>().rewardType = "MonsterElixirReward";
				}
		
				yield return new WaitForSeconds(0.01f);
			}
		}
	}
	
	void Update()
	{	
		if(Input.GetMouseButtonDown(0))
		{	
			// canScaleDown is 0 only after stage 8, so a click can skip just the card display
			// wait; timer 5 also satisfies stage 9.
			if(canScaleDown == 0){
				canScaleDown = 1;
				timer = 5f;
				
			}
		}
		
		if(animationStatus == 0)
		{
			// Holds for one second before fireworks start the squash.
			timer += Time.deltaTime;
			if(timer >= 1){
				animationStatus = 1;
				timer = 0;
				
				GameObject.Find("FireworksParticle ").GetComponent<ParticleSystem>().Play();
				
				if(!GameData.GetInstance ().getFXSoundStatus () )
				   bossObj.audio.PlayOneShot(monsterDeathParticle);
			}
		}
		else if(animationStatus == 1)
		{		
			// The growth per frame is the running timer, so the stretch speeds up until the clamp
			// at +1 in x and +0.5 in y.
			timer += Time.deltaTime/1.5f;
			float stretch = 1;
			bossObj.transform.localScale = new Vector2(bossObj.transform.localScale.x >= defaultScaleX + stretch 
													? defaultScaleX + stretch 
													: bossObj.transform.localScale.x + timer,
													bossObj.transform.localScale.y >= defaultScaleY + stretch/2
													? defaultScaleY + stretch/2
													: bossObj.transform.localScale.y + timer/2);
			if(bossObj.transform.localScale.x >= defaultScaleX + stretch)
			{				
				bossObj.transform.localScale = new Vector2(defaultScaleX + stretch, defaultScaleY + stretch/2 );
				// Rebasing here makes stage 2's limits relative to the stretched size; for
				// example, x goes 1 to 2 here, then back to 1 in stage 2.
				defaultScaleX =  bossObj.transform.localScale.x;
				defaultScaleY =  bossObj.transform.localScale.y;
				if(!GameData.GetInstance ().getFXSoundStatus () )
				   bossObj.audio.PlayOneShot(monsterDeath);
				
				animationStatus = 2;
				timer = 0;
			}
		}
		else if(animationStatus == 2)
		{
			timer += Time.deltaTime;
			float stretch = 1;
			// Narrows x by up to 1 while y rises by at most a quarter.
			bossObj.transform.localScale = new Vector2(bossObj.transform.localScale.x <= defaultScaleX - stretch 
													? defaultScaleX - stretch 
													: bossObj.transform.localScale.x - timer,
													bossObj.transform.localScale.y >= defaultScaleY + stretch/4
													? defaultScaleY + stretch/4
													: bossObj.transform.localScale.y + timer/4);
			if(bossObj.transform.localScale.x <= defaultScaleX - stretch)
			{
				bossObj.transform.localScale = new Vector2(defaultScaleX - stretch, defaultScaleY + stretch/4);
				defaultScaleX =  bossObj.transform.localScale.x;
				defaultScaleY =  bossObj.transform.localScale.y;
				animationStatus = 3;
				timer = 0;
			}
		}
		else if(animationStatus == 3)
		{
			timer += Time.deltaTime;
			float stretch = 1;
			// The y clamp is -2, but the stage ends once y drops by 1, then snaps to +1 in x and
			// -1 in y.
			bossObj.transform.localScale = new Vector2(
													bossObj.transform.localScale.x >= defaultScaleX + stretch 
													? defaultScaleX + stretch 
													: bossObj.transform.localScale.x + timer,
													bossObj.transform.localScale.y <= defaultScaleY - stretch*2
													? defaultScaleY - stretch*2
													: bossObj.transform.localScale.y - timer * 2);
			if(bossObj.transform.localScale.y <= defaultScaleY - stretch)
			{
				bossObj.transform.localScale = new Vector2(defaultScaleX + stretch, defaultScaleY - stretch);
				defaultScaleX =  bossObj.transform.localScale.x;
				defaultScaleY =  bossObj.transform.localScale.y;
				animationStatus = 4;
				timer = 0;
				// The coroutine repeats this wave check itself.
				if(GameData.GetInstance().GetLackeyWave()<5)
				  StartCoroutine(KilledLackeyReward());
			}
		}
		else if(animationStatus == 4)
		{
			timer += Time.deltaTime * 2;
			float stretch = 1;
			bossObj.transform.localScale = new Vector2(
													bossObj.transform.localScale.x <= defaultScaleX - stretch 
													? defaultScaleX - stretch 
													: bossObj.transform.localScale.x - timer,
													bossObj.transform.localScale.y >= defaultScaleY + stretch
													? defaultScaleY + stretch
													: bossObj.transform.localScale.y + timer);
			if(bossObj.transform.localScale.x <= defaultScaleX - stretch)
			{
				bossObj.transform.localScale = new Vector2(defaultScaleX - stretch, defaultScaleY + stretch);
				defaultScaleX =  bossObj.transform.localScale.x;
				defaultScaleY =  bossObj.transform.localScale.y;
				animationStatus = 5;
				timer = 0;
               
				// Restarts the card effect sprite animation while the boss does its last squash.
				GameObject.Find("MonsterCardEffect").GetComponent<MostorCardEffect>().ReplayAnimation();
			}
		}
		else if(animationStatus == 5)
		{
			timer += Time.deltaTime * 2;
			// Shrinks both axes toward zero, y twice as fast, and stops when y reaches 0.
			bossObj.transform.localScale = new Vector2(bossObj.transform.localScale.x <= 0 
													? 0 
													: bossObj.transform.localScale.x - timer,
													bossObj.transform.localScale.y <= 0
													? 0
													: bossObj.transform.localScale.y - timer * 2);
			if(bossObj.transform.localScale.y <= 0)
			{
				bossObj.transform.localScale = new Vector2( 0 ,  0);
				defaultScaleX =  bossObj.transform.localScale.x;
				defaultScaleY =  bossObj.transform.localScale.y;
				// From lackey wave 5 on the card is shown; below it, canScaleDown 1 makes stage 9
				// pass on the next frame and go to 11.
				if(GameData.GetInstance().GetLackeyWave() >= 5)
				{		
				    ShowCard();
				    animationStatus = 6;
				}else{			
					animationStatus = 9;
					canScaleDown = 1;
				}
				timer = 0;
			}
		}
		else if(animationStatus == 6)
		{
			timer += Time.deltaTime;
			// Spins 5 degrees per frame for 0.4 s before the card starts growing.
			monsterCard.transform.eulerAngles = new Vector3(monsterCard.transform.eulerAngles.x, monsterCard.transform.eulerAngles.y, monsterCard.transform.eulerAngles.z + 5);
			
			if(timer > 0.4f){
				UIHandler.GetInstance().SetDimScreen(true);
				
				if(!GameData.GetInstance ().getFXSoundStatus () )
				    monsterCard.audio.PlayOneShot(scaleUpCard);
				animationStatus = 7;
				timer = 0;
			}
			
		}
		else if(animationStatus == 7)
		{
			timer += Time.deltaTime;
			
			// Moves x down and y up by twice the timer, each clamped at 0, so the card slides
			// toward the world origin.
			monsterCard.transform.position = new Vector2(monsterCard.transform.position.x - timer * 2 <= 0 ? 0 : monsterCard.transform.position.x - timer * 2, monsterCard.transform.position.y + timer * 2 >= 0 ? 0 : monsterCard.transform.position.y + timer * 2);
			if(monsterCard.transform.eulerAngles.z > 20){
				// Since z is over 20 here, this always adds 20; Unity reports eulerAngles in 0 to
				// 360, so the spin stops after it wraps to 20 or below.
				float angle = monsterCard.transform.eulerAngles.z + 20 > 20 ? monsterCard.transform.eulerAngles.z + 20 : 0;
			    monsterCard.transform.eulerAngles = new Vector3(monsterCard.transform.eulerAngles.x, monsterCard.transform.eulerAngles.y, angle);
			}
			// Grows by the running timer from 0.1 until scale 1, then moves to stage 8.
			if(monsterCard.transform.localScale.x < 1){
			    monsterCard.transform.localScale = new Vector2(monsterCard.transform.localScale.x + timer, monsterCard.transform.localScale.y + timer);
			}else{
				monsterCard.transform.localScale = new Vector2(1, 1);
				animationStatus = 8;
				timer = 0;
			}			
		}
		else if(animationStatus == 8)
		{
			// Finishes the same wrap-around spin, then squares the card at 0 degrees and enables
			// the click skip.
			if(monsterCard.transform.eulerAngles.z > 20){
				float angle = monsterCard.transform.eulerAngles.z + 20 > 20 ? monsterCard.transform.eulerAngles.z + 20 : 0;
			    monsterCard.transform.eulerAngles = new Vector3(monsterCard.transform.eulerAngles.x, monsterCard.transform.eulerAngles.y, angle);
			}else{
				monsterCard.transform.eulerAngles = new Vector3(monsterCard.transform.eulerAngles.x, monsterCard.transform.eulerAngles.y, 0);
				animationStatus = 9;
				canScaleDown = 0;
			}
		}
		else if(animationStatus == 9)
		{
		    timer += Time.deltaTime;
			// Leaves after five seconds or at once when canScaleDown is 1, whether from a click or
			// the lackey path.
			if(timer > 5f || canScaleDown == 1)
			{
			    if(GameData.GetInstance().GetLackeyWave() >= 5)
				{
			          ScrollBackGround.GetInstance().ChangeTheme();
			          animationStatus = 10;
				      UIHandler.GetInstance().SetDimScreen(false);
				      if(!GameData.GetInstance ().getFXSoundStatus () )
					      monsterCard.audio.PlayOneShot(scaleDownCard);
			    }else{
				      animationStatus = 11;
			    }
				timer = 0;
			}
		}
		else if(animationStatus == 10)
		{
			// Timer gains deltaTime/5 plus deltaTime each frame, and each step moves that fraction
			// of the remaining distance toward the target; movement stops once timer plus
			// deltaTime reaches 1.
			timer += Time.deltaTime/5f;
			if(timer + Time.deltaTime < 1)
			{
			    timer += Time.deltaTime;
				float posX = 0;
				float posY = 0;
				if(isBigestMonster){
					posX = monsterCard.transform.position.x - (monsterCard.transform.position.x - targetPosX) * timer;
			        posY = monsterCard.transform.position.y - (monsterCard.transform.position.y - targetPosY) * timer;
				}
				else{
					posX = monsterCard.transform.position.x - (monsterCard.transform.position.x - targetPosX) * timer;
			        posY = monsterCard.transform.position.y - (monsterCard.transform.position.y - targetPosY) * timer;
				}
			    monsterCard.transform.position = new Vector2(posX, posY);
			}
			
			// Spins 10 degrees and shrinks 4 units a second per frame until scale x reaches 0 or
			// less, then goes to stage 11.
			if(monsterCard.transform.localScale.x > 0)
			{
			   monsterCard.transform.eulerAngles = new Vector3(monsterCard.transform.eulerAngles.x, monsterCard.transform.eulerAngles.y, monsterCard.transform.eulerAngles.z + 10);
		       monsterCard.transform.localScale = new Vector2(monsterCard.transform.localScale.x - Time.deltaTime * 4, monsterCard.transform.localScale.y - Time.deltaTime * 4);
			}else{
				timer = 0;
				animationStatus = 11;
			}
		}
		else if(animationStatus == 11)
		{
			// The callback runs before the coin grant and the destruction below.
			if(cb != null)
				cb();
		    GameObject.Find("CoinIcon").GetComponent<ButtonScaleAnimation>().playAnimation();
			GameData.GetInstance().AddCoin(rewardMeat);
			// monsterCard is null on the lackey path, where no card was made.
			if(monsterCard != null)
			    Destroy(monsterCard);
			// Destroys the parent, so this component goes too; status 12 stops Update from
			// repeating stage 11 in the meantime.
			Destroy(transform.parent.gameObject);
			animationStatus = 12;
		}
		else
		{
			// Idle and finished states keep timer at 0, so stage 0 starts its one-second wait from
			// zero.
			timer = 0;
		}
	}
}
