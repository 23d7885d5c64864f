/*
 * Builds and runs a scrollable album of boss cards inside a popup. Start reads the theme count
 * from the main XML. For each theme it loads that boss's XML and age, fills a card and places it
 * in a two-column grid under AlbumItemList, then derives the list's drag limit from the last card.
 * Update first slides the popup up into place. It then turns each press into a close through
 * AlbumCancel, a vertical drag of the list clamped between topHeight and bottomHeight, or a tap
 * that opens an enlarged preview through ScaleCardAnimation. While a preview is open, canTouch
 * stays false until FinishPreviewCard is called, and UpdateListItem hides cards that leave the
 * visible band while dragging.
 */
using UnityEngine;
using Facebook;

public class AlbumPopup : MonoBehaviour {

	private MainXmlData xmlData;
	private Vector3 startPoint,dragPoint,endPoint,movePoint;
	private GameObject albumItemList,monsterAnimationCard;

	/// <summary>
	/// maxLength is replaced by the theme count in Start; lists shorter than minLength cannot be
	/// dragged; cards from index displayMaxList onward start with their child renderers off.
	/// </summary>
	private int maxLength = 30,minLength = 6,displayMaxList = 6;
	private bool canScroll,startScroll,isScroll;
	/// <summary>
	/// topHeight and bottomHeight are the lowest and highest y the list may be dragged to, and
	/// bottomHeight is recomputed in Start; scrollViewBtnBuffer is the drag distance beyond which a
	/// release no longer counts as a tap.
	/// </summary>
	private float topHeight = 1.5f,
	              bottomHeight = -2.5f,
	              albumItemListDefaultHeight = 3.5f,
	              scrollViewBtnBuffer = 0.1f,
	              cardScale = 0.4f;
	/// <summary>
	/// Index of the tapped card, read by ScaleCardAnimation to pick its boss XML, age and sprites.
	/// </summary>
	private int clickIndex;
	private Vector2 selectedCardPosition;
	/// <summary>
	/// Cleared while a preview card is shown; Update ignores all input until FinishPreviewCard sets
	/// it again.
	/// </summary>
	public  bool canTouch = true;

