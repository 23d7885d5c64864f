/*
 * Runs the egg tab of the upgrade popup: it builds and refreshes one row per stored egg under the
 * egg list, and turns taps on the draw banner and on each row's feed and sell buttons into data
 * changes on PetData and GameData. Rows are named "UpgradeEggItem" plus a zero-based position, and
 * that suffix is parsed back into curEggIndex when a row button is tapped. Confirm dialogs and
 * animations receive callbacks (CancelDialog, DrawEggAnimation, RemoveEggData, UpgradePet) that
 * clear the dialog flag and unlock input. While canTouch is false, Update waits for the shared
 * "UpgradeDim" sprite to fade to zero alpha before unlocking input again.
 */
using System;
using UnityEngine;
using System.Collections;

public class UpgradeEggPopup : MonoBehaviour
{
	/// <summary>
	/// True once the first full list build is done; Update ignores taps until then.
	/// </summary>
	private bool isListBuilt;
	private GameObject upgradeList;
	private GameObject petList;
	private GameObject eggList;
	/// <summary>
	/// Zero-based row position of the last tapped feed or sell button; -1 until a row button has
	/// been tapped.
	/// </summary>
	private int curEggIndex = -1;
	/// <summary>
	/// Blocks a second confirm dialog from opening while one is already open.
	/// </summary>
	private bool shownWarnningDialog;
	private GameObject popup;
	/// <summary>
	/// Gates tap handling in Update; it is also mirrored into the UpgradeArmyPopup component so
	/// both tabs lock together.
	/// </summary>
	private bool canTouch = true;

	void Start ()
	{
		upgradeList = GameObject.Find ("UpgradeItemList");
		petList = GameObject.Find ("PetItemList");
		eggList = GameObject.Find ("EggItemList");
	}

	/// <summary>
	/// Builds the draw banner row once; when an object named "eggGachaItem" already exists the
	/// method returns early, so repeated calls never duplicate it.
	/// </summary>
	public void InitGachaListData ()
	{
		if (GameObject.Find ("eggGachaItem") != null) {
			return;
		}
		
		GameObject upgradeItem = (GameObject)Instantiate (Resources.Load ("Prefab/UIPopup/UpgradePetItem"));
		upgradeItem.name = "eggGachaItem";
		upgradeItem.transform.parent = eggList.transform;
		upgradeItem.transform.position = new Vector3 (eggList.transform.position.x, eggList.transform.position.y - 1, -5);
		
		// Reuses the pet row prefab as a banner by keeping only ItemBG, which is the collider
		// Update checks for, and giving it the banner sprite.
		foreach (Transform child in upgradeItem.transform) {
			if (!child.transform.gameObject.name.Equals ("ItemBG")) {
				Destroy (child.gameObject);
			} else {
				child.GetComponent<SpriteRenderer> ().sprite = (Sprite)Resources.Load ("Images/UI/Upgrade/Egg/Row_EggBanner", typeof(Sprite));
			}
		}
	}

