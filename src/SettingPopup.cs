/*
 * Drives a settings popup that scales in from zero, shows music and sound toggles whose sprites
 * follow the flags in GameData, and routes clicks on its child buttons by collider name. Start
 * saves game data, requests a banner, loads the four toggle sprites and starts the grow animation.
 * Update advances that animation and, unless the daily login popup is showing, raycasts each mouse
 * press and passes the matching private handler to ButtonAnimation.playAnimation as a callback.
 * The cancel and history paths hide the banner, tell UIHandler the popup is closed and destroy the
 * object.
 */
using UnityEngine;

public class SettingPopup : MonoBehaviour {
	/// <summary>
	/// Animation state: -1 before Start, 0 while growing, 1 once clamped at full size, 2 after
	/// settling; Update acts only on 0 and 1.
	/// </summary>
	private int animationStatus = -1;
	/// <summary>
	/// Growth accumulator, reset to zero when a state ends; each frame it adds deltaTime times
	/// speed and the whole running total is added to the scale, so growth speeds up frame by frame.
	/// </summary>
	private float time = 0;
	public float speed = 2.5f;
	private Sprite musicOnSprite;
	private Sprite musicOffSprite;
	private Sprite fxOnSprite;
	private Sprite fxOffSprite;
	public delegate void MyDelegate();
	private MyDelegate noCB;
	private MyDelegate yesCB;
	private GameObject historyPopup;
	// Use this for initialization
	void Start () {
		GameData.GetInstance().SaveGameData();
		IADBannerHandler.GetInstance().RequestBanner();
		// Both sound flags are read as true meaning off, so the popup's opening sound plays only
		// when the FX flag is false.
		if(!GameData.GetInstance().getFXSoundStatus())audio.Play();
		musicOnSprite = (Sprite)Resources.Load("Images/UI/Setting/Setting_MusicOn",typeof(Sprite));
		musicOffSprite = (Sprite)Resources.Load("Images/UI/Setting/Setting_MusicOff",typeof(Sprite));
		fxOnSprite = (Sprite)Resources.Load("Images/UI/Setting/Setting_SoundOn",typeof(Sprite));
		fxOffSprite = (Sprite)Resources.Load("Images/UI/Setting/Setting_SoundOff",typeof(Sprite));
		if(GameData.GetInstance().getBGMusicStatus()){
			GameObject.Find("MusicBtn").GetComponent<SpriteRenderer>().sprite = musicOffSprite;
		}else{
			GameObject.Find("MusicBtn").GetComponent<SpriteRenderer>().sprite = musicOnSprite;
		}
		
		
		if(GameData.GetInstance().getFXSoundStatus()){
			GameObject.Find("FXBtn").GetComponent<SpriteRenderer>().sprite = fxOffSprite;
		}else{
			GameObject.Find("FXBtn").GetComponent<SpriteRenderer>().sprite = fxOnSprite;
		}
		name = "SettingPopup";
		this.gameObject.transform.localScale = new Vector2(0.0f,0.0f);
		animationStatus = 0;
	}
	//Music Button toggle
	private void MusicBtn(){
		if(GameData.GetInstance().getBGMusicStatus()){
			GameObject.Find("MusicBtn").GetComponent<SpriteRenderer>().sprite = musicOnSprite;
			GameData.GetInstance().SaveBGMusicStatus(false);
			BGMusic.getInstance().ReduceVolume(false);
			BGMusic.getInstance().PlayEventMusic();
		}else{
			GameObject.Find("MusicBtn").GetComponent<SpriteRenderer>().sprite = musicOffSprite;
			GameData.GetInstance().SaveBGMusicStatus(true);
			BGMusic.getInstance().ReduceVolume(true);
			BGMusic.getInstance().StopEventMusic();
		}
	}
	//FX Button Toggle
	private void FXBtn(){
		if(GameData.GetInstance().getFXSoundStatus()){
			GameObject.Find("FXBtn").GetComponent<SpriteRenderer>().sprite = fxOnSprite;
			GameData.GetInstance().SaveFXSoundStatus(false);
		}else{
			GameObject.Find("FXBtn").GetComponent<SpriteRenderer>().sprite = fxOffSprite;
			GameData.GetInstance().SaveFXSoundStatus(true);
		}
	}
	
	//Rate Button 
	private void RateBtn(){
		//open google play
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.keep.out.monsters");
	}
	
