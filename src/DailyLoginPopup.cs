/*
 * Shows a five-day login reward popup. Start fills each day's item icon and amount from the data
 * JSON, then colours and labels the day slots from the current login day stored in GameData.
 * Update grows the popup from zero scale to 1.2. On a left click that hits the collider named
 * YesBtn, it clears GameData's isShowingDailyLoginPopup flag and plays that button's
 * ButtonAnimation with OKBtn as the callback, which closes and destroys the popup. data must be
 * assigned before Start runs, since Start reads it at once.
 */
using UnityEngine;
using SimpleJSON;

public class DailyLoginPopup : MonoBehaviour {
	/// <summary>
	/// Expected to hold a dailyLogin array of at least five entries, each with itemName and
	/// itemAmount; Start reads indexes 0 to 4.
	/// </summary>
	public JSONNode data;
	/// <summary>
	/// Grow animation state: -1 before Start, 0 while growing, 1 for the single frame after it
	/// reaches full size, then 2, where Update no longer touches the scale.
	/// </summary>
	private int animationStatus = -1;
	public float speed = 2.5f;
	/// <summary>
	/// Running total added to the scale each frame, so the growth speeds up as it goes; reset to 0
	/// once growing ends.
	/// </summary>
	private float time;
	public delegate void MyDelegate();
	private MyDelegate noCB;
	private MyDelegate yesCB;
	
	private Sprite redStatusBGSprite;
	private Sprite blueStatusBGSprite;
	private Sprite blackStatusBGSprite;
	
	private Sprite meatSprite;
	private Sprite elixirSprite;
	