	/// <summary>
	/// Builds every egg row from PetData, including the banner; ShowEggList calls it only once, on
	/// the first visit.
	/// </summary>
	public void InitEggListData ()
	{
		InitGachaListData ();

		PetData.SaveEggData[] egg = PetData.GetInstance ().GetAllEggData ();

		for (int i=0; i<egg.Length; i++) {
			GameObject upgradeEggItem = (GameObject)Instantiate (Resources.Load ("Prefab/UIPopup/UpgradeEggItem"));
			upgradeEggItem.name = "UpgradeEggItem" + i;
			upgradeEggItem.transform.parent = eggList.transform;
			// Rows start 3 units below the list and step down 1.5 units each, so row 2 sits at
			// list y minus 6.
			upgradeEggItem.transform.position = new Vector3 (eggList.transform.position.x, eggList.transform.position.y - 3 - (1.5f * i), 0);

			// Stored grades are shown reversed: grade 1 shows as Lv:3 with Egg_1S, grade 2 stays
			// 2, and grade 3 shows as Lv:1; any other grade keeps its own number and the prefab's
			// image.
			int displayGrade = egg [i].eggGrade;
			if (displayGrade == 1) {
				displayGrade = 3;
				GameObject.Find (upgradeEggItem.name + "/ItemImage").GetComponent<SpriteRenderer> ().sprite = (Sprite)Resources.Load ("Images/UI/Upgrade/FX/Egg_1S", typeof(Sprite));
			} else if (displayGrade == 2) {
				displayGrade = 2;
				GameObject.Find (upgradeEggItem.name + "/ItemImage").GetComponent<SpriteRenderer> ().sprite = (Sprite)Resources.Load ("Images/UI/Upgrade/FX/Egg_2S", typeof(Sprite));
			} else if (displayGrade == 3) {
				displayGrade = 1;
				GameObject.Find (upgradeEggItem.name + "/ItemImage").GetComponent<SpriteRenderer> ().sprite = (Sprite)Resources.Load ("Images/UI/Upgrade/FX/Egg_3S", typeof(Sprite));
			}
			GameObject.Find (upgradeEggItem.name + "/ItemEggLevel").GetComponent<TextMesh> ().text = "Lv:" + displayGrade;
			GameObject.Find (upgradeEggItem.name + "/ItemEggFood").GetComponent<TextMesh> ().text = egg [i].eggFood + " / " + egg [i].eggMaxFood;

			// The float cast avoids integer division; a full bar is 0.5 wide, so 3 of 6 food gives
			// 0.25.
			float barScaleX = (float)egg [i].eggFood / egg [i].eggMaxFood * 0.5f;
			GameObject.Find (upgradeEggItem.name + "/ItemBar").transform.localScale = new Vector3 (barScaleX, 2, 2);
		}
	}

	/// <summary>
	/// Brings the rows in line with the current egg data, reusing a row when one with that name
	/// exists and otherwise creating it.
	/// </summary>
	public IEnumerator UpdateEggListData ()
	{
		// Destroy only takes effect at the end of the frame, so without this wait Find could still
		// return rows that RemoveAllEggList has just queued for removal.
		yield return new WaitForSeconds (0.1f);

		PetData.SaveEggData[] egg = PetData.GetInstance ().GetAllEggData ();

		for (int i=0; i<egg.Length; i++) {
			GameObject upgradeEggItem;
			if (GameObject.Find ("UpgradeEggItem" + i) == null) {
				upgradeEggItem = (GameObject)Instantiate (Resources.Load ("Prefab/UIPopup/UpgradeEggItem"));
			} else {
				upgradeEggItem = GameObject.Find ("UpgradeEggItem" + i);
			}
			upgradeEggItem.name = "UpgradeEggItem" + i;
			upgradeEggItem.transform.parent = eggList.transform;
			upgradeEggItem.transform.position = new Vector3 (eggList.transform.position.x, eggList.transform.position.y - 3 - (1.5f * i), 0);

			int displayGrade = egg [i].eggGrade;
			if (displayGrade == 1) {
				displayGrade = 3;
				GameObject.Find (upgradeEggItem.name + "/ItemImage").GetComponent<SpriteRenderer> ().sprite = (Sprite)Resources.Load ("Images/UI/Upgrade/FX/Egg_1S", typeof(Sprite));
			} else if (displayGrade == 2) {
				displayGrade = 2;
				GameObject.Find (upgradeEggItem.name + "/ItemImage").GetComponent<SpriteRenderer> ().sprite = (Sprite)Resources.Load ("Images/UI/Upgrade/FX/Egg_2S", typeof(Sprite));
			} else if (displayGrade == 3) {
				displayGrade = 1;
				GameObject.Find (upgradeEggItem.name + "/ItemImage").GetComponent<SpriteRenderer> ().sprite = (Sprite)Resources.Load ("Images/UI/Upgrade/FX/Egg_3S", typeof(Sprite));
			}
			GameObject.Find (upgradeEggItem.name + "/ItemEggLevel").GetComponent<TextMesh> ().text = "Lv:" + displayGrade;
			GameObject.Find (upgradeEggItem.name + "/ItemEggFood").GetComponent<TextMesh> ().text = egg [i].eggFood + " / " + egg [i].eggMaxFood;

			float barScaleX = (float)egg [i].eggFood / egg [i].eggMaxFood * 0.5f;
			GameObject.Find (upgradeEggItem.name + "/ItemBar").transform.localScale = new Vector3 (barScaleX, 2, 2);

			Debug.Log ("egg.Length=displayGrade==" + displayGrade);
		}
	}