	//History Version Button
	private void HistoryBtn(){
		IADBannerHandler.GetInstance().HideBanner();
		UIHandler.GetInstance().ClosePopup();
		// Destroy takes effect after the current frame, so the lines below still run.
		Destroy(this.gameObject);
		historyPopup = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/VersionHishoryPopup"));
		historyPopup.GetComponent<WarnningDialog>().SetDialogData("Ver 1.3.0\n Pet System\n Egg System\n Wave System\n Pet Skill system\n New Page UI\n Improved Animation\n improved sound effect\n Bugs Fixed",HistoryOKBtn);
		// Touch input stays disabled until the history dialog's OK callback turns it back on.
		TouchController.GetInstance().SetTouchEvent(false);
	}
	private void HistoryOKBtn(){
		if(historyPopup != null){
			Destroy(historyPopup);
		}
		TouchController.GetInstance().SetTouchEvent(true);
	}
	//Cancel button
	private void CancelBtn(){
		IADBannerHandler.GetInstance().HideBanner();
		UIHandler.GetInstance().ClosePopup();
		Destroy(this.gameObject);
	}
	// Animtaion
	void Update () {
		if(animationStatus == 0){//show
			time += Time.deltaTime * speed;
			// Example with speed 2.5 and 0.016 s frames: time is 0.04, 0.08, 0.12, so scale goes
			// 0.04, 0.12, 0.24, and it passes 0.9 on about the seventh frame, where it is clamped.
			this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x + time,this.gameObject.transform.localScale.y + time,1);
			if(this.gameObject.transform.localScale.y > 0.9f){
				this.gameObject.transform.localScale = new Vector3(0.9f,0.9f,1);
				animationStatus = 1;
				time = 0;
			}
		}else if(animationStatus == 1){//show
            animationStatus = 2;
            time = 0;
        }
		// Clicks are handled in every animation state, including while the popup is still growing;
		// only the daily login popup blocks them.
		if(!GameData.GetInstance().isShowingDailyLoginPopup && Input.GetMouseButtonDown (0))
		{
			//touch began
			RaycastHit2D Hit =Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if(Hit.collider != null&&Hit.collider.name.Equals("MusicBtn")) 
			{
				Debug.Log("MusicBtn==");
				ButtonAnimation btnAni = Hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
				btnAni.playAnimation(Hit.collider.transform.gameObject, MusicBtn);
				// Each button's own AudioSource gives the click sound, skipped when it is already
				// playing.
				if(!GameData.GetInstance().getFXSoundStatus() && !Hit.collider.transform.gameObject.audio.isPlaying)Hit.collider.transform.gameObject.audio.Play();
			}else if(Hit.collider != null&&Hit.collider.name.Equals("FXBtn")) 
			{
				Debug.Log("FXBtn==");
				ButtonAnimation btnAni = Hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
				btnAni.playAnimation(Hit.collider.transform.gameObject, FXBtn);
				// Unlike the other buttons, the FX toggle plays its click without checking the FX
				// flag.
				if(!Hit.collider.transform.gameObject.audio.isPlaying)Hit.collider.transform.gameObject.audio.Play();
			}else if(Hit.collider != null&&Hit.collider.name.Equals("RateBtn")) 
			{
				Debug.Log("RateBtn==");
				ButtonAnimation btnAni = Hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
				btnAni.playAnimation(Hit.collider.transform.gameObject, RateBtn);
				if(!GameData.GetInstance().getFXSoundStatus() && !Hit.collider.transform.gameObject.audio.isPlaying)Hit.collider.transform.gameObject.audio.Play();
			}else if(Hit.collider != null&&Hit.collider.name.Equals("HistoryBtn")) 
			{
				Debug.Log("HistoryBtn==");
				ButtonAnimation btnAni = Hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
				btnAni.playAnimation(Hit.collider.transform.gameObject, HistoryBtn);
				if(!GameData.GetInstance().getFXSoundStatus() && !Hit.collider.transform.gameObject.audio.isPlaying)Hit.collider.transform.gameObject.audio.Play();
			}else if(Hit.collider != null&&Hit.collider.name.Equals("CancelBtn")) 
			{
				Debug.Log("CancelBtn==");
				ButtonAnimation btnAni = Hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
				btnAni.playAnimation(Hit.collider.transform.gameObject, CancelBtn);
				if(!GameData.GetInstance().getFXSoundStatus() && !Hit.collider.transform.gameObject.audio.isPlaying)Hit.collider.transform.gameObject.audio.Play();
			}
		}
	}
}