	// Use this for initialization
	void Start () {
		GameData.GetInstance().SaveGameData();
		IADBannerHandler.GetInstance().RequestBanner();
		gameObject.name = "AlbumPopup";
		albumItemList = GameObject.Find("AlbumItemList");
		LoadXMLData.getInstance().LoadXML("main", "XML/Main/Main.xml");
		xmlData = LoadXMLData.getInstance().GetMainXmlData();
		// The XML's theme count overrides the default of 30 and sets how many cards, boss files
		// and sprites are loaded, with files and sprites numbered from 1.
		maxLength = xmlData.Data.maxTheme;
		int rowIndex = 0;
		for(int i=0;i<maxLength;i++){
			LoadXMLData.getInstance().LoadXML("boss","XML/Boss/Boss"+(i+1)+".xml");
			BossXmlData bossXml = LoadXMLData.getInstance().GetBossXmlData();
			GameObject cardFrame = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/AlbumCard"));
			cardFrame.name = "AlbumItem"+i;
			cardFrame.transform.parent = GameObject.Find("AlbumItemList").transform;
			cardFrame.transform.localScale = new Vector2(cardScale,cardScale);
			// Cards fill two columns 1.3 units either side of the list centre. rowIndex advances
			// after each odd card, so every pair of cards shares a row 3.5 units below the
			// previous one.
			if((i%2)==0){
				cardFrame.transform.position = new Vector3(GameObject.Find("AlbumItemList").transform.position.x-1.3f,-1+GameObject.Find("AlbumItemList").transform.position.y-(3.5f*rowIndex),-5);
			}else if((i%2)==1){
				cardFrame.transform.position = new Vector3(GameObject.Find("AlbumItemList").transform.position.x+1.3f,-1+GameObject.Find("AlbumItemList").transform.position.y-(3.5f*rowIndex),-5);
			}
			int bossAge = GameData.GetInstance().GetBossAge(i+1);

			GameObject.Find(cardFrame.name+"/MonsterCard").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/Cards/BossImages/Monster"+(i+1),typeof(Sprite));
			GameObject.Find(cardFrame.name+"/CardName").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/Cards/BossImages/MonsterName"+(i+1),typeof(Sprite));
			GameObject.Find(cardFrame.name+"/MonsterAge").GetComponent<TextMesh>().text = "AGE "+bossAge+"M";
			GameObject.Find(cardFrame.name+"/MonsterDescription1").GetComponent<TextMesh>().text = ""+bossXml.Data.bossDescription1;
			GameObject.Find(cardFrame.name+"/MonsterDescription2").GetComponent<TextMesh>().text = ""+bossXml.Data.bossDescription2;
			var maxAge = GameData.GetInstance().xmlData.Data.maxBossAge;
			// Chicken1 up to Chicken5 are filled in steps of a fifth of maxBossAge. For example,
			// with maxBossAge 100, age 65 passes the 0.6 test and gets four chickens, and any
			// positive age under 20 gets one.
			Sprite chickenSprite = (Sprite)Resources.Load("Images/Cards/MonsterCard_4",typeof(Sprite));
			// A boss whose age is zero or less is shown as locked: its art and text are blacked
			// out and its details replaced by dashes.
			if(bossAge<=0){
				GameObject.Find(cardFrame.name+"/Trap").GetComponent<SpriteRenderer>().color = new Color(0,0,0,1f);
				GameObject.Find(cardFrame.name+"/MonsterCard").GetComponent<SpriteRenderer>().color = new Color(0,0,0,1f);
				GameObject.Find(cardFrame.name+"/CardName").GetComponent<SpriteRenderer>().color = new Color(0,0,0,1f);
				GameObject.Find(cardFrame.name+"/MonsterAge").GetComponent<TextMesh>().color = new Color(0,0,0,1f);
				GameObject.Find(cardFrame.name+"/MonsterAge").GetComponent<TextMesh>().text = "AGE --- M";
				GameObject.Find(cardFrame.name+"/MonsterDescription1").GetComponent<TextMesh>().color = new Color(0,0,0,1f);
				GameObject.Find(cardFrame.name+"/MonsterDescription1").GetComponent<TextMesh>().text = "----------";
				GameObject.Find(cardFrame.name+"/MonsterDescription2").GetComponent<TextMesh>().text = "";

			}else if(bossAge>=(maxAge*0.8f)){
				GameObject.Find(cardFrame.name+"/Chicken1").GetComponent<SpriteRenderer>().sprite = chickenSprite;
				GameObject.Find(cardFrame.name+"/Chicken2").GetComponent<SpriteRenderer>().sprite = chickenSprite;
				GameObject.Find(cardFrame.name+"/Chicken3").GetComponent<SpriteRenderer>().sprite = chickenSprite;
				GameObject.Find(cardFrame.name+"/Chicken4").GetComponent<SpriteRenderer>().sprite = chickenSprite;
				GameObject.Find(cardFrame.name+"/Chicken5").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			}else if(bossAge>=(maxAge*0.6f)){
				GameObject.Find(cardFrame.name+"/Chicken1").GetComponent<SpriteRenderer>().sprite = chickenSprite;
				GameObject.Find(cardFrame.name+"/Chicken2").GetComponent<SpriteRenderer>().sprite = chickenSprite;
				GameObject.Find(cardFrame.name+"/Chicken3").GetComponent<SpriteRenderer>().sprite = chickenSprite;
				GameObject.Find(cardFrame.name+"/Chicken4").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			}else if(bossAge>=(maxAge*0.4f)){
				GameObject.Find(cardFrame.name+"/Chicken1").GetComponent<SpriteRenderer>().sprite = chickenSprite;
				GameObject.Find(cardFrame.name+"/Chicken2").GetComponent<SpriteRenderer>().sprite = chickenSprite;
				GameObject.Find(cardFrame.name+"/Chicken3").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			}else if(bossAge>=(maxAge*0.2f)){
				GameObject.Find(cardFrame.name+"/Chicken1").GetComponent<SpriteRenderer>().sprite = chickenSprite;
				GameObject.Find(cardFrame.name+"/Chicken2").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			}else{
				GameObject.Find(cardFrame.name+"/Chicken1").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			}

			// Cards from index displayMaxList on have every child renderer switched off here,
			// until UpdateListItem turns them on during a drag.
			if(i>=displayMaxList){
				foreach(Transform child in cardFrame.transform){
					if(child.renderer.enabled){
						child.renderer.enabled = false;
					}
				}
			}
			if((i%2)==1){
				rowIndex++;
			}
		}
		// The list's upper drag limit is the last card's negated local y, minus the default
		// height, plus 0.5. For 30 cards on an unscaled, unrotated list, the last card sits at
		// local y -1-3.5*14 = -50, giving 50-3.5+0.5 = 47.
		bottomHeight = -1*(GameObject.Find("AlbumItemList/AlbumItem"+(maxLength-1)).transform.localPosition.y)
			-albumItemListDefaultHeight+0.5f;

	}