	/// <summary>
	/// Slides the egg list into view and moves the other two lists aside to x 10; the first visit
	/// builds the rows and later visits refresh them.
	/// </summary>
	public void ShowEggList ()
	{
		eggList.transform.position = new Vector3 (0, 1.5f, 0);
		upgradeList.transform.position = new Vector3 (10, 1.5f, 0);
		petList.transform.position = new Vector3 (10, 1.5f, 0);
		if (isListBuilt == false) {
			InitEggListData ();
			isListBuilt = true;
		} else {
			StartCoroutine (UpdateEggListData ());
		}
	}

	/// <summary>
	/// Used both as the dialog's cancel callback and as the draw animation's finish callback; at
	/// tutorial step 103 it advances the tutorial to 104 before closing.
	/// </summary>
	public void CancelDialog ()
	{
		if (TutorialHandler.GetInstance ().isTutorial && GameData.GetInstance ().GetTutorialStatus () == 103) {
			TutorialHandler.GetInstance ().TutorialNextStep (104);
		}
		if (popup != null) {
			Destroy (popup);
		}
		shownWarnningDialog = false;
		canTouch = true;
		gameObject.GetComponent<UpgradeArmyPopup> ().canTouch = true;
		gameObject.GetComponent<UpgradeArmyPopup> ().SetUpgradeDialogBGPopup (false, 0);
		Debug.Log ("CancelDialog===");
	}

	/// <summary>
	/// Callback for the hatch animation; it unlocks input and hides the dim overlay, like
	/// CancelDialog but without the tutorial step or any popup to destroy.
	/// </summary>
	public void UpgradePet ()
	{
		shownWarnningDialog = false;
		canTouch = true;
		gameObject.GetComponent<UpgradeArmyPopup> ().canTouch = true;
		gameObject.GetComponent<UpgradeArmyPopup> ().SetUpgradeDialogBGPopup (false, 0);
	}

	public void ShowDrawEggDialog ()
	{
		if (shownWarnningDialog == true) {
			return;
		}
		// With 50 or more money the confirm button draws an egg; otherwise it sends the player to
		// the shop page in UpgradeArmyPopup.
		if (GameData.GetInstance ().GetMoney () >= 50) {
			popup = (GameObject)Instantiate (Resources.Load ("Prefab/UIPopup/WarnningDialog"));
			popup.GetComponent<WarnningDialog> ().SetDialogData ("Draw a new Egg \n Elixir x50", CancelDialog, DrawEggAnimation);
		} else {
			popup = (GameObject)Instantiate (Resources.Load ("Prefab/UIPopup/WarnningDialog"));
			popup.GetComponent<WarnningDialog> ().SetDialogData ("You Need more Elixir.", CancelDialog, gameObject.GetComponent<UpgradeArmyPopup> ().WarnningDialogGoToShopPage);
		}
		canTouch = false;
		gameObject.GetComponent<UpgradeArmyPopup> ().canTouch = false;
		shownWarnningDialog = true;
	}