	// Use this for initialization
	void Start () {
		// Game data is saved as soon as the popup starts, before the showing flag is set.
		GameData.GetInstance().SaveGameData();
		
		GameData.GetInstance().isShowingDailyLoginPopup = true;
		// The open sound plays only when getFXSoundStatus returns false; the same check guards the
		// button sound in Update.
		if(!GameData.GetInstance().getFXSoundStatus()){
			audio.Play();
		}
		
		redStatusBGSprite = (Sprite)Resources.Load("Images/UI/DailyLogin/UI_DailyLogin_8",typeof(Sprite));
		blueStatusBGSprite = (Sprite)Resources.Load("Images/UI/DailyLogin/UI_DailyLogin_9",typeof(Sprite));
		blackStatusBGSprite = (Sprite)Resources.Load("Images/UI/DailyLogin/UI_DailyLogin_10",typeof(Sprite));
		
		meatSprite = (Sprite)Resources.Load("Images/UI/DailyLogin/UI_DailyLogin_5",typeof(Sprite));
		elixirSprite = (Sprite)Resources.Load("Images/UI/DailyLogin/UI_DailyLogin_7",typeof(Sprite));
		
		// An itemName other than elixir or meat leaves that day's image as it is in the scene. The
		// amount gets an x prefix, so an itemAmount of 100 shows as x100.
		for(int i=0; i < 5;i++){
			string itemName = data["dailyLogin"][i]["itemName"];
			if(itemName.Equals("elixir")){
				GameObject.Find("day"+(i+1)+"Image").GetComponent<SpriteRenderer>().sprite = elixirSprite; 
			}
			else if(itemName.Equals("meat")){
				GameObject.Find("day"+(i+1)+"Image").GetComponent<SpriteRenderer>().sprite = meatSprite;
			}
			
			GameObject.Find("day"+(i+1)+"Amount").GetComponent<TextMesh>().text = "x"+(string)data["dailyLogin"][i]["itemAmount"];
		}
		
		// Days before currentDay show black Collected, currentDay shows red Collect, and later
		// days show blue Lock. Values above 5 fall into the first branch and values of 1 or less
		// into the last. For example, currentDay 3 gives days 1 and 2 Collected, day 3 Collect,
		// and days 4 and 5 Lock.
		int currentDay = GameData.GetInstance().GetDailyLoginCurrentDay();
		
		if(currentDay >= 5){
			GameObject.Find("day1StatusBG").GetComponent<SpriteRenderer>().sprite = blackStatusBGSprite;
			GameObject.Find("day2StatusBG").GetComponent<SpriteRenderer>().sprite = blackStatusBGSprite;
			GameObject.Find("day3StatusBG").GetComponent<SpriteRenderer>().sprite = blackStatusBGSprite;
			GameObject.Find("day4StatusBG").GetComponent<SpriteRenderer>().sprite = blackStatusBGSprite;
			GameObject.Find("day5StatusBG").GetComponent<SpriteRenderer>().sprite = redStatusBGSprite;
			
			GameObject.Find("day1StatusText").GetComponent<TextMesh>().text = "Collected";
			GameObject.Find("day2StatusText").GetComponent<TextMesh>().text = "Collected";
			GameObject.Find("day3StatusText").GetComponent<TextMesh>().text = "Collected";
			GameObject.Find("day4StatusText").GetComponent<TextMesh>().text = "Collected";
			GameObject.Find("day5StatusText").GetComponent<TextMesh>().text = "Collect";
		}
		else if(currentDay >= 4){
			GameObject.Find("day1StatusBG").GetComponent<SpriteRenderer>().sprite = blackStatusBGSprite;
			GameObject.Find("day2StatusBG").GetComponent<SpriteRenderer>().sprite = blackStatusBGSprite;
			GameObject.Find("day3StatusBG").GetComponent<SpriteRenderer>().sprite = blackStatusBGSprite;
			GameObject.Find("day4StatusBG").GetComponent<SpriteRenderer>().sprite = redStatusBGSprite;
			GameObject.Find("day5StatusBG").GetComponent<SpriteRenderer>().sprite = blueStatusBGSprite;
			
			GameObject.Find("day1StatusText").GetComponent<TextMesh>().text = "Collected";
			GameObject.Find("day2StatusText").GetComponent<TextMesh>().text = "Collected";
			GameObject.Find("day3StatusText").GetComponent<TextMesh>().text = "Collected";
			GameObject.Find("day4StatusText").GetComponent<TextMesh>().text = "Collect";
			GameObject.Find("day5StatusText").GetComponent<TextMesh>().text = "Lock";
		}
		else if(currentDay >= 3){
			GameObject.Find("day1StatusBG").GetComponent<SpriteRenderer>().sprite = blackStatusBGSprite;
			GameObject.Find("day2StatusBG").GetComponent<SpriteRenderer>().sprite = blackStatusBGSprite;
			GameObject.Find("day3StatusBG").GetComponent<SpriteRenderer>().sprite = redStatusBGSprite;
			GameObject.Find("day4StatusBG").GetComponent<SpriteRenderer>().sprite = blueStatusBGSprite;
			GameObject.Find("day5StatusBG").GetComponent<SpriteRenderer>().sprite = blueStatusBGSprite;
			
			GameObject.Find("day1StatusText").GetComponent<TextMesh>().text = "Collected";
			GameObject.Find("day2StatusText").GetComponent<TextMesh>().text = "Collected";
			GameObject.Find("day3StatusText").GetComponent<TextMesh>().text = "Collect";
			GameObject.Find("day4StatusText").GetComponent<TextMesh>().text = "Lock";
			GameObject.Find("day5StatusText").GetComponent<TextMesh>().text = "Lock";
		}
		else if(currentDay >= 2){
			GameObject.Find("day1StatusBG").GetComponent<SpriteRenderer>().sprite = blackStatusBGSprite;
			GameObject.Find("day2StatusBG").GetComponent<SpriteRenderer>().sprite = redStatusBGSprite;
			GameObject.Find("day3StatusBG").GetComponent<SpriteRenderer>().sprite = blueStatusBGSprite;
			GameObject.Find("day4StatusBG").GetComponent<SpriteRenderer>().sprite = blueStatusBGSprite;
			GameObject.Find("day5StatusBG").GetComponent<SpriteRenderer>().sprite = blueStatusBGSprite;
			
			GameObject.Find("day1StatusText").GetComponent<TextMesh>().text = "Collected";
			GameObject.Find("day2StatusText").GetComponent<TextMesh>().text = "Collect";
			GameObject.Find("day3StatusText").GetComponent<TextMesh>().text = "Lock";
			GameObject.Find("day4StatusText").GetComponent<TextMesh>().text = "Lock";
			GameObject.Find("day5StatusText").GetComponent<TextMesh>().text = "Lock";
		}
		else{
			GameObject.Find("day1StatusBG").GetComponent<SpriteRenderer>().sprite = redStatusBGSprite;
			GameObject.Find("day2StatusBG").GetComponent<SpriteRenderer>().sprite = blueStatusBGSprite;
			GameObject.Find("day3StatusBG").GetComponent<SpriteRenderer>().sprite = blueStatusBGSprite;
			GameObject.Find("day4StatusBG").GetComponent<SpriteRenderer>().sprite = blueStatusBGSprite;
			GameObject.Find("day5StatusBG").GetComponent<SpriteRenderer>().sprite = blueStatusBGSprite;
			
			
			GameObject.Find("day1StatusText").GetComponent<TextMesh>().text = "Collect";
			GameObject.Find("day2StatusText").GetComponent<TextMesh>().text = "Lock";
			GameObject.Find("day3StatusText").GetComponent<TextMesh>().text = "Lock";
			GameObject.Find("day4StatusText").GetComponent<TextMesh>().text = "Lock";
			GameObject.Find("day5StatusText").GetComponent<TextMesh>().text = "Lock";
		}
								
		// Gives the object a fixed name, whatever name it was created with.
		name = "DailyLoginPopup";
		// Starting at zero scale lets Update grow the popup in; a Vector2 also sets z to 0, which
		// Update replaces with 1.
		gameObject.transform.localScale =new Vector2(0.0f,0.0f);
		animationStatus = 0;
	}
	
