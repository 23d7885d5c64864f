/*
 * Drives one summoned army unit through a boss fight. Start turns the XML stats and upgrade levels
 * into damage, hit points and an attack cooldown. Each physics step, FixedUpdate reads the
 * Animator's current state to choose spawn, walk, attack, jump and death transitions. An attack
 * reports damage to MonsterEscapeBar as the attack state begins and spawns a bullet prefab halfway
 * through the clip. Movement is a vertical hop above a ground line, slowed near its top.
 * SetArmyData must run before Start, because Start reads armyXmlData.
 */
using UnityEngine;

public class ArmyController : MonoBehaviour {
	
	/// <summary>
	/// Hop height above the ground line; Start clamps it to 0..4. minPosY raises the ground line
	/// above the spawn point.
	/// </summary>
	public  float maxPosY = 0.2f,minPosY;
	
	//  moveSpeed default is 1.
	private float defaultJumpSpeed = 1.0f,adjustJumpSpeed = 1.0f;
	
	/// <summary>
	/// Null until Start runs, which is why the win methods check it.
	/// </summary>
	private Animator myanimator;
	/// <summary>
	/// spawnPoint is the ground reference for every tag except FlyArmy, whose floor is a fixed
	/// world height.
	/// </summary>
	private GameObject spawnPoint,flySpawnPoint;
	
	/// <summary>
	/// Set by SetArmyData; Start and every bullet spawn read ids, base stats and fire-point offsets
	/// from it.
	/// </summary>
	private ArmyXmlData armyXmlData;
	
	//  Attack speed.
	private float attackSpeed = 10.0f,attackTimer,delayAttackTimer,delayAttackRandomTime;
	
	/// <summary>
	/// Start sets armyHP to 1 for every tag, so the first hit that ReduceHP counts kills the unit.
	/// </summary>
	private int armyType,armyDamage = 1,armyHP = 2; 
	
	/// <summary>
	/// canAttack gates ReduceHP, canJump enables the hop, objMoveUp picks rising or falling,
	/// waitNextAttack makes the damage report happen once, and playAttackSound stays true while the
	/// current attack's bullet is still unspawned.
	/// </summary>
	private bool canAttack,objMoveUp = true,canJump,isDeath,waitNextAttack,playAttackSound = true;
	private float posY;
	
	/// <summary>
	/// FlyArmy never sets displayArmyLevel, so it stays 0 for flying units.
	/// </summary>
	public int displayArmyID;
	public int displayArmyLevel;
	/// <summary>
	/// Rise limit for FlyArmy in world y, not relative to the spawn point.
	/// </summary>
	private float flyMaxPosY = 0.3f;
	/// <summary>
	/// Height band below the hop's top in which non-flying units slow down; for example, maxPosY 2
	/// starts slowing 1.5 above ground.
	/// </summary>
	private float offsetPosY = 0.5f;
	
	/// <summary>
	/// deathTimer counts up once a dead unit has landed, and the death clip starts when it reaches
	/// maxDeathDelayTimer, a random 0.01–0.3 s that staggers deaths.
	/// </summary>
	private float deathTimer;
	private float maxDeathDelayTimer;
	