	/// <summary>
	/// Undoes the input lock and greyed cancel button set by ScaleCardAnimation.
	/// </summary>
	public void FinishPreviewCard(){
		canTouch = true;
		GameObject.Find("AlbumCancel").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
	}

	/// <summary>
	/// Opens a preview of the card at clickIndex: locks input, greys the cancel button and spawns
	/// an AlbumAnimationCard at the tapped card's position and scale, filled from the same boss
	/// XML, age and sprites as the album card.
	/// </summary>
	private void ScaleCardAnimation(){
		canTouch = false;
		GameObject.Find("AlbumCancel").GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,1f);
		LoadXMLData.getInstance().LoadXML("boss","XML/Boss/Boss"+(clickIndex+1)+".xml");
		BossXmlData bossXml = LoadXMLData.getInstance().GetBossXmlData();
		monsterAnimationCard = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/AlbumAnimationCard"));
		monsterAnimationCard.transform.position = GameObject.Find("AlbumItem"+clickIndex).transform.position;
		monsterAnimationCard.transform.localScale = new Vector2(cardScale,cardScale);
		monsterAnimationCard.transform.eulerAngles = new Vector3(monsterAnimationCard.transform.eulerAngles.x,monsterAnimationCard.transform.eulerAngles.y,360);

		int bossAge = GameData.GetInstance().GetBossAge(clickIndex+1);
		GameObject.Find(monsterAnimationCard.name+"/MonsterCard").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/Cards/BossImages/Monster"+(clickIndex+1),typeof(Sprite));
		GameObject.Find(monsterAnimationCard.name+"/MonsterAge").GetComponent<TextMesh>().text = "AGE "+bossAge+"M";
		GameObject.Find(monsterAnimationCard.name+"/MonsterDescription1").GetComponent<TextMesh>().text = ""+bossXml.Data.bossDescription1;
		GameObject.Find(monsterAnimationCard.name+"/MonsterDescription2").GetComponent<TextMesh>().text = ""+bossXml.Data.bossDescription2;
		GameObject.Find(monsterAnimationCard.name+"/CardName").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/Cards/BossImages/MonsterName"+(clickIndex+1),typeof(Sprite));

