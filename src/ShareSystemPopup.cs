/*
 * Shows a share popup that slides up until its y position reaches -1.5 and only then accepts taps.
 * Start saves game data, requests a banner and plays the opening sound when the FX flag is false.
 * Update passes either the close handler or the Facebook share handler to
 * ButtonAnimation.playAnimation.
 */
using UnityEngine;

public class ShareSystemPopup : MonoBehaviour {

	private bool canTouch = false;
	// Use this for initialization
	void Start () {
		GameData.GetInstance().SaveGameData();
		IADBannerHandler.GetInstance().RequestBanner();
		name = "SharePopup";
		if(!GameData.GetInstance().getFXSoundStatus())audio.Play();
	}
	
	private void DestroyObject(){
		UIHandler.GetInstance().ClosePopup();
		IADBannerHandler.GetInstance().HideBanner();
		Destroy(this.gameObject);
	}
	private void ShareBtn(){
		FacebookHandler.GetInstance().LoginFacebookAndShare();
	}
	// Update is called once per frame
	void Update () {
		if(this.gameObject.transform.position.y < -1.5f){
			// Moves up 30 units per second, clamped to land exactly on -1.5; at y = -1.8 with a
			// 0.02 s frame, -1.8 + 0.6 = -1.2 exceeds -1.5, so y becomes -1.5.
			float posY = this.gameObject.transform.position.y + (Time.deltaTime * 30.0f) > -1.5f ? -1.5f : this.gameObject.transform.position.y + (Time.deltaTime * 30.0f);
			this.gameObject.transform.position = new Vector2(this.gameObject.transform.position.x,posY);
			canTouch = false;
		}else{
			canTouch = true;
		
			if(Input.GetMouseButtonDown (0))
			{//touch began
			}
			else if(Input.GetMouseButton(0))
			{
			}
			else if(!GameData.GetInstance().isShowingDailyLoginPopup && Input.GetMouseButtonUp (0))
			{//touch ended
				// Buttons act on release rather than press, and only once sliding has finished;
				// the daily login popup blocks them.
				RaycastHit2D Hit =Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
				if(Hit.collider != null&&Hit.collider.name.Equals("ShareCancel")) 
				{
					Debug.Log("ShareCancel==");
					ButtonAnimation btnAni = Hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
					btnAni.playAnimation(Hit.collider.transform.gameObject, DestroyObject);
					if(!GameData.GetInstance().getFXSoundStatus() && !Hit.collider.transform.gameObject.audio.isPlaying)Hit.collider.transform.gameObject.audio.Play();
				}else if(Hit.collider != null&&Hit.collider.name.Equals("ShareBtn")) 
				{
					Debug.Log("ShareBtn==");
					ButtonAnimation btnAni = Hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
					btnAni.playAnimation(Hit.collider.transform.gameObject, ShareBtn);
					if(!GameData.GetInstance().getFXSoundStatus() && !Hit.collider.transform.gameObject.audio.isPlaying)Hit.collider.transform.gameObject.audio.Play();
				}
			}
		}
	}

}