	/// <summary>
	/// Charges 50 money unless the tutorial is running and GetTutorialDrawFirstPetStatus returns
	/// true, then adds the egg and plays the draw animation.
	/// </summary>
	public void DrawEggAnimation ()
	{
		if (TutorialHandler.GetInstance ().isTutorial && GameData.GetInstance ().GetTutorialDrawFirstPetStatus () == true) {
		} else {
			GameData.GetInstance ().SpendMoney (50);
		}
		AddNewEgg ();

		gameObject.GetComponent<UpgradeArmyPopup> ().SetUpgradeDialogBGPopup (true, 0.9f);

		GameObject drawAnimation = (GameObject)Instantiate (Resources.Load ("Prefab/UIAnimation/DrawNewEggAnimation"));
		drawAnimation.name = "DrawNewEggAnimation";
		// The animation receives the grade fetched at the current egg count, following the
		// count-based index that AddNewEgg also uses for the newest egg.
		drawAnimation.GetComponent<DrawNewEggAnimation> ().PlayAnimation (CancelDialog, PetData.GetInstance ().GetEggDataWithIndex (
			PetData.GetInstance ().GetPlayerEggDataLength ()).eggGrade);
	}

	public void RemoveEggDialog ()
	{
		if (shownWarnningDialog == true) {
			return;
		}
		popup = (GameObject)Instantiate (Resources.Load ("Prefab/UIPopup/WarnningDialog"));
		popup.GetComponent<WarnningDialog> ().SetDialogData ("Do you want to Sell \n This Egg?\n(Elixir + 1)", 
		                                                     CancelDialog, RemoveEggData);
		canTouch = false;
		gameObject.GetComponent<UpgradeArmyPopup> ().canTouch = false;
		shownWarnningDialog = true;
	}

	/// <summary>
	/// Confirm callback of the sell dialog: removes the egg at curEggIndex, rebuilds every row,
	/// closes the dialog and pays 1 money.
	/// </summary>
	public void RemoveEggData ()
	{
		PetData.GetInstance ().RemoveEggDataWithIndex (curEggIndex);

		RemoveAllEggList ();
		StartCoroutine (UpdateEggListData ());
		CancelDialog ();
		GameData.GetInstance ().AddMoney (1);
	}

	/// <summary>
	/// Called from Update once the dim has faded out, and it restores touch on whichever tab is
	/// active, egg or pet.
	/// </summary>
	public void DrawEggTouchEnable ()
	{
		if (gameObject.GetComponent<UpgradeArmyPopup> ().upgradeTab.Equals ("eggTab")) {
			canTouch = true;
		} else if (gameObject.GetComponent<UpgradeArmyPopup> ().upgradeTab.Equals ("petTab")) {
			gameObject.GetComponent<UpgradePetPopup> ().canTouch = true;
		}

		shownWarnningDialog = false;
		gameObject.GetComponent<UpgradeArmyPopup> ().canTouch = true;
	}