	// Use this for initialization
	void Start () {
		GetComponent<SpriteRenderer>().sortingOrder = -141;

		displayArmyID = armyXmlData.Data.armyID;
		
		// The tag picks the stat source. attackSpeed is a cooldown in seconds, not a rate:
		// FixedUpdate attacks only once attackTimer exceeds it, so a larger value means slower
		// attacks.
		if(tag.Equals("RangeArmy")){
			displayArmyLevel = GameData.GetInstance().GetRangeUnitLevel(armyXmlData.Data.armyID);
			// Damage is the level-scaled power times the pet upgrade multiplier, truncated by the
			// int cast; for example, 7 × 1.1 = 7.7 gives 7.
			armyDamage = (int)(GameData.GetInstance().GetRangePowerLevel(armyXmlData.Data.armyID, GameData.GetInstance().GetRangeUnitLevel(armyXmlData.Data.armyID), armyXmlData.Data.basePower)*PetSkillData.GetInstance().upgradeRangePower);
			
			armyHP = 1;
			attackSpeed = GameData.GetInstance().GetRangeAttackSpeedLevel(armyXmlData.Data.armyID, GameData.GetInstance().GetRangeUnitLevel(armyXmlData.Data.armyID), armyXmlData.Data.baseSpeed)*PetSkillData.GetInstance().upgradeRangeSpeed;
			
		}else if(tag.Equals("FlyArmy")){
			// Flying units take power from one shared level and use the raw base speed as their
			// cooldown.
			armyDamage = GameData.GetInstance().GetFlyPowerLevel();
			armyHP = 1;
			attackSpeed = armyXmlData.Data.baseSpeed;
		}else{
			displayArmyLevel = GameData.GetInstance().GetMeleeUnitLevel(armyXmlData.Data.armyID);
			armyDamage = (int)(GameData.GetInstance().GetMeleePowerLevel(armyXmlData.Data.armyID, GameData.GetInstance().GetMeleeUnitLevel(armyXmlData.Data.armyID), armyXmlData.Data.basePower)*PetSkillData.GetInstance().upgradeMeleePower);
			armyHP = 1;
			attackSpeed = GameData.GetInstance().GetMeleeAttackSpeedLevel(armyXmlData.Data.armyID, GameData.GetInstance().GetMeleeUnitLevel(armyXmlData.Data.armyID), armyXmlData.Data.baseSpeed)*PetSkillData.GetInstance().upgradeMeleeSpeed;
		}
		
		myanimator = gameObject.GetComponent<Animator> ();
		myanimator.SetLayerWeight(0,0);
		// Starting the timer full lets the first attack check pass as soon as any time has passed.
		attackTimer = attackSpeed;
		posY = gameObject.transform.position.y;
		spawnPoint = GameObject.Find("MeleeTypeSpawnPoint");
		maxDeathDelayTimer = Random.Range(0.01f,0.3f);
		// The spawn sound plays only when getFXSoundStatus returns false.
		if(!audio.isPlaying && !GameData.GetInstance().getFXSoundStatus()){
			audio.Play();
		}
		
		if(maxPosY > 4){
			maxPosY = 4;
		}else if(maxPosY < 0){
			maxPosY = 0;
		}
		
		// Per-step hop distance; for example, maxPosY 2 with a 0.02 s frame gives 0.02 + 0.04 =
		// 0.06. At maxPosY 0 the unit does not move vertically.
		if(maxPosY > 0){
			defaultJumpSpeed = Time.deltaTime + (maxPosY/50);
		}else{
			defaultJumpSpeed = 0;
		}
		
		// A random 0.01–0.2 s wait before each walk-state attack, so units summoned together do
		// not strike in unison.
		delayAttackRandomTime = Random.Range(0.01f,0.2f);
		
	}
	
	public void SetArmyData(ArmyXmlData xmlData){
		armyXmlData = xmlData;
	}
	
	public void armyDeath(){
		isDeath = true;
	}
	
	/// <summary>
	/// Hits are ignored until canAttack is set, which happens when the first attack clip ends or
	/// whenever the fight branch is not active.
	/// </summary>
	public void ReduceHP(){
		if(!canAttack){
			return;
		}
		
		//  Reduce army hp.
		armyHP = armyHP-1;
		
		if(armyHP <= 0){
			isDeath = true;
		}
	}
	
	/**
	 * Start death animation.
	 * */
	public void StartPlayDeathAnimation(){
		// The bool holds the Animator in death, while Play switches to the clip at once;
		// FixedUpdate destroys the object near the clip's end during the fight.
		myanimator.SetBool("Death",true);
		myanimator.Play("ArmyDeath");
	}
	
	
	/**
	 * Start win animation.
	 * */
	public void StartWinAnimation(){
		if(myanimator!=null){
			myanimator.SetBool("Win",true);
		}
	}
	
	/**
	 * Stop win animation.
	 * */
	public void FinishWinAnimation(){
		if(myanimator!=null){
			myanimator.SetBool("Win",false);
		}
	}
	
