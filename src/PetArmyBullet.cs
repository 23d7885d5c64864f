/*
 * Flies a pet bullet from its spawn position to the boss spawn point along a sine hop, trailing
 * particles, and pays out when it touches the boss. FireProjectile drives the position and stops
 * early once OnTriggerEnter2D sets isTouching and starts DestroyObj. After 0.2 seconds, DestroyObj
 * adds coins, pulses the coin icon, damages the boss and hides the sprite. Update emits the trail,
 * shrinks bullets that fly past, and destroys the object when its scale reaches zero or when
 * canDestroy is set and the hit sound has finished.
 */
using UnityEngine;
using System.Collections;

public class PetArmyBullet : MonoBehaviour 
{
	public Transform Target;
	public Transform Projectile;
	public float firingAngle = 45.0f; 
	public float gravity = 9.8f;
	public int bulletDamage = 1;
	
	private Transform myTransform;
	
	private float destroyMe = 0.0f;
	private bool isTouching = false;
	
	private bool isPlayingSound = false;
	
	private bool canDestroy = false;
	
	private int petID = 1;
	
	//particle
	private GameObject bulletParticle;
	private float emitTimer = 0.0f;
	
	private bool canEmit = true;
	
	private void Awake()
	{
		myTransform = transform;
		Target = GameObject.Find("BossTypeSpawnPoint").transform;
		// Starting at 10 makes the first Update emit a particle immediately instead of waiting 0.2
		// seconds.
		this.emitTimer = 10.0f;
	}
	
	// Use this for initialization
	void Start () 
	{
		this.bulletParticle = this.transform.Find("PetBulletParticle").gameObject;
		
		gameObject.GetComponent<SpriteRenderer>().sortingOrder = -141;
		
		StartCoroutine(FireProjectile());
    }
	
	public void SetPetID(int id)
	{
		this.petID = id;
	}
	
	private IEnumerator FireProjectile() 
	{
		Vector3 startPos = this.transform.position;
		
		float timer = 0.0f;
		float hopHeight = 1.0f;
		float speed = 0.8f;
		
		Vector3 dest = Target.transform.position;
		
		float oldPosY = Mathf.NegativeInfinity;
		float newPosY = 0.0f;
		
		//Rotate Bullet
		float adjustRotationZ = 30-((this.transform.transform.position.y -Target.transform.position.y)*10);
		this.transform.rotation = Quaternion.Euler(0, 0, adjustRotationZ);

		// timer advances by deltaTime / 0.8, so going from 0 to 1 takes about 0.8 seconds. The
		// sine term lifts the bullet up to hopHeight 1 above the straight line, peaking at timer
		// 0.5.
		while (timer <= 1.0f) 
		{
			if(this.isTouching==true){break;}
			
            float height = Mathf.Sin(Mathf.PI * timer) * hopHeight;
			
			this.transform.position = Vector3.Lerp(startPos,dest,timer) + Vector3.up * height;
			
			//Rotate Bullet
			newPosY = this.transform.position.y;
			// oldPosY holds the highest y reached so far. Once the bullet stops rising, it turns
			// clockwise at 90 degrees per second.
			if(oldPosY < newPosY)
			{
				oldPosY = newPosY;
			}
			else
			{
				float rotationZ = this.transform.eulerAngles.z+Time.deltaTime*-90;
				
				if(this.transform.rotation.z<200.0f && this.transform.rotation.z>-270.0f)
				{
                	this.transform.rotation = Quaternion.Euler(0, 0, rotationZ);
				}
				else if(this.transform.rotation.z>270.0f)
				{
					this.transform.rotation = Quaternion.Euler(0, 0, rotationZ);
				}
				else
				{
					this.transform.rotation = Quaternion.Euler(0, 0, 270.0f);
				}
			}
			
			timer += Time.deltaTime / speed;
			
			yield return null;
		}
		
		// Ends the trail whether the flight completed or was cut short by a hit.
		this.canEmit = false;
	}
	
	//Collision side effect
	private IEnumerator DestroyObj()
	{
		yield return new WaitForSeconds(0.2f);
		
		GameData.GetInstance().AddCoin(this.bulletDamage);
		
		GameObject.Find("CoinIcon").GetComponent<ButtonScaleAnimation>().playAnimation();
		
		GameObject boss = GameObject.FindGameObjectWithTag("Boss");
		if(boss!=null&&boss.GetComponent<BossController>()!=null)
		{
			boss.GetComponent<BossController>().reduceHP(this.bulletDamage);
		}

		this.canDestroy = true;
		// Only the renderer is hidden. The object stays until Update sees canDestroy with no audio
		// playing, so the hit sound can finish.
		this.gameObject.renderer.enabled=false;
		
		this.canEmit = false;
	}
	
	void Update()
	{	
		//Pet Particle
		this.emitTimer += Time.deltaTime;
		
		if(this.canEmit==true&&this.emitTimer>=0.2f)
		{
			this.bulletParticle.GetComponent<ParticleSystem>().Emit(1);
			this.emitTimer = 0.0f;
		}
		
		this.destroyMe += Time.deltaTime;
		
		// A bullet that has not touched the boss within 1.5 seconds shrinks by 5 scale units per
		// second. From scale 1 it reaches zero in about 0.2 seconds and is destroyed in the else
		// branch.
		if(this.isTouching==false&&this.destroyMe>1.5f&&this.gameObject.transform.localScale.x>0.0f)
		{
			//scale down
			this.gameObject.transform.localScale = new Vector2(
				this.gameObject.transform.localScale.x-Time.deltaTime*5, 
				this.gameObject.transform.localScale.y-Time.deltaTime*5);
		}
		//Destroy off screen bullet
		else if(this.gameObject.transform.localScale.x<=0.0f)
		{
			Destroy(this.gameObject);
		}
		
		if(this.canDestroy&&!this.audio.isPlaying)
		{
			Destroy(this.gameObject);
		}
	}
	
	private void OnTriggerEnter2D(Collider2D other) 
	{
		if(other.gameObject.tag.Equals("Boss"))
		{	
			if(!this.audio.isPlaying&&GameData.GetInstance().getFXSoundStatus()==false)
			{
				this.audio.Play();
			}
			
			this.isTouching = true;
			StartCoroutine(DestroyObj());
		}
    }
}