	/// <summary>
	/// Runs as the ButtonAnimation callback once the YesBtn press animation is done; it tells
	/// UIHandler the popup is closed, then destroys this whole popup object.
	/// </summary>
	void OKBtn(){
		UIHandler.GetInstance().ClosePopup();
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(animationStatus == 0){
			// With speed 2.5 at 60 frames per second, time gains about 0.042 per frame, so the
			// scale goes about 0.042, 0.125, 0.25 and so on, passing 1.2 after about eight frames,
			// where it is clamped and left.
			time += Time.deltaTime * speed;
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x+time,gameObject.transform.localScale.y+time,1);
			if(gameObject.transform.localScale.y > 1.2f){
				gameObject.transform.localScale = new Vector3(1.2f,1.2f,1.0f);
				animationStatus = 1;
				time =0;
			}
		}
		else if(animationStatus == 1){
			animationStatus = 2;
			time = 0;
		}
		
		if(Input.GetMouseButtonDown(0)){ // if left button pressed...
    	    // A zero-direction ray returns the collider under the clicked world point. Clicks are
    	    // handled in any animation state, including while the popup is still growing.
    	    RaycastHit2D hitInfo = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
      		if(hitInfo.collider != null){
				if(hitInfo.collider.name.Equals("YesBtn")){
					Debug.Log("YesBtn==");
					
					GameData.GetInstance().isShowingDailyLoginPopup = false;
					ButtonAnimation bta = hitInfo.collider.transform.gameObject.GetComponent<ButtonAnimation>();
					// OKBtn is passed as the callback, so the popup is closed and destroyed after
					// the button animation rather than at once.
					bta.playAnimation(hitInfo.collider.transform.gameObject, OKBtn);
					
					// The button's own AudioSource is not restarted while it is already playing,
					// so repeated clicks do not cut the sound off.
					if(!GameData.GetInstance().getFXSoundStatus() && !hitInfo.collider.transform.gameObject.audio.isPlaying){
						hitInfo.collider.transform.gameObject.audio.Play();
					}
					
				}	
			}
		}
	}
}