	public void DestroyArmy(){
		Destroy(gameObject);
	}
	
	
	/// <summary>
	/// Order matters: out-of-range cleanup, cooldown, the boss hold, the death delay, the
	/// animation-state logic, then the hop movement, which the early return in the walk branch can
	/// skip.
	/// </summary>
	void FixedUpdate () {
		// Destroy is deferred, so the rest of this step still runs.
		if(gameObject.transform.position.y > 6 || gameObject.transform.position.y < -6){
			Destroy(gameObject);
		}
		attackTimer += Time.deltaTime;
		transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x,0,0);
		GameObject boss = GameObject.FindGameObjectWithTag("Boss");
		bool heldBehindBoss = false;
		
		// While the boss is escaping, units within one unit to its left are pinned at boss.x − 1,
		// so they trail it; a pinned unit left of x −5.5 is removed.
		if(boss!=null && MonsterEscapeBar.GetInstance().CheckEscape()){
			if(gameObject.transform.position.x > (boss.transform.position.x - 1)){
				if(gameObject.transform.position.x < boss.transform.position.x){
					gameObject.transform.position = new Vector2(boss.transform.position.x - 1,gameObject.transform.position.y);
					if(gameObject.transform.position.x < -5.5f){
						Destroy(gameObject);
					}
					heldBehindBoss = true;
				}
			}
		}
		
		// Death waits until the unit has landed (canJump false) and the random delay has passed;
		// the deathTimer < max test makes the clip start only once.
		if(!heldBehindBoss && isDeath && !canJump && deathTimer < maxDeathDelayTimer){
			deathTimer += Time.deltaTime;
			if(deathTimer >= maxDeathDelayTimer){
				StartPlayDeathAnimation();
			}
		}
		
