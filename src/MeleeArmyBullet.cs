/*
 * Applies a melee hit as soon as the object starts: it plays the hit sound when effects are on,
 * adds bulletDamage coins, pulses the coin icon and damages the boss.
 */
using UnityEngine;

public class MeleeArmyBullet : MonoBehaviour 
{
   	public int bulletDamage = 1;
	
	private int armyID = 1;
	
	// Use this for initialization
	void Start () 
	{
		if(!this.audio.isPlaying&&GameData.GetInstance().getFXSoundStatus()==false)
		{
			this.audio.Play();
		}
		
		// This flag is set even when the sound was skipped, so a silent hit is destroyed on the
		// first Update.
		isPlayingSound = true;
		
		GameData.GetInstance().AddCoin(this.bulletDamage);
		
		GameObject.Find("CoinIcon").GetComponent<ButtonScaleAnimation>().playAnimation();

		GameObject boss = GameObject.FindGameObjectWithTag("Boss");
		
		if(boss!=null&&boss.GetComponent<BossController>()!=null)
		{
			boss.GetComponent<BossController>().reduceHP(this.bulletDamage);
		}
    }
	
	public void SetArmyID(int id)
	{
		this.armyID = id;
	}
	
	private bool isPlayingSound = false;
	
	void Update()
	{
		//Destroy once the sound has finished
		if(isPlayingSound&&!this.audio.isPlaying)
		{
			Destroy(this.gameObject);
		}
	}
}
