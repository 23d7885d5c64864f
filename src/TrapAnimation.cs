/*
 * Plays the capture sequence: the trap stretches open, two locks slide together, a white dim fades
 * in, and then a card spins, grows, pauses and flies off while shrinking toward the album button
 * or the coin icon. Update runs this as a state machine on animationStatus, resetting timer
 * between most stages, and ShowCard builds the card when the trap is removed. Start finds the
 * trap's children by path, loads the sound clips and lowers the background music. The final stage
 * restores the volume, adds a drumstick reward to coins and destroys both the card and this
 * object. isBigestMonster decides both the card contents and the flight target.
 */
using UnityEngine;

public class TrapAnimation : MonoBehaviour 
{
	private int rewardIndex = 0;
	/// <summary>
	/// Coin amounts per reward. rewardIndex picks one entry and also names the reward sprite,
	/// DrumsticksReward_0 to _4. 1000 appears twice, so the random pick lands on it twice as often
	/// as on any other amount.
	/// </summary>
	public readonly int[] drumsticksReward = new int[] { 500, 1000, 3000, 5000, 1000 };
	private GameObject trap;
	private GameObject lockLeft, lockRight, lockParticle;
	private GameObject trapDim;
	private GameObject monsterCard;
	/// <summary>
	/// Shown on the card as "AGE n" followed by M, and only for the biggest monster.
	/// </summary>
	public int bossAge = 0;
	public bool isBigestMonster = true;
	private int animationStatus = 0;
	private float timer = 0.0f;
	private float targetPosX = 0.0f;
	private float targetPosY = 0.0f;
	
	//Sounds
	private AudioClip startTrap,finishTrap, startLock, finishLock, rotateCard, scaleUpCard, scaleDownCard;
	
	// Use this for initialization
	void Start () 
	{
		trap = GameObject.FindGameObjectWithTag("Trap");
		// Collapses the trap vertically to zero so that stage 0 can stretch it back open.
		trap.transform.localScale = new Vector2(1.0f, 0.0f);

		// A slash path in GameObject.Find searches below the named object, so the trap's children
		// must keep exactly these names.
		lockLeft = GameObject.Find(this.trap.name+"/LockLeft");
		lockRight = GameObject.Find(this.trap.name+"/LockRight");
		lockParticle = GameObject.Find(this.trap.name+"/LockParticle");
		trapDim = GameObject.Find(this.trap.name+"/TrapDim");
		
		if(this.isBigestMonster)
		{
			// The target position is read once here. If the button moves later, the card still
			// flies to this stored point.
			this.targetPosX = GameObject.Find("AlbumBtn").transform.position.x;
			this.targetPosY = GameObject.Find("AlbumBtn").transform.position.y;
			Debug.Log("isBigestMonster==targetPosX=="+this.targetPosX);
		}
		else
		{
			this.targetPosX = GameObject.Find("CoinIcon").transform.position.x;
			this.targetPosY = GameObject.Find("CoinIcon").transform.position.y;
			Debug.Log("!isBigestMonster==targetPosX=="+this.targetPosX);
		}
		
		//Load
		startTrap = Resources.Load("Sounds/UITrap/TrapAnimation1", typeof(AudioClip)) as AudioClip;
		finishTrap = Resources.Load("Sounds/UITrap/TrapAnimation2", typeof(AudioClip)) as AudioClip;
		startLock = Resources.Load("Sounds/UITrap/TrapAnimation3", typeof(AudioClip)) as AudioClip;
		finishLock = Resources.Load("Sounds/UITrap/TrapAnimation4", typeof(AudioClip)) as AudioClip;
		rotateCard = Resources.Load("Sounds/UITrap/TrapAnimation5", typeof(AudioClip)) as AudioClip;
		scaleUpCard = Resources.Load("Sounds/UITrap/TrapAnimation6", typeof(AudioClip)) as AudioClip;
		scaleDownCard = Resources.Load("Sounds/UITrap/TrapAnimation7", typeof(AudioClip)) as AudioClip;
		
		//Sound
		if(this.trap.audio.isPlaying==false&&GameData.GetInstance().getFXSoundStatus()==false)
		{
			this.trap.audio.PlayOneShot(startTrap);
		}
		
		//Reduce Volume
		BGMusic.getInstance().ReduceVolume(true,0.5f);
	}
	