		if(boss!=null && boss.GetComponent<BossController>()!=null){
			// The fight branch runs only while the boss can attack and is not escaping; otherwise
			// the else branches reset the unit to walking.
			if(boss.GetComponent<BossController>().canAttack && !MonsterEscapeBar.GetInstance().CheckEscape()){
				
				if(myanimator.GetCurrentAnimatorStateInfo(0).IsName("Base.ArmyDeath")){
					//  Destroy object.
					if(myanimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.98){
						DestroyArmy();
					}
				}
				
				bool skipWalkCheck = false;
				// At the end of the spawn clip, once the cooldown has elapsed, the unit attacks at
				// once and starts hopping; skipWalkCheck keeps the later checks from acting on the
				// same state in this step.
				if(myanimator.GetCurrentAnimatorStateInfo(0).IsName("Base.ArmySpawn")){
					if(myanimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.98 && attackTimer > attackSpeed){
						myanimator.SetBool("Attack",true);
						canJump = true;
						attackTimer = 0;
						skipWalkCheck = true;
					}
				}
				if(!skipWalkCheck && !canJump){
					// Otherwise, hopping starts halfway through the spawn clip.
					if(myanimator.GetCurrentAnimatorStateInfo(0).IsName("Base.ArmySpawn")){
						if(myanimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.5){
							canJump = true;
							skipWalkCheck = true;
						}
					}
				}
				if(!skipWalkCheck){
					if(myanimator.GetCurrentAnimatorStateInfo(0).IsName("Base.ArmyWalk") && attackTimer > attackSpeed){
						
						// The return ends the whole step, so neither the attack nor the hop
						// advances until the random delay has passed.
						delayAttackTimer += Time.deltaTime;
						if(delayAttackTimer < delayAttackRandomTime){
							return;
						}
						playAttackSound = true;
						myanimator.SetBool("Attack",true);
						attackTimer = 0;
						delayAttackTimer = 0;
					}else if(myanimator.GetCurrentAnimatorStateInfo(0).IsName("Base.ArmyIsJumping")){ 
						// Landing from a jump ends the jump attack and restarts the cooldown.
						if(transform.position.y <= (spawnPoint.transform.position.y + minPosY)){
							myanimator.SetBool("JumpAttack",false);
							attackTimer = 0;
						}
					}
				}
				
				if(myanimator.GetCurrentAnimatorStateInfo(0).IsName("Base.ArmyAttack")){
					// Damage reaches the escape bar once per fight stretch, because waitNextAttack
					// is cleared only in the non-fight branches below.
					if(!waitNextAttack){
						//  Calculate attack value.
						MonsterEscapeBar.GetInstance().SetPowerBarClickTime(true,armyDamage);
						waitNextAttack = true;
					}
					
					bool bulletFired = false;
					//  Create Bullet.
					if(playAttackSound){
						// The bullet spawns once, halfway through the attack clip, and damage is
						// recomputed here so the current level applies.
						if(myanimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.5f){
							playAttackSound = false;
							if(tag.Equals("RangeArmy")){
								// The prefab and the FirePoint child are found by name; the bullet
								// starts at FirePoint shifted by the XML offsets.
								GameObject armyBullet = (GameObject)Instantiate(Resources.Load("Prefab/Army/Range/RangeBullet"+armyXmlData.Data.armyID));
								armyBullet.transform.position = new Vector2(GameObject.Find(gameObject.name+"/FirePoint").transform.position.x+armyXmlData.Data.firePointOffsetX,GameObject.Find(gameObject.name+"/FirePoint").transform.position.y+armyXmlData.Data.firePointOffsetY);
								
								armyDamage = (int)(GameData.GetInstance().GetRangePowerLevel(armyXmlData.Data.armyID, GameData.GetInstance().GetRangeUnitLevel(armyXmlData.Data.armyID), armyXmlData.Data.basePower)*PetSkillData.GetInstance().upgradeRangePower);
								armyBullet.GetComponent<RangeArmyBullet>().bulletDamage = armyDamage;
								armyBullet.GetComponent<RangeArmyBullet>().SetArmyID(armyXmlData.Data.armyID);
							}else if(tag.Equals("FlyArmy")){
								GameObject flyBullet = (GameObject)Instantiate(Resources.Load("Prefab/Army/FlyBullet1"));
								flyBullet.transform.position = GameObject.Find(gameObject.name+"/FirePoint").transform.position;
								
								//  Army Damage.
								armyDamage = GameData.GetInstance().GetFlyPowerLevel();
								flyBullet.GetComponent<FlyArmyBullet>().bulletDamage = armyDamage;
							}else{
								GameObject meleeBullet = (GameObject)Instantiate(Resources.Load("Prefab/Army/Melee/MeleeBullet"+armyXmlData.Data.armyID));
								
								//  Army Damage.
								armyDamage = (int)(GameData.GetInstance().GetMeleePowerLevel(armyXmlData.Data.armyID, GameData.GetInstance().GetMeleeUnitLevel(armyXmlData.Data.armyID), armyXmlData.Data.basePower)*PetSkillData.GetInstance().upgradeMeleePower);
								
								meleeBullet.GetComponent<MeleeArmyBullet>().bulletDamage = armyDamage;
								meleeBullet.GetComponent<MeleeArmyBullet>().SetArmyID(armyXmlData.Data.armyID);
							}
							bulletFired = true;
						}
					}
					// Near the clip's end the attack clears, the unit becomes hittable, and range
					// units switch to a jump attack; bulletFired skips this on the step that
					// spawned the bullet.
					if(!bulletFired && myanimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.98){
						myanimator.SetBool("Attack",false);
						canAttack = true;
						if(tag.Equals("RangeArmy")){
							myanimator.SetBool("JumpAttack",true);
						}
					}
				}
			}else{
				// Outside the fight, living units keep hopping and walk unless the win clip is
				// showing, and the per-attack flags are reset.
				if(!isDeath){
					myanimator.SetBool("Attack",false);
					canJump = true;
					if(!myanimator.GetCurrentAnimatorStateInfo(0).IsName("Base.ArmyWin")){
						myanimator.Play("ArmyWalk");
						canAttack = true;
					}
					waitNextAttack = false;
					playAttackSound = true;
				}
			}
		}else{
			if(!isDeath){
				myanimator.SetBool("Attack",false);
				canJump = true;
				if(!myanimator.GetCurrentAnimatorStateInfo(0).IsName("Base.ArmyWin")){
					myanimator.Play("ArmyWalk");
					canAttack = true;
				}
				
				waitNextAttack = false;
				playAttackSound = true;
			}
		}
		
