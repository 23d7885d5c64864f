/*
 * Moves an army projectile toward the boss spawn point and settles the hit when it touches the
 * boss collider. bulletType chooses the path: a straight spinning drift or a gravity-shaped arc.
 * Awake caches the transform and finds the target, and Start starts the matching flight coroutine.
 * On a boss hit, OnTriggerEnter2D swaps the sprite and starts DestroyObj. After a short delay,
 * DestroyObj adds coins, reduces boss HP by bulletDamage and removes the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlyArmyBullet : MonoBehaviour 
{
   	public Transform Target;
	public Transform Projectile;
	public float firingAngle = 45.0f; 
	public float gravity = 11.0f;
	public int bulletType;
	public int bulletDamage = 1;
	
	private Transform myTransform;
	
	//Sprite
	private Sprite brokeBone;
	
	private bool canDestroy = false;
	
	private void Awake()
	{
		myTransform = transform;
		// GameObject.Find returns null when no object has that name, so BossTypeSpawnPoint must
		// exist in the scene before this bullet wakes, or reading .transform throws.
		Target = GameObject.Find("BossTypeSpawnPoint").transform;
	}
	
	// Use this for initialization
	void Start () 
	{
		// The hit sprite is loaded up front, so OnTriggerEnter2D only has to assign it.
		this.brokeBone = (Sprite)(Resources.Load("Images/Army/Sky_01_Weapon2", typeof(Sprite)));
		
		// A bulletType other than 0 or 1 starts no coroutine, and the bullet stays where it
		// spawned.
		if(bulletType==0)
		{
			StartCoroutine(FireNormalProjectile());
		}
		else if(bulletType==1)
		{
			StartCoroutine(FireParabolicProjectile());
		}			
    }
	
	private IEnumerator DestroyObj()
	{
		//Destroy My self
		yield return new WaitForSeconds(0.1f);
		// Coins equal the damage dealt. The boss is looked up only at payout time, so if the boss
		// is gone by then, coins are still added but no damage is applied.
		GameData.GetInstance().AddCoin(this.bulletDamage);
		
		GameObject boss = GameObject.FindGameObjectWithTag("Boss");
		if(boss!=null&&boss.GetComponent<BossController>()!=null)
		{
			boss.GetComponent<BossController>().reduceHP(this.bulletDamage);
		}
		
		Destroy (this.gameObject);
	}
	
	private IEnumerator FireParabolicProjectile() 
	{
        yield return new WaitForSeconds(0.1f);
        Projectile = this.gameObject.transform;
        Projectile.position = myTransform.position + new Vector3(0, 0.0f, 0);         
        
        float target_Distance = Vector3.Distance(Projectile.position, Target.position);
        
        // Worked example: firingAngle 45 gives sin(90°) = 1, so with gravity 11 and a distance of
        // 5.5, projectile_Velocity = 5.5 / (1/11) = 60.5. Vx is then sqrt(60.5) * cos 45° - 0.5 ≈
        // 5.0, and flightDuration = 5.5 / 5.0 = 1.1 seconds.
        float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);
        
        float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad)- 0.5f;
        // Vertical speed starts at the target's world y. The loop subtracts gravity times elapsed
        // time from it, so the climb slows and turns into a fall.
        float Vy = Target.position.y;
        
        float flightDuration = target_Distance / Vx;
        
        Projectile.rotation = Quaternion.LookRotation(new Vector3(Target.position.x-Projectile.position.x, Target.position.y-Projectile.position.y, 0));
        
        float elapse_time = 0;
        while (elapse_time < flightDuration)
        {
			// Horizontal travel per second is twice Vx.
			Projectile.Translate(Vx * Time.deltaTime*2, (Vy - (gravity * elapse_time))*Time.deltaTime, 0, Space.World);
			
            float rotationZ = Projectile.eulerAngles.z+Time.deltaTime*-100;
	    	if(rotationZ<-325.0f){rotationZ=-325.0f;}
			
            Projectile.rotation = Quaternion.Euler(0, 0, rotationZ);
			
			elapse_time += Time.deltaTime;
			
            yield return null;
        }
	}
	
	private IEnumerator FireNormalProjectile() 
	{
        yield return new WaitForSeconds(0.1f);
        Projectile = this.gameObject.transform;
	    float elapse_time = 0;
        // The 10-second clock only advances while canDestroy is false. After a hit, the coroutine
        // keeps yielding in place until DestroyObj removes the object.
        while (elapse_time < 10)
        {
			if(!this.canDestroy)
			{
				// Each second the bullet moves 4 units right and 2 down while spinning 400 degrees
				// clockwise.
				Projectile.position = new Vector3((Projectile.position.x+Time.deltaTime*4), (Projectile.position.y-Time.deltaTime*2), 0);

				float rotationZ = Projectile.eulerAngles.z+Time.deltaTime*-400;
				
				Projectile.rotation = Quaternion.Euler(0, 0, rotationZ);
				
				elapse_time += Time.deltaTime;
			}

			yield return null;
        }
	}
	
	private void OnTriggerEnter2D(Collider2D other) 
	{
		if(other.gameObject.tag.Equals("BossCollider"))
		{
			if(!this.audio.isPlaying&&GameData.GetInstance().getFXSoundStatus()==false)
			{
				this.audio.PlayOneShot(this.audio.clip);
			}
			
			// canDestroy freezes FireNormalProjectile. The parabolic path keeps moving until
			// DestroyObj runs.
			this.canDestroy = true;
			this.gameObject.GetComponent<SpriteRenderer>().sprite = this.brokeBone;
			
			StartCoroutine(DestroyObj());
		}
		else if(other.gameObject.name.Equals("DestroyLine"))
		{
			// Reaching the destroy line removes the bullet without coins or damage.
			Destroy(this.gameObject);
		}
	}
}
