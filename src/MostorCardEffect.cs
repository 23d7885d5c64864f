/*
 * Plays a frame-by-frame sprite effect loaded from numbered resources. The frame advances when
 * curTime, running at three times real time, reaches frameSpeed. After the last frame the renderer
 * is hidden, and a replay call resets the index and shows the effect again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MostorCardEffect : MonoBehaviour {
	
	//---Animation Control
	private GameObject objPrefab = null;
	public float curTime = 0.0f,frameSpeed = 0.0f;
	public int curImageIndex = 0;
	public List<Sprite> curAnimation;
	//---
	
	
	void Start () {
		//---Load card images
		objPrefab = this.gameObject;
		// Loads frames from 1 upward and stops at the first missing number, so a gap ends the
		// list.
		for (int i = 1; i < 9999; i++) {
			Sprite spriteIcon = (Sprite)Resources.Load ("Images/MonsterCardAnimation/MonsterCardEffect_" + i, typeof(Sprite));
			if (spriteIcon != null)
				curAnimation.Add (spriteIcon);
			else
				break;//reach end
		}
	}
	
	public void ReplayUpgradeToPetAnimation() {
		// Acts only after UpdateImage has run past the end at least once; during playback the call
		// is ignored.
		if(curImageIndex > (curAnimation.Count)) {		
		    objPrefab.GetComponent<SpriteRenderer> ().sprite = curAnimation [0];
			curImageIndex = 0;
			frameSpeed = 0.3f;
            // Half the frame time is pre-filled, so the first step comes after 0.05 s instead of
            // 0.1 s.
            curTime = frameSpeed/2.0f;
			this.gameObject.renderer.enabled = true;
		}
	}
	
	public void ReplayAnimation() {
		if(curImageIndex > (curAnimation.Count)) {		
		    objPrefab.GetComponent<SpriteRenderer> ().sprite = curAnimation [0];
			BossController controller = GameObject.FindGameObjectWithTag("Boss").GetComponent<BossController>();		
		    objPrefab.transform.localScale = new Vector2 (1 + controller.GetAgeScaleSize(), 1 + controller.GetAgeScaleSize());
			curImageIndex = 0;
			frameSpeed = 0.3f;
            curTime = frameSpeed/2.0f;
			this.gameObject.renderer.enabled = true;
		}
	}
    
	void UpdateImage()
	{
		    if (curAnimation == null)
			   return;
			if(curImageIndex >= (curAnimation.Count)) {
			frameSpeed = 0.3f;
			
			//Stop show particle effect
			this.gameObject.renderer.enabled = false;
			}
			else
	        objPrefab.GetComponent<SpriteRenderer> ().sprite = curAnimation [curImageIndex];
	 
	         // The index keeps rising after the end, which is what lets a replay call pass its
	         // check.
	         curImageIndex++;
	}
	
	// Update is called once per frame
	void Update () {
		// frameSpeed starts at 0, so the first run advances one frame every Update until it ends.
		curTime += Time.deltaTime*3;
		if (curTime >= frameSpeed) {	
		      UpdateImage();
		      curTime = 0;
		}
		
	}
}