		// Units rise only while alive with objMoveUp set; otherwise they fall, which also brings a
		// dead unit to the ground.
		if(canJump){
			if(!isDeath && objMoveUp){
				//  ArmyJump up.
				if(!tag.Equals("FlyArmy")){
					// Near the top, the divisor adjustJumpSpeed grows up to 4, slowing the rise;
					// for example, maxPosY 2 gives 2/0.5×2 = 8 per second, or 0.16 per 0.02 s
					// step.
					if(maxPosY > offsetPosY){
						if(transform.position.y > (spawnPoint.transform.position.y+minPosY+(maxPosY-offsetPosY))){
						 	adjustJumpSpeed += Time.deltaTime*(maxPosY/offsetPosY)*2;
							if(adjustJumpSpeed>4.0f){
								adjustJumpSpeed=4.0f;
							}
						} 
					}
				
					// Rising stops at ground + maxPosY or at world y 2, whichever comes first.
					if(transform.position.y >= (spawnPoint.transform.position.y+minPosY+maxPosY) || transform.position.y>=2){
						objMoveUp = false;
					}
					
					float jumpSpeed = defaultJumpSpeed/adjustJumpSpeed;
					// A step above 0.15 is replaced by 0.04, not clamped to 0.15.
					if(jumpSpeed > 0.15f){
						jumpSpeed = 0.04f;
					}
					transform.position = new Vector2(transform.position.x,transform.position.y+jumpSpeed);
				}else{
					// Flying units move at half the step and turn back at flyMaxPosY plus one
					// step, an absolute height.
					float flySpeed = (defaultJumpSpeed/2.0f)/adjustJumpSpeed;
					if(flySpeed > 0.15f){
						flySpeed = 0.04f;
					}
					transform.position = new Vector2(transform.position.x,transform.position.y+flySpeed);
					if(transform.position.y >= (flySpeed+flyMaxPosY) || transform.position.y>=2){
						objMoveUp = false;
					}
				}
				
			}else{
				//  ArmyJump down.
				if(!tag.Equals("FlyArmy")){
					// Falling restores adjustJumpSpeed toward 1 at 1.5 times the rate it grew, for
					// example 12 per second for maxPosY 2.
					if(maxPosY > offsetPosY && adjustJumpSpeed > 1){
						adjustJumpSpeed -= Time.deltaTime*(maxPosY/offsetPosY)*3;
						
						if(adjustJumpSpeed < 1.0f){
							adjustJumpSpeed = 1.0f;
						}
					} 	
				
					float jumpSpeed = defaultJumpSpeed/adjustJumpSpeed;
					if(jumpSpeed > 0.15f){
						jumpSpeed = 0.04f;
					}
					transform.position = new Vector2(transform.position.x,transform.position.y-jumpSpeed);
				
					// On landing the unit snaps to the ground; a dead unit stops hopping so the
					// death delay can start, while a living one rises again.
					if(transform.position.y <= (spawnPoint.transform.position.y+minPosY)){
						transform.position = new Vector2(transform.position.x,(spawnPoint.transform.position.y+minPosY));
						if(isDeath){
							canJump = false;
							objMoveUp = false;
						}else{
							objMoveUp = true;
						}					
					}
				}else{
					float flySpeed = (defaultJumpSpeed/2.0f)/adjustJumpSpeed;
					if(flySpeed > 0.15f){
						flySpeed = 0.04f;
					}
					transform.position = new Vector2(transform.position.x,transform.position.y-flySpeed);
					
					// Flying units use world y equal to one step as their floor.
					if(transform.position.y <= flySpeed){
						transform.position = new Vector2(transform.position.x,flySpeed);
						if(isDeath){
							canJump = false;
							objMoveUp = false;
						}else{
							objMoveUp = true;
						}					
					}
				}
			}	
		}
	}
	
}