	//Show army card
	private void ShowCard()
	{
		this.lockLeft.renderer.enabled = false;
		this.lockRight.renderer.enabled = false;
		
		//Create card
		this.monsterCard = (GameObject)Instantiate(Resources.Load("Prefab/UIAnimation/Card"));  
		
		//Sound
		if(this.monsterCard.audio.isPlaying==false&&GameData.GetInstance().getFXSoundStatus()==false)
		{
			this.monsterCard.audio.PlayOneShot(rotateCard);
		}

		// The card starts at a tenth of full size, and stage 5 grows it to 1.
		this.monsterCard.transform.localScale = new Vector2(0.1f, 0.1f);
		this.monsterCard.transform.eulerAngles = new Vector3(this.monsterCard.transform.eulerAngles.x,this.monsterCard.transform.eulerAngles.y, 360.0f);
		
		if(this.isBigestMonster)
		{
			 GameObject.Find(this.monsterCard.name+"/MonsterAge").GetComponent<TextMesh>().text = ("AGE " + this.bossAge)+"M";
		}
		else
		{
			// Integer Random.Range excludes the upper bound, so rewardIndex falls between 0 and 4.
			this.rewardIndex = Random.Range(0,this.drumsticksReward.Length);
			
			GameObject.Find(this.monsterCard.name+"/MonsterCard").GetComponent<SpriteRenderer>().sprite =(Sprite)(Resources.Load("Images/Cards/DrumsticksCard_2", typeof(Sprite)));
			GameObject.Find(this.monsterCard.name+"/CardName").GetComponent<SpriteRenderer>().sprite =(Sprite)(Resources.Load("Images/Cards/DrumsticksCard_3", typeof(Sprite)));
			GameObject.Find(this.monsterCard.name+"/Trap").GetComponent<SpriteRenderer>().sprite =(Sprite)(Resources.Load("Images/Cards/DrumsticksReward_"+this.rewardIndex, typeof(Sprite)));
            // Nudges the reward image 0.1 left and 0.1 up from its prefab position.
            GameObject.Find(this.monsterCard.name + "/Trap").transform.position = new Vector2(GameObject.Find(this.monsterCard.name + "/Trap").transform.position.x - 0.1f, GameObject.Find(this.monsterCard.name + "/Trap").transform.position.y + 0.1f);
			
			GameObject.Find(this.monsterCard.name+"/Chicken1").renderer.enabled = false;
			GameObject.Find(this.monsterCard.name+"/Chicken2").renderer.enabled = false;
			GameObject.Find(this.monsterCard.name+"/Chicken3").renderer.enabled = false;
			GameObject.Find(this.monsterCard.name+"/Chicken4").renderer.enabled = false;
			GameObject.Find(this.monsterCard.name+"/Chicken5").renderer.enabled = false;
			
			// Clearing these texts leaves the drumstick card showing only images.
			GameObject.Find(this.monsterCard.name+"/MonsterAge").GetComponent<TextMesh>().text = string.Empty;
			GameObject.Find(this.monsterCard.name+"/MonsterDescription1").GetComponent<TextMesh>().text = string.Empty;
			GameObject.Find(this.monsterCard.name+"/MonsterDescription2").GetComponent<TextMesh>().text = string.Empty;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// animationStatus,
		// 0-Show Trap
		// 1-Lock Left and Right
		// 2-Show Army Card White Background
		// 3-Remove Trap
		// 4-Angle rotate
		// 5-Scale Up Army Card
		// 6-Angle rotate again
		// 7-Wait sometime
		// 8-flying to target
		// 9-destroy this and add data
		
		if(animationStatus==0)
		{
			//Scale Up Trap
			this.timer += Time.deltaTime/5;
			
			// Growth accelerates because timer gains deltaTime/5 each frame and the whole timer is
			// added to the scale. At 60 fps, after n frames the scale is n(n+1)/600, which reaches
			// 1 after about 24 frames, roughly 0.4 seconds.
			if(this.trap.transform.localScale.y < 1.0f)
			{
				this.trap.transform.localScale = new Vector2(1.0f, (this.trap.transform.localScale.y+this.timer>1.0f ? 1.0f : (this.trap.transform.localScale.y+this.timer)));
			}
			else
			{
				// The last step is clamped to exactly 1 before the lock sounds start and stage 1
				// begins.
				this.trap.transform.localScale = new Vector2(1.0f, 1.0f);
				
				//Sound
				if(GameData.GetInstance().getFXSoundStatus()==false)
				{
					this.trap.audio.PlayOneShot(finishTrap);
				}
	
				//Sound
				if(this.lockLeft.audio.isPlaying==false&&GameData.GetInstance().getFXSoundStatus()==false)
				{
					this.lockLeft.audio.PlayOneShot(startLock);
				}
				
				//Next
				this.animationStatus = 1;
				this.timer = 0.0f;
			}
		}
		else if(animationStatus==1)
		{
			//Lock
			this.timer += Time.deltaTime*2;
			
			// The locks also accelerate, since timer gains 2·deltaTime each frame and is added to
			// x each frame. The right lock copies the left lock's y so the two stay level.
			this.lockLeft.transform.position = new Vector2(this.lockLeft.transform.position.x+this.timer, this.lockLeft.transform.position.y);
			this.lockRight.transform.position = new Vector2(this.lockRight.transform.position.x-this.timer, this.lockLeft.transform.position.y);
			
			// Only the left lock's x is tested. Both locks are then snapped to x = 0, so they meet
			// at the world origin column.
			if(this.lockLeft.transform.position.x>=0.0f)
			{
				//Sound
				if(GameData.GetInstance().getFXSoundStatus()==false)
				{
					this.lockLeft.audio.PlayOneShot(finishLock);
				}
				
				this.lockLeft.transform.position = new Vector2(0.0f, this.lockLeft.transform.position.y);
				this.lockRight.transform.position = new Vector2(0.0f, this.lockRight.transform.position.y);
				
				//Next
				this.animationStatus = 2;
				this.timer = 0.0f;
			}
		}
		else if(animationStatus==2)
		{
			//Dim
			this.timer += Time.deltaTime;
			
			// Alpha rises 3 per second, so from 0 the dim is fully opaque in about a third of a
			// second. The particles start only while alpha is still below 0.7.
			this.trapDim.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, (this.trapDim.GetComponent<SpriteRenderer>().color.a+Time.deltaTime*3));
			
			if(this.lockParticle.particleSystem.isPlaying==false)
			{
				if(this.trapDim.GetComponent<SpriteRenderer>().color.a<0.7f)
				{
					this.lockParticle.particleSystem.Play();
			}
			}
			
			//Show Card
			if(this.trapDim.GetComponent<SpriteRenderer>().color.a>=1.0f)
			{
				this.animationStatus = 3;
				this.timer = 0.0f;
			}
		}
		else if(animationStatus==3)
		{
			//Remove Trap
			this.timer += Time.deltaTime;
			
			// Holds the full dim for 0.2 seconds before the trap and particles give way to the
			// card.
			if(this.timer>0.2f)
			{
				this.lockParticle.particleSystem.Stop();
				
				this.trap.renderer.enabled = false;
				
				//Show Card
				ShowCard();
				
				//Next
				this.animationStatus = 4;
			}
		}
		else if(animationStatus==4)
		{	
			this.timer += Time.deltaTime;
			// The spin is 10 degrees per frame, so the total turn depends on frame rate. At 60
			// fps, 0.9 seconds is about 54 frames, or 540 degrees.
			this.monsterCard.transform.eulerAngles = new Vector3(
				this.monsterCard.transform.eulerAngles.x,
				this.monsterCard.transform.eulerAngles.y,
				this.monsterCard.transform.eulerAngles.z+10.0f);
			
			if(this.timer>0.9f)
			{
				//Sound
				if(GameData.GetInstance().getFXSoundStatus()==false)
				{
					this.monsterCard.audio.PlayOneShot(scaleUpCard);
				}
				
				//Next
				this.animationStatus = 5;
				this.timer = 0.0f;
			}
		}
		else if(animationStatus==5)
		{
			//Scale Up Army Card
			this.timer += Time.deltaTime;
			
			// eulerAngles.z reads back between 0 and 360. The card steps 20 degrees per frame
			// until it wraps past 360 into the 0–20 range, then stops turning.
			if(this.monsterCard.transform.eulerAngles.z>20.0f)
			{
				this.monsterCard.transform.eulerAngles = new Vector3(
					this.monsterCard.transform.eulerAngles.x,
					this.monsterCard.transform.eulerAngles.y,
					this.monsterCard.transform.eulerAngles.z+20.0f>20.0f ? this.monsterCard.transform.eulerAngles.z+20.0f : 0.0f);
			}
			
			// Scale grows by the running timer each frame, so growth accelerates from 0.1. Stage 6
			// finishes any rotation still left once the scale hits 1.
			if(this.monsterCard.transform.localScale.x<1.0f)
			{	
				this.monsterCard.transform.localScale = new Vector2(
					this.monsterCard.transform.localScale.x+this.timer, 
					this.monsterCard.transform.localScale.y+this.timer);
			}
			else
			{
				this.monsterCard.transform.localScale = new Vector2(1.0f, 1.0f);
				
				//Next
				this.animationStatus = 6;
			}
		}
		else if(animationStatus==6)
		{	
			//angle rotate eulerAngles
			if(this.monsterCard.transform.eulerAngles.z>20.0f)
			{
				this.monsterCard.transform.eulerAngles = new Vector3(
					this.monsterCard.transform.eulerAngles.x,
					this.monsterCard.transform.eulerAngles.y,
					this.monsterCard.transform.eulerAngles.z+20.0f>20.0f ? this.monsterCard.transform.eulerAngles.z+20.0f : 0.0f);
			}
			else
			{
				// Snaps the last few degrees so the card ends upright.
				this.monsterCard.transform.eulerAngles = new Vector3(
					this.monsterCard.transform.eulerAngles.x,
					this.monsterCard.transform.eulerAngles.y,
					0.0f);
				
				//Next
				this.animationStatus = 7;
			}
		}
		else if(animationStatus==7)
		{
			//Wait
			this.timer += Time.deltaTime;
			
			if(this.timer>1.0f)
			{
				//Change Theme after dialog
				ScrollBackGround.GetInstance().ChangeTheme();
				
				//Sound
				if(GameData.GetInstance().getFXSoundStatus()==false)
				{
					this.monsterCard.audio.PlayOneShot(scaleDownCard);
				}
				
				//Next
				this.timer = 0.0f;
				this.animationStatus = 8;
			}
		}
		else if(animationStatus==8)
		{
			//Fly to Target Position
			//Flying Speed
			this.timer += Time.deltaTime/5;
			
			// timer gains deltaTime/5 above and deltaTime here, so 1.2·deltaTime per frame in
			// total. Movement only runs while timer plus deltaTime stays below 1.
			if(this.timer+Time.deltaTime<1.0f)
			{
				this.timer += Time.deltaTime;

				//Target Position
				float posX = 0.0f;
				float posY = 0.0f;
				
				if(this.isBigestMonster)
				{
					// Each frame the card moves the fraction timer of its remaining distance, so
					// it closes in faster as timer grows.
					posX = this.monsterCard.transform.position.x-(this.monsterCard.transform.position.x-this.targetPosX)*this.timer;
					posY = this.monsterCard.transform.position.y-(this.monsterCard.transform.position.y-this.targetPosY)*this.timer;
				}
				else
				{
					posX = this.monsterCard.transform.position.x-(this.monsterCard.transform.position.x-this.targetPosX)*this.timer;
					posY = this.monsterCard.transform.position.y-(this.monsterCard.transform.position.y-this.targetPosY)*this.timer;
				}
				
				this.monsterCard.transform.position = new Vector2(posX, posY);
			}

			//Dim disappear
			if(this.trapDim.GetComponent<SpriteRenderer>().color.a>0.0f)
			{
				this.trapDim.GetComponent<SpriteRenderer>().color = new Color(
					1.0f, 
					1.0f, 
					1.0f, 
					this.trapDim.GetComponent<SpriteRenderer>().color.a-(Time.deltaTime*3));
			}
			
			// The card shrinks by 4 scale units per second, so from scale 1 this takes about 0.25
			// seconds. That ends the stage whether or not the card has reached the target.
			if(this.monsterCard.transform.localScale.x>0.0f)
			{
				this.monsterCard.transform.eulerAngles = new Vector3(
					this.monsterCard.transform.eulerAngles.x,
					this.monsterCard.transform.eulerAngles.y,
					this.monsterCard.transform.eulerAngles.z+10.0f);
				
				this.monsterCard.transform.localScale = new Vector2(
					this.monsterCard.transform.localScale.x-Time.deltaTime*4, 
					this.monsterCard.transform.localScale.y-Time.deltaTime*4);
			}
			else
			{
				this.timer = 0.0f;
				
				//Next
				this.animationStatus = 9;
			}
		}
		else if(animationStatus==9)
		{
			//Remove
			BGMusic.getInstance().ReduceVolume(false);
			
			// Stage 9 completes in a single frame. For the biggest monster, ShowCard never sets
			// rewardIndex, so the payout is drumsticksReward[0], 500 coins.
			GameData.GetInstance().AddCoin(this.drumsticksReward[this.rewardIndex]);
			
			Destroy(this.monsterCard);
			// Destroying this object stops Update, so the stage 9 payout and volume reset happen
			// once.
			Destroy(this.gameObject);
		}
	}
}