		var maxAge = GameData.GetInstance().xmlData.Data.maxBossAge;
		Sprite chickenSprite = (Sprite)Resources.Load("Images/Cards/MonsterCard_4",typeof(Sprite));
		// Same five chicken tiers as in Start; there is no locked branch because Update only calls
		// this for ages above zero.
		if(bossAge>=(maxAge*0.8f)){
			GameObject.Find(monsterAnimationCard.name+"/Chicken1").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			GameObject.Find(monsterAnimationCard.name+"/Chicken2").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			GameObject.Find(monsterAnimationCard.name+"/Chicken3").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			GameObject.Find(monsterAnimationCard.name+"/Chicken4").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			GameObject.Find(monsterAnimationCard.name+"/Chicken5").GetComponent<SpriteRenderer>().sprite = chickenSprite;
		}else if(bossAge>=(maxAge*0.6f)){
			GameObject.Find(monsterAnimationCard.name+"/Chicken1").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			GameObject.Find(monsterAnimationCard.name+"/Chicken2").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			GameObject.Find(monsterAnimationCard.name+"/Chicken3").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			GameObject.Find(monsterAnimationCard.name+"/Chicken4").GetComponent<SpriteRenderer>().sprite = chickenSprite;
		}else if(bossAge>=(maxAge*0.4f)){
			GameObject.Find(monsterAnimationCard.name+"/Chicken1").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			GameObject.Find(monsterAnimationCard.name+"/Chicken2").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			GameObject.Find(monsterAnimationCard.name+"/Chicken3").GetComponent<SpriteRenderer>().sprite = chickenSprite;
		}else if(bossAge>=(maxAge*0.2f)){
			GameObject.Find(monsterAnimationCard.name+"/Chicken1").GetComponent<SpriteRenderer>().sprite = chickenSprite;
			GameObject.Find(monsterAnimationCard.name+"/Chicken2").GetComponent<SpriteRenderer>().sprite = chickenSprite;
		}else{
			GameObject.Find(monsterAnimationCard.name+"/Chicken1").GetComponent<SpriteRenderer>().sprite = chickenSprite;
		}

	}

	/// <summary>
	/// Handed to the cancel button's playAnimation in Update; closes the popup through UIHandler,
	/// hides the banner and destroys this object.
	/// </summary>
	void DestroyObject()
	{
		UIHandler.GetInstance().ClosePopup();
		IADBannerHandler.GetInstance().HideBanner();
		Destroy(gameObject);
	}

	/// <summary>
	/// Shows only cards whose world y lies between -7.5 and 3.6. Outside that band it turns off the
	/// card's own renderer and every child's, and inside it turns them back on.
	/// </summary>
	void UpdateListItem(){       
		for(int i=0;i<maxLength;i++){
			GameObject albumItem = GameObject.Find("AlbumItem"+i);
			if(albumItem.transform.position.y>3.6f||albumItem.transform.position.y<-7.5f){
				albumItem.renderer.enabled = false;

				foreach(Transform child in albumItem.transform){
					if(child.renderer.enabled){
						child.renderer.enabled = false;
					}
				}
				continue;
			}
			albumItem.renderer.enabled = true;
			foreach(Transform child in albumItem.transform){
				if(!child.renderer.enabled){
					child.renderer.enabled = true;
				}
			}
		}
	}

	void Update () {
		// Slides the popup up at 30 units per second until y reaches -1.5, clamping the last step,
		// and ignores input until then. For example, at y -2 with deltaTime 0.02 the next y would
		// be -1.4, which is clamped to -1.5.
		if(gameObject.transform.position.y<-1.5f){
			float posY = (gameObject.transform.position.y+Time.deltaTime*30)>-1.5f?-1.5f:(gameObject.transform.position.y+Time.deltaTime*30);
			gameObject.transform.position = new Vector2(gameObject.transform.position.x,posY);
			canScroll = false;
			return;
		}else{
			canScroll = true;
		}
		// No input is handled while the daily login popup is showing or a preview card is open.
		if(GameData.GetInstance().isShowingDailyLoginPopup || canTouch==false){
			return;
		}
		if(Input.GetMouseButtonDown(0)){
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero);
			startPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// The list's position at press time is the base that every held frame offsets by the
			// total drag.
			movePoint = albumItemList.transform.position;
			startScroll = true;
			if(hit.collider!=null){
				if(hit.collider.name.Equals("AlbumCancel")){
					Debug.Log("AlbumCancel==");
					ButtonAnimation buttonAnimation = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>(); 
					// The click sound is played only when getFXSoundStatus returns false and the
					// clip is not already playing.
					buttonAnimation.playAnimation(hit.collider.transform.gameObject,DestroyObject);
					if(GameData.GetInstance().getFXSoundStatus()==false && !hit.collider.transform.gameObject.audio.isPlaying){
						hit.collider.transform.gameObject.audio.Play();
					}
					return;

				}
			}

		}else if(Input.GetMouseButton(0)){
			isScroll = true;
			dragPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if(startScroll){
				// Lists with fewer than minLength cards do not scroll, and this return also skips
				// UpdateListItem.
				if(maxLength<minLength){
					return;
				}
				// The list moves by the total drag since the press, clamped so its y stays between
				// topHeight and bottomHeight. For example, a base of 3.5 and a drag of -3 gives
				// 0.5, which is raised to 1.5.
				float posY = movePoint.y+dragPoint.y-startPoint.y;
				Debug.Log ("listPosY=="+posY);
				if(posY>bottomHeight){
					posY = bottomHeight;
				}else if(posY<topHeight){
					posY = topHeight;
				}


				albumItemList.transform.position = new Vector2(albumItemList.transform.position.x,posY);
			}
			// Runs on every held frame so that cards entering or leaving the visible band are
			// shown or hidden as the list moves.
			UpdateListItem();

		}else if(Input.GetMouseButtonUp(0)){
			// A release more than scrollViewBtnBuffer (0.1) above or below the press point counts
			// as a scroll and ends here, so no card opens after a drag.
			float moveRange = dragPoint.y-startPoint.y;
			if(isScroll &&moveRange>scrollViewBtnBuffer){
				Debug.Log("return==");
				return;
			}else if(isScroll &&moveRange<-scrollViewBtnBuffer){
				Debug.Log("return==");
				return;
			}
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero);
			for(int i=0;i<maxLength;i++){
				if(hit.collider!=null &&hit.collider.name.Equals("AlbumItem"+i)){
					// Cards hidden by UpdateListItem cannot be opened, and locked bosses with age
					// zero or less ignore taps.
					if(!GameObject.Find("AlbumItem"+i).renderer.enabled){
						return;
					}
					int bossAge = GameData.GetInstance().GetBossAge(i+1);
					if(bossAge<=0){
						return;
					}else{
						clickIndex = i;
						ScaleCardAnimation();
					}
					break;
				}
			}
			endPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Clearing these ends the gesture; the next press sets startScroll again, and
			// startScroll gates list movement in the held branch.
			startScroll = false;
			isScroll = false;
		}
	}

}