	/// <summary>
	/// Adds an egg to PetData and, once the list exists, appends a single row for it instead of
	/// rebuilding the whole list.
	/// </summary>
	public void AddNewEgg ()
	{
		Debug.Log ("AddNewEgg==");
		PetData.GetInstance ().AddNewEggData ();
		// InitEggListData builds every row, this one too, when the egg tab first opens.
		if (isListBuilt == false) {
			return;
		}

		// After the add, count minus one is the new egg's zero-based row position; with two eggs
		// already stored, the count becomes 3, the row is named UpgradeEggItem2, and its data is
		// read with index 3.
		int index = PetData.GetInstance ().GetPlayerEggDataLength () - 1;
		PetData.SaveEggData eggData = PetData.GetInstance ().GetEggDataWithIndex (index + 1);
		Debug.Log ("add==" + (index + 1));
		GameObject upgradeEggItem = (GameObject)Instantiate (Resources.Load ("Prefab/UIPopup/UpgradeEggItem"));
		upgradeEggItem.name = "UpgradeEggItem" + index;
		upgradeEggItem.transform.parent = eggList.transform;
		upgradeEggItem.transform.position = new Vector3 (eggList.transform.position.x, eggList.transform.position.y - 3 - (1.5f * index), 0);

		int displayGrade = eggData.eggGrade;
		if (displayGrade == 1) {
			displayGrade = 3;
			GameObject.Find (upgradeEggItem.name + "/ItemImage").GetComponent<SpriteRenderer> ().sprite = (Sprite)Resources.Load ("Images/UI/Upgrade/FX/Egg_1S", typeof(Sprite));
		} else if (displayGrade == 2) {
			displayGrade = 2;
			GameObject.Find (upgradeEggItem.name + "/ItemImage").GetComponent<SpriteRenderer> ().sprite = (Sprite)Resources.Load ("Images/UI/Upgrade/FX/Egg_2S", typeof(Sprite));
		} else if (displayGrade == 3) {
			displayGrade = 1;
			GameObject.Find (upgradeEggItem.name + "/ItemImage").GetComponent<SpriteRenderer> ().sprite = (Sprite)Resources.Load ("Images/UI/Upgrade/FX/Egg_3S", typeof(Sprite));
		}
		GameObject.Find (upgradeEggItem.name + "/ItemEggLevel").GetComponent<TextMesh> ().text = "Lv:" + displayGrade;
		GameObject.Find (upgradeEggItem.name + "/ItemEggFood").GetComponent<TextMesh> ().text = eggData.eggFood + " / " + eggData.eggMaxFood;

		float barScaleX = (float)eggData.eggFood / eggData.eggMaxFood * 0.5f;
		GameObject.Find (upgradeEggItem.name + "/ItemBar").transform.localScale = new Vector3 (barScaleX, 2, 2);

		// The scroll height is only recomputed while the egg tab is the one showing.
		if (gameObject.GetComponent<UpgradeArmyPopup> ().upgradeTab.Equals ("eggTab")) {
			gameObject.GetComponent<UpgradeArmyPopup> ().UpdateScrollViewHeight ("eggTab");
		}
	}

	/// <summary>
	/// Loops to one past the egg count so that, after one egg is removed from the data, the old
	/// last row is still destroyed; with 4 rows and 3 eggs left it checks rows 0 to 3.
	/// </summary>
	public void RemoveAllEggList ()
	{
		for (int i = 0; i < PetData.GetInstance ().GetPlayerEggDataLength () + 1; i++) {
			if (GameObject.Find ("UpgradeEggItem" + i) != null) {
				Destroy (GameObject.Find ("UpgradeEggItem" + i));
			}
		}
	}

	/// <summary>
	/// Used after a hatch: it clears the rows, removes the egg from the data, then refreshes the
	/// list through the delayed coroutine.
	/// </summary>
	public void UpgradeEggWithIndex (int index)
	{
		for (int i = 0; i < PetData.GetInstance ().GetPlayerEggDataLength () + 1; i++) {
			if (GameObject.Find ("UpgradeEggItem" + i) != null) {
				Destroy (GameObject.Find ("UpgradeEggItem" + i));
			}
		}
		PetData.GetInstance ().RemoveEggDataWithIndex (index);
		RemoveAllEggList ();
		StartCoroutine (UpdateEggListData ());
	}

