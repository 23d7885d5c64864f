/*
 * Shows a yes/no dialog that pops in from zero scale, then turns a click on its NoBtn or YesBtn
 * collider into the matching callback and destroys itself. SetDialogData fills the text and
 * callbacks; the one-callback form leaves No with nothing to call, so No only closes the dialog.
 */
using UnityEngine;

public class WarnningDialog : MonoBehaviour {

	private float time;
	private int animationStatus = -1;
	public float speed = 2.5f;
	
	public delegate void MyDelegate();
	/// <summary>
	/// Either callback may be null, in which case its handler only destroys the dialog.
	/// </summary>
	private MyDelegate noCB,yesCB;
	
	void Start () {
		gameObject.name = "WarnningDialog";
		gameObject.transform.localScale = new Vector2(0,0);
		animationStatus = 0;
		
		// The sound plays only when getFXSoundStatus returns false.
		if(!GameData.GetInstance().getFXSoundStatus()){
			audio.Play();
		}
	}
	
	public void SetDialogData(string des,MyDelegate noCallBack,MyDelegate yesCallBack){
		// The text object is found by name anywhere in the scene.
		GameObject.Find("WarnningDescription").GetComponent<TextMesh>().text = "" + des;
		noCB =	noCallBack;
		yesCB = yesCallBack;
	}
	
	public void SetDialogData(string des,MyDelegate yesCallBack){
		GameObject.Find("WarnningDescription").GetComponent<TextMesh>().text = "" + des;
		yesCB = yesCallBack;
	}
	
	/// <summary>
	/// Handed to ButtonAnimation.playAnimation as the No button's action.
	/// </summary>
	private void NoBtn(){
		if(noCB!=null){
			noCB();
		}
		Destroy(gameObject);
	}
	
	private void YesBtn(){
		if(yesCB!=null){
			yesCB();
		}
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		// Growth speeds up because time rises by speed × dt each frame and is added to the scale;
		// at 2.5 and 0.02 s the scale goes 0.05, 0.15, 0.30, 0.50, 0.75, then 1.05, which is
		// clamped to 0.9 on the sixth frame.
		if(animationStatus == 0){
			time += Time.deltaTime*speed;
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x+time,gameObject.transform.localScale.y+time,1);
			
			if(gameObject.transform.localScale.y > 0.9f){
				gameObject.transform.localScale = new Vector3(0.9f,0.9f,1);
				animationStatus = 1;
				time = 0;
			}
		}else if(animationStatus == 1){
			// State 2 is idle. Clicks are handled in every state, including during the pop-in.
			animationStatus = 2;
			time = 0;
		}
		// Clicks are ignored while the daily login popup is showing.
		if(!GameData.GetInstance().isShowingDailyLoginPopup){
			if(Input.GetMouseButtonDown(0)){
				Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);    
	            // A raycast with zero direction tests only the point under the cursor.
	            RaycastHit2D hit = Physics2D.Raycast(mousePosition, Vector2.zero);    
	            if(hit.collider != null && hit.collider.name.Equals("NoBtn"))            
	            {      
	                Debug.Log("NoBtn==");
					ButtonAnimation ba = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
					ba.playAnimation(hit.collider.transform.gameObject,NoBtn);
					
					if(!GameData.GetInstance().getFXSoundStatus() &&
					!hit.collider.transform.gameObject.audio.isPlaying){
						hit.collider.transform.gameObject.audio.Play();
					}
	            }  else if(hit.collider != null && hit.collider.name.Equals("YesBtn")) {
	           		Debug.Log("YesBtn==");
	            	ButtonAnimation ba = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
					ba.playAnimation(hit.collider.transform.gameObject,YesBtn);
					
					if(!GameData.GetInstance().getFXSoundStatus() &&
					!hit.collider.transform.gameObject.audio.isPlaying){
						hit.collider.transform.gameObject.audio.Play();
					}
	            }
			}
		}
	}
}