	/// <summary>
	/// Feeds the egg at curEggIndex; PetData answers "full" when the egg hatches or "feed" for a
	/// normal feed, and any other answer changes nothing here.
	/// </summary>
	public void FeedEgg ()
	{
		string feedResult = PetData.GetInstance ().FeedEggDataAmount (curEggIndex);
		// Read after feeding, so the label and bar show the new food amount.
		PetData.SaveEggData eggData = PetData.GetInstance ().GetEggDataWithIndex (curEggIndex + 1);
		if (feedResult.Equals ("full")) {
			GameObject.Find ("UpgradeEggItem" + curEggIndex + "/ItemEggFood").GetComponent<TextMesh> ().text = eggData.eggFood + " / " + eggData.eggMaxFood;

			// Shows a full bar before the hatch sequence replaces the row.
			GameObject.Find ("UpgradeEggItem" + curEggIndex + "/ItemBar").transform.localScale = new Vector3 (0.5f, 2, 2);

			// Creates a pet of the egg's grade, then removes the egg and adds the pet's row on the
			// pet tab.
			PetData.GetInstance ().AddPetDataWithIndex (eggData.eggGrade);
			UpgradeEggWithIndex (curEggIndex);

			gameObject.GetComponent<UpgradePetPopup> ().AddNewPet ();
			// Input stays locked until the dim fades out, and UpgradePet also unlocks it when the
			// hatch animation finishes.
			canTouch = false;
			gameObject.GetComponent<UpgradeArmyPopup> ().canTouch = false;
			gameObject.GetComponent<UpgradeArmyPopup> ().SetUpgradeDialogBGPopup (true, 0.5f);

			GameObject hatchAnimation = (GameObject)Instantiate (Resources.Load ("Prefab/UIAnimation/UpgradeToPetAnimation"));
			hatchAnimation.name = "UpgradeToPetAnimation";
			hatchAnimation.GetComponent<UpgradeToPetAnimation> ().PlayAnimation (UpgradePet, PetData.GetInstance ().GetPetDataWithIndex (
				PetData.GetInstance ().GetPlayerPetDataLength ()).petGrade);
		} else if (feedResult.Equals ("feed")) {
			GameObject.Find ("UpgradeEggItem" + curEggIndex + "/ItemEggFood").GetComponent<TextMesh> ().text = eggData.eggFood + " / " + eggData.eggMaxFood;

			float barScaleX = (float)eggData.eggFood / eggData.eggMaxFood * 0.5f;
			GameObject.Find ("UpgradeEggItem" + curEggIndex + "/ItemBar").transform.localScale = new Vector3 (barScaleX, 2, 2);
		}
	}

	void Update ()
	{
		// Unlocking is driven by the dim overlay's alpha reaching zero, not by a timer.
		if (!canTouch) {
			if (GameObject.Find ("UpgradeDim").GetComponent<SpriteRenderer> ().color.a <= 0) {
				DrawEggTouchEnable ();
			}
		}
		if (isListBuilt == false || canTouch == false) {
			return;
		}

		if (Input.GetMouseButtonUp (0)) {
			// A zero direction makes this a point test that finds the collider under the release
			// position.
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
			if (hit.collider != null && hit.collider.name.Equals ("ItemBG")) {
				if (hit.collider.transform.parent.gameObject.name.Equals ("eggGachaItem")) {
					// A hidden banner background counts as disabled, so taps on it are ignored.
					if (GameObject.Find ("eggGachaItem/ItemBG").renderer.enabled == false) {
						return;
					}

					// A draw animation waiting for a tap is removed before a new draw starts.
					if (GameObject.Find ("DrawNewEggAnimation") != null) {
						if (GameObject.Find ("DrawNewEggAnimation").GetComponent<DrawNewEggAnimation> ().touchToContinue) {
							Destroy (GameObject.Find ("DrawNewEggAnimation"));
						}
					}

					// Outside the tutorial the banner opens the cost dialog; in the tutorial,
					// before the first pet is drawn, it draws directly at no cost and advances the
					// tutorial to step 103.
					if (TutorialHandler.GetInstance ().isTutorial == false) {
						ButtonAnimation buttonAnim = hit.collider.transform.gameObject.GetComponent<ButtonAnimation> ();
						buttonAnim.playAnimation (hit.collider.transform.gameObject, ShowDrawEggDialog);
					} else if (TutorialHandler.GetInstance ().isTutorial == true && GameData.GetInstance ().GetTutorialDrawFirstPetStatus () == false) {
						ButtonAnimation buttonAnim = hit.collider.transform.gameObject.GetComponent<ButtonAnimation> ();
						buttonAnim.playAnimation (hit.collider.transform.gameObject, DrawEggAnimation);


						TutorialHandler.GetInstance ().TutorialNextStep (103);
					}
					Debug.Log ("isTutorial===" + TutorialHandler.GetInstance ().isTutorial);
					Debug.Log ("GetTutorialDrawFirstPetStatus===" + GameData.GetInstance ().GetTutorialDrawFirstPetStatus ());
					// Same condition as the two branches above, so the lock and dim apply only
					// when a draw or dialog was actually started.
					if (TutorialHandler.GetInstance ().isTutorial == false || (TutorialHandler.GetInstance ().isTutorial == true && GameData.GetInstance ().GetTutorialDrawFirstPetStatus () == false)) {
						Debug.Log ("run===");
						// Sound plays only when getFXSoundStatus returns false.
						if (GameData.GetInstance ().getFXSoundStatus () == false) {
							hit.collider.transform.gameObject.audio.Play ();
						}
						canTouch = false;
						gameObject.GetComponent<UpgradeArmyPopup> ().canTouch = false;
						gameObject.GetComponent<UpgradeArmyPopup> ().SetUpgradeDialogBGPopup (true, 0.5f);
					}

				}
			} else if (hit.collider != null && hit.collider.name.Equals ("FeedBtn")) {
				// Feeding and selling are disabled for the whole tutorial.
				if (TutorialHandler.GetInstance ().isTutorial) {
					return;
				}
				if (GameObject.Find (hit.collider.transform.parent.gameObject.name + "/FeedBtn").renderer.enabled == false) {
					return;
				}
				// The row position comes from the parent row's name, so "UpgradeEggItem3" gives 3;
				// this relies on rows being named by their position.
				curEggIndex = int.Parse (hit.collider.transform.parent.gameObject.name.Replace ("UpgradeEggItem", string.Empty));
				// Clears any hatch animation still on screen before the next feed.
				if (GameObject.Find ("UpgradeToPetAnimation") != null) {
					Destroy (GameObject.Find ("UpgradeToPetAnimation"));
				}
				ButtonAnimation buttonAnim = hit.collider.transform.gameObject.GetComponent<ButtonAnimation> ();
				buttonAnim.playAnimation (hit.collider.transform.gameObject, FeedEgg);
				if (GameData.GetInstance ().getFXSoundStatus () == false) {
					hit.collider.transform.gameObject.audio.Play ();
				}
			} else if (hit.collider != null && hit.collider.name.Equals ("SellBtn")) {
				if (TutorialHandler.GetInstance ().isTutorial) {
					return;
				}
				if (GameObject.Find (hit.collider.transform.parent.gameObject.name + "/SellBtn").renderer.enabled == false) {
					return;
				}
				ButtonAnimation buttonAnim = hit.collider.transform.gameObject.GetComponent<ButtonAnimation> ();
				buttonAnim.playAnimation (hit.collider.transform.gameObject, RemoveEggDialog);
				if (GameData.GetInstance ().getFXSoundStatus () == false) {
					BGMusic.getInstance ().PlaySingleSoundFX (hit.collider.transform.gameObject.audio.clip);
				}

				// Stored here and read by RemoveEggData once the sale is confirmed.
				curEggIndex = int.Parse (hit.collider.transform.parent.gameObject.name.Replace ("UpgradeEggItem", string.Empty));

				// Input stays locked while the sell dialog is open; CancelDialog unlocks it.
				canTouch = false;
				gameObject.GetComponent<UpgradeArmyPopup> ().canTouch = false;
				gameObject.GetComponent<UpgradeArmyPopup> ().SetUpgradeDialogBGPopup (true, 0.5f);
			}
		}
	}
}
