/*
 * Builds and maintains the owned-pet rows of an upgrade popup and handles taps on them. Each row
 * is a prefab instance named "UpgradePetItem" plus its 0-based index, and every later lookup finds
 * its children by path under that name; PetData slots are 1-based, so row i maps to slot i+1.
 * ShowPetList builds the list once through InitPetListData and afterwards refreshes it through the
 * UpdatePetListData coroutine, while AddNewPet appends a single row. Update raycasts taps on row
 * buttons and plays a button animation whose callback runs UpgradePet, SelectPet, RemovePetDialog
 * or the egg-draw dialog on UpgradeEggPopup. The canTouch flags here and on the sibling
 * UpgradeArmyPopup are cleared while a dialog is up, and are restored by CancelDialog or once the
 * UpgradeDim sprite's alpha reaches zero.
 */
using UnityEngine;
using System.Collections;

public class UpgradePetPopup : MonoBehaviour {
	
	/// <summary>
	/// Set true after the first InitPetListData in ShowPetList; until then AddNewPet does nothing
	/// and Update ignores taps.
	/// </summary>
	bool								isListBuilt				= false;
	
	GameObject							upgradeList;
	GameObject							petList;
	GameObject							eggList;
	
	/// <summary>
	/// 0-based row index parsed from the tapped row's name in Update; UpgradePet, SelectPet and
	/// RemovePetData act on it, adding 1 where PetData takes a 1-based slot. Holds -1 until a row
	/// button is tapped.
	/// </summary>
	int									curPetIndex				= -1;
	
	/// <summary>
	/// True while a warning dialog opened here is showing; RemovePetDialog returns early when it is
	/// set, so a second sell dialog is not stacked. CancelDialog clears it.
	/// </summary>
	bool								shownWarnningDialog		= false;
	/// <summary>
	/// The open dialog instance, destroyed by CancelDialog.
	/// </summary>
	GameObject							popup;
	
	public bool							canTouch				= true;
	
	/// <summary>
	/// Caches the three list roots by scene name; the row builders parent and position rows
	/// relative to petList.
	/// </summary>
	void Start(){
		
		upgradeList					= GameObject.Find("UpgradeItemList");
		petList						= GameObject.Find("PetItemList");
		eggList						= GameObject.Find("EggItemList");	
	}
	
	/// <summary>
	/// Adds one banner row named "petGachaItem" one unit below the pet list root, and returns early
	/// if it already exists so repeated calls never duplicate it. Update treats a tap on its ItemBG
	/// as the egg-draw button.
	/// </summary>
	public void InitGachaListData(){
		
		if(GameObject.Find("petGachaItem") != null){
			return;
		}
		
		GameObject upgradePetItem = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/UpgradePetItem"));
		upgradePetItem.name			= "petGachaItem";
		upgradePetItem.transform.parent	= GameObject.Find("PetItemList").transform;
		upgradePetItem.transform.position = new Vector3(GameObject.Find("PetItemList").transform.position.x, GameObject.Find("PetItemList").transform.position.y - 1 , -5);
		
		// Every child except ItemBG is removed, and ItemBG gets the egg banner sprite. Destroy is
		// deferred to the end of the frame, so removing children while iterating the transform
		// does not disturb the loop.
		foreach(Transform childTransform in upgradePetItem.transform){
			if(!childTransform.gameObject.name.Equals("ItemBG")){	
				Destroy(childTransform.gameObject);
			}else{
				childTransform.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Egg/Row_EggBanner", typeof(Sprite));
			}
		}
	}
	
	/// <summary>
	/// Builds one row per entry of GetAllPetData, after making sure the banner exists. For each pet
	/// it reads its XML and skill data, instantiates the row prefab and fills its sprites and
	/// texts.
	/// </summary>
	public void InitPetListData(){
		
		InitGachaListData();
		PetData.SavePetData[] pet = PetData.GetInstance().GetAllPetData();
		Debug.Log ("pet.Length==="+pet.Length);
		
		for(int i = 0 ; i < pet.Length ; i++){
			// The XML path comes from the pet ID, e.g. petID 4 loads "XML/Pet/Pet4.xml";
			// GetPetXmlData is read right after for this pet.
			LoadXMLData.getInstance().LoadXML("pet", "XML/Pet/Pet"+pet[i].petID+".xml");
			PetXmlData data = LoadXMLData.getInstance().GetPetXmlData();
			
			// PetData slots are 1-based, so row i reads slot i+1.
			PetData.SavePetData playerPetData = PetData.GetInstance().GetPetDataWithIndex(i+1);
			SkillXmlData skillData = PetSkillData.GetInstance().GetPetSkillData(playerPetData.petSkillID);
			
			GameObject upgradePetItem = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/UpgradePetItem"));
			upgradePetItem.name			= "UpgradePetItem"+i;
			upgradePetItem.transform.parent	= petList.transform;
			// Rows stack downward 2.5 units apart starting 3.5 below the list root: row 0 at
			// y-3.5, row 2 at y-8.5, below the banner at y-1.
			upgradePetItem.transform.position = new Vector3(petList.transform.position.x, petList.transform.position.y - 3.5f - 2.5f * i, 0);
			
			GameObject.Find(upgradePetItem.name+"/ItemImage").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/PetIcon/Pet"+data.Data.petImageID, typeof(Sprite));
			
			// Grade picks the star sprites: grade 1 keeps the prefab's stars, grade 2 whitens
			// PetStar1, grade 3 whitens PetStar1 and PetStar2, and any other grade changes none.
			// displayGrade holds the reversed value (1→3, 2→2, 3→1).
			int displayGrade = pet[i].petGrade;
			
			if(displayGrade == 1){
				displayGrade = 3;
			}else if(displayGrade == 2){
				displayGrade = 2;
				GameObject.Find(upgradePetItem.name+"/PetStar1").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_starwhite", typeof(Sprite));
			}else if(displayGrade == 3){
				displayGrade = 1;
				GameObject.Find(upgradePetItem.name+"/PetStar1").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_starwhite", typeof(Sprite));
				GameObject.Find(upgradePetItem.name+"/PetStar2").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_starwhite", typeof(Sprite));
			}
			
			GameObject.Find(upgradePetItem.name+"/ItemName").GetComponent<TextMesh>().text = data.Data.petName;
			GameObject.Find(upgradePetItem.name+"/ItemLevelText").GetComponent<TextMesh>().text = "Lv."+PetData.GetInstance().GetPetDataLevel((i+1));
			// Damage comes from GetPetDataPower with the slot's current level and the pet ID; the
			// next line shows the same with level+1.
			GameObject.Find(upgradePetItem.name+"/ItemPowerText").GetComponent<TextMesh>().text = "Dmg:"+PetData.GetInstance().GetPetDataPower(PetData.GetInstance().GetPetDataLevel((i+1)), pet[i].petID);
			
			// The damage one level up.
			int nextPower = PetData.GetInstance().GetPetDataPower(PetData.GetInstance().GetPetDataLevel((i+1))+1, pet[i].petID);
			GameObject.Find(upgradePetItem.name+"/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "Dmg:"+nextPower;
			
			GameObject.Find(upgradePetItem.name+"/ItemSpeedText").GetComponent<TextMesh>().text = "Speed:"+PetData.GetInstance().GetPetDataAttackSpeed(pet[i].petID)+"/s";
			// The fixed "x10" label matches the 10 money UpgradePet spends.
			GameObject.Find(upgradePetItem.name+"/ItemPrice").GetComponent<TextMesh>().text = "x10";
			
			GameObject.Find(upgradePetItem.name+"/ItemSkillText").GetComponent<TextMesh>().text = "Passive Skill:";
			GameObject.Find(upgradePetItem.name+"/ItemSkillDescriptionText").GetComponent<TextMesh>().text = skillData.Data.skillDescrption;			
           
			// GetCurrentPetData is 1-based, so subtracting 1 gives the row index to compare; a
			// result of 0 gives -1, which matches no row.
			int curSelectedPet = PetData.GetInstance().GetCurrentPetData() - 1;
			
			if(curSelectedPet == i){
				GameObject.Find(("UpgradePetItem"+i)+"/ItemSelectText").GetComponent<TextMesh>().text = "Selected";
				GameObject.Find(("UpgradePetItem"+i)+"/SelectBtn").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_button_select", typeof(Sprite));
			}else{
				GameObject.Find(("UpgradePetItem"+i)+"/ItemSelectText").GetComponent<TextMesh>().text = "Unselect";
				GameObject.Find(("UpgradePetItem"+i)+"/SelectBtn").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_button_unselect", typeof(Sprite));
			}
		}
		
	}
	
	/// <summary>
	/// Moves the pet list to (0, 1.5) and shifts the upgrade and egg lists to x 10. The first call
	/// builds the rows; later calls refresh them through the coroutine.
	/// </summary>
	public void ShowPetList(){
		petList.transform.position	= new Vector3(0.0f , 1.5f, 0);
		upgradeList.transform.position = new Vector3(10 , 1.5f, 0);
		eggList.transform.position = new Vector3(10 , 1.5f, 0);
		
		if(!isListBuilt){
			InitPetListData();
			isListBuilt = true;
		}else{
			StartCoroutine(UpdatePetListData());
		}
	}
	
	/// <summary>
	/// Appends a row for the last pet in PetData. It returns early before the list is built,
	/// because the first ShowPetList builds from all pet data anyway. With N pets it reads slot N
	/// and names and places the row as index N-1, matching InitPetListData: for N = 3 it creates
	/// "UpgradePetItem2" at y-8.5.
	/// </summary>
	public void AddNewPet(){
		
		if(!isListBuilt){
			return;
		}
		
		PetData.SavePetData data = PetData.GetInstance().GetPetDataWithIndex(PetData.GetInstance().GetPlayerPetDataLength());
		
		LoadXMLData.getInstance().LoadXML("pet", "XML/Pet/Pet"+data.petID+".xml");
		PetXmlData petData = LoadXMLData.getInstance().GetPetXmlData();
		SkillXmlData skillData = PetSkillData.GetInstance().GetPetSkillData(data.petSkillID);
		
		Debug.Log("length=="+PetData.GetInstance().GetPlayerPetDataLength());
		Debug.Log ("petGrade=="+data.petGrade);
		
		GameObject upgradePetItem = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/UpgradePetItem"));
		upgradePetItem.name			= "UpgradePetItem"+(PetData.GetInstance().GetPlayerPetDataLength()-1);
		upgradePetItem.transform.parent	= petList.transform;
		upgradePetItem.transform.position = new Vector3(petList.transform.position.x, petList.transform.position.y - 3.5f - 2.5f * (PetData.GetInstance().GetPlayerPetDataLength() - 1), 0);
		
		GameObject.Find(upgradePetItem.name+"/ItemImage").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/PetIcon/Pet"+petData.Data.petImageID, typeof(Sprite));
		
		int displayGrade = data.petGrade;
			
		if(displayGrade == 1){
			displayGrade = 3;
		}else if(displayGrade == 2){
			displayGrade = 2;
			GameObject.Find(upgradePetItem.name+"/PetStar1").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_starwhite", typeof(Sprite));
		}else if(displayGrade == 3){
			displayGrade = 1;
			GameObject.Find(upgradePetItem.name+"/PetStar1").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_starwhite", typeof(Sprite));
			GameObject.Find(upgradePetItem.name+"/PetStar2").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_starwhite", typeof(Sprite));
		}
		
		Debug.Log ("displayGrade=="+displayGrade);
		
		GameObject.Find(upgradePetItem.name+"/ItemName").GetComponent<TextMesh>().text = petData.Data.petName;
		GameObject.Find(upgradePetItem.name+"/ItemLevelText").GetComponent<TextMesh>().text = "Lv."+PetData.GetInstance().GetPetDataLevel((PetData.GetInstance().GetPlayerPetDataLength()));
		// Damage here uses the saved petLevel of the new entry directly rather than
		// GetPetDataLevel.
		GameObject.Find(upgradePetItem.name+"/ItemPowerText").GetComponent<TextMesh>().text = "Dmg:"+PetData.GetInstance().GetPetDataPower(data.petLevel, data.petID);
		
		int nextPower = PetData.GetInstance().GetPetDataPower(data.petLevel+1, data.petID);
		GameObject.Find(upgradePetItem.name+"/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "Dmg:"+nextPower;
		
		GameObject.Find(upgradePetItem.name+"/ItemSpeedText").GetComponent<TextMesh>().text = "Speed:"+PetData.GetInstance().GetPetDataAttackSpeed(data.petID)+"/s";
		GameObject.Find(upgradePetItem.name+"/ItemPrice").GetComponent<TextMesh>().text = "x10";
		
		GameObject.Find(upgradePetItem.name+"/ItemSkillText").GetComponent<TextMesh>().text = "Passive Skill:";
		GameObject.Find(upgradePetItem.name+"/ItemSkillDescriptionText").GetComponent<TextMesh>().text = skillData.Data.skillDescrption;
		
		// The new row's button gets the unselect sprite; its ItemSelectText keeps whatever the
		// prefab has.
		GameObject.Find(upgradePetItem.name+"/SelectBtn").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_button_unselect", typeof(Sprite));
		
		// The sibling UpgradeArmyPopup resizes the pet tab's scroll area to fit the added row.
		gameObject.GetComponent<UpgradeArmyPopup>().UpdateScrollViewHeight("petTab");
	}
	
	/// <summary>
	/// Destroys rows by name for indexes 0 through N inclusive, with N the current pet count. The
	/// extra index covers the old last row after a removal has already shrunk the count: with 4
	/// rows and one pet removed, N is 3 and rows 0 to 3 are all destroyed.
	/// </summary>
	public void RemoveAllPetList(){
		
		for(int i = 0 ; i < PetData.GetInstance().GetPlayerPetDataLength()+1; i ++){
			if(GameObject.Find("UpgradePetItem"+i) != null){
				Destroy(GameObject.Find("UpgradePetItem"+i));
			}
		}
	}
	
	/// <summary>
	/// Refreshes every row in place: for each pet it reuses the row named "UpgradePetItem"+i or
	/// instantiates one, then renames, reparents, repositions and refills all of its fields.
	/// Because rows are keyed by index, pets after a removed one move up one row.
	/// </summary>
	public IEnumerator UpdatePetListData(){
		
		// Destroy is deferred to the end of the frame, so waiting lets rows destroyed by
		// RemoveAllPetList disappear before Find looks them up, and fresh rows are created in
		// their place.
		yield return new WaitForSeconds(0.1f);	
		PetData.SavePetData[] pet = PetData.GetInstance().GetAllPetData();
		Debug.Log ("UpdatePetListData.Length==="+pet.Length);
		
		for(int i = 0 ; i < pet.Length ; i++){
			
			GameObject upgradePetItem = null;
			
			LoadXMLData.getInstance().LoadXML("pet", "XML/Pet/Pet"+pet[i].petID+".xml");
			PetXmlData data = LoadXMLData.getInstance().GetPetXmlData();
			
			SkillXmlData skillData = PetSkillData.GetInstance().GetPetSkillData(pet[i].petSkillID);
			
			// A missing row (e.g. after RemoveAllPetList) is instantiated; an existing one is
			// reused.
			if(GameObject.Find("UpgradePetItem"+i) == null){
				upgradePetItem = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/UpgradePetItem"));
			}else{
				upgradePetItem = GameObject.Find("UpgradePetItem"+i);
			}
			
			// The name is set before any child lookup, because the lookups below find children by
			// this path.
			upgradePetItem.name			= "UpgradePetItem"+i;
			upgradePetItem.transform.parent	= petList.transform;
			upgradePetItem.transform.position = new Vector3(petList.transform.position.x, petList.transform.position.y - 3.5f - 2.5f * i, 0);
			
			GameObject.Find(upgradePetItem.name+"/ItemImage").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/PetIcon/Pet"+data.Data.petImageID, typeof(Sprite));
			
			int displayGrade = pet[i].petGrade;
			
			if(displayGrade == 1){
				displayGrade = 3;
			}else if(displayGrade == 2){
				displayGrade = 2;
				GameObject.Find(upgradePetItem.name+"/PetStar1").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_starwhite", typeof(Sprite));
			}else if(displayGrade == 3){
				displayGrade = 1;
				GameObject.Find(upgradePetItem.name+"/PetStar1").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_starwhite", typeof(Sprite));
				GameObject.Find(upgradePetItem.name+"/PetStar2").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_starwhite", typeof(Sprite));
			}
			
			GameObject.Find(upgradePetItem.name+"/ItemName").GetComponent<TextMesh>().text = data.Data.petName;
			GameObject.Find(upgradePetItem.name+"/ItemLevelText").GetComponent<TextMesh>().text = "Lv."+PetData.GetInstance().GetPetDataLevel((i+1));
			GameObject.Find(upgradePetItem.name+"/ItemPowerText").GetComponent<TextMesh>().text = "Dmg:"+PetData.GetInstance().GetPetDataPower(PetData.GetInstance().GetPetDataLevel((i+1)), pet[i].petID);
			
			// The damage one level up.
			int nextPower = PetData.GetInstance().GetPetDataPower(PetData.GetInstance().GetPetDataLevel((i+1))+1, pet[i].petID);
			GameObject.Find(upgradePetItem.name+"/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "Dmg:"+nextPower;
			
			GameObject.Find(upgradePetItem.name+"/ItemSpeedText").GetComponent<TextMesh>().text = "Speed:"+PetData.GetInstance().GetPetDataAttackSpeed(pet[i].petID)+"/s";
			GameObject.Find(upgradePetItem.name+"/ItemPrice").GetComponent<TextMesh>().text = "x10";
			
			GameObject.Find(upgradePetItem.name+"/ItemSkillText").GetComponent<TextMesh>().text = "Passive Skill:";
			GameObject.Find(upgradePetItem.name+"/ItemSkillDescriptionText").GetComponent<TextMesh>().text = skillData.Data.skillDescrption;			
           	
			int curSelectedPet = PetData.GetInstance().GetCurrentPetData() - 1;
			
			if(curSelectedPet == i){
				GameObject.Find(("UpgradePetItem"+i)+"/ItemSelectText").GetComponent<TextMesh>().text = "Selected";
				GameObject.Find(("UpgradePetItem"+i)+"/SelectBtn").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_button_select", typeof(Sprite));
			}else{
				GameObject.Find(("UpgradePetItem"+i)+"/ItemSelectText").GetComponent<TextMesh>().text = "Unselect";
				GameObject.Find(("UpgradePetItem"+i)+"/SelectBtn").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_button_unselect", typeof(Sprite));
			}
		}
	}
	
	/// <summary>
	/// Costs 10 money. With less than 10 it opens a warning dialog whose buttons run CancelDialog
	/// or the shop callback on UpgradeArmyPopup, locks touch on both popups, dims the background
	/// and returns without spending. Otherwise it spends 10, raises the level of slot curPetIndex+1
	/// and refreshes the list.
	/// </summary>
	void UpgradePet(){
		
		if(GameData.GetInstance().GetMoney() < 10){
			
			popup = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/WarnningDialog"));
			popup.GetComponent<WarnningDialog>().SetDialogData("You Need more Elixir.", CancelDialog, base.gameObject.GetComponent<UpgradeArmyPopup>().WarnningDialogGoToShopPage);
			canTouch = false;
			base.gameObject.GetComponent<UpgradeArmyPopup>().canTouch = false;
			base.gameObject.GetComponent<UpgradeArmyPopup>().SetUpgradeDialogBGPopup(true, 0.5f);
			shownWarnningDialog = true;
			return;
		}
		
		GameData.GetInstance().SpendMoney(10);
		
		PetData.GetInstance().UpgradePetDataLevel(curPetIndex+1);
		
		// A pet object tagged "Pet" in the scene, if any, reloads its data so the new level
		// applies to it.
		if(GameObject.FindGameObjectWithTag("Pet") != null){
			GameObject.FindGameObjectWithTag("Pet").GetComponent<PetController>().UpdatePetData();
		}
		
		StartCoroutine(UpdatePetListData());
	}
	
	/// <summary>
	/// Reads the previous selection before changing it so its row can be reset afterwards. Then it
	/// stores the new selection, passes the new pet's skill ID to the skill effect handler and
	/// flips the row visuals.
	/// </summary>
	void SelectPet(){
		
		int currentPetIndex = PetData.GetInstance().GetCurrentPetData() - 1;
		
		PetData.GetInstance().SelectedPetData(curPetIndex+1);
		PetSkillData.GetInstance().UpdatePetSkillEffectHandler(PetData.GetInstance().GetPetDataWithIndex((curPetIndex+1)).petSkillID);
		
		GameObject.Find(("UpgradePetItem"+curPetIndex)+"/ItemSelectText").GetComponent<TextMesh>().text = "Selected";
		GameObject.Find(("UpgradePetItem"+curPetIndex)+"/SelectBtn").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_button_select", typeof(Sprite));
		
		// The old row is reset only when its index is non-negative, differs from the new one and
		// the row still exists.
		if(currentPetIndex != -1 && currentPetIndex >= 0 && currentPetIndex != curPetIndex){
			if(GameObject.Find(("UpgradePetItem"+currentPetIndex)+"/ItemSelectText") != null){
				GameObject.Find(("UpgradePetItem"+currentPetIndex)+"/ItemSelectText").GetComponent<TextMesh>().text = "Unselect";
				GameObject.Find(("UpgradePetItem"+currentPetIndex)+"/SelectBtn").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_button_unselect", typeof(Sprite));
			}
		}
		
		// PetDeath is then called on the pet object in the scene, if any.
		if(GameObject.FindGameObjectWithTag("Pet") != null){
			GameObject.FindGameObjectWithTag("Pet").GetComponent<PetController>().PetDeath();
		}
	}
	
	/// <summary>
	/// Opens the sell confirmation unless a warning dialog is already showing; confirming runs
	/// RemovePetData, cancelling runs CancelDialog. The background dimming for this dialog is done
	/// by Update.
	/// </summary>
	public void RemovePetDialog(){
		
		if(shownWarnningDialog){
			return;
		}
		
		popup = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/WarnningDialog"));
		popup.GetComponent<WarnningDialog>().SetDialogData("Do you want to Sell \n This Pet?\n(Elixir + 5)", CancelDialog, RemovePetData);
		canTouch = false;
		base.gameObject.GetComponent<UpgradeArmyPopup>().canTouch = false;
		shownWarnningDialog = true;
	}
	
	/// <summary>
	/// Closes whichever dialog is open, re-enables touch on both popups and removes the dimmed
	/// background; RemovePetData also calls it as its last step.
	/// </summary>
	public void CancelDialog(){
		
		Debug.Log("run===CancelDialog");
		
		if(popup != null){
			Destroy(popup);
		}
		
		shownWarnningDialog = false;
		canTouch = true;
		base.gameObject.GetComponent<UpgradeArmyPopup>().canTouch = true;
		
		base.gameObject.GetComponent<UpgradeArmyPopup>().SetUpgradeDialogBGPopup(false, 0);
	}
	
	/// <summary>
	/// Refuses to sell the selected pet and just closes the dialog. Otherwise it removes the entry,
	/// destroys all rows and rebuilds them through the coroutine, then closes the dialog and adds 5
	/// money. E.g. with 4 pets, selling row 2 destroys rows 0 to 3, and 0.1 s later rows 0 to 2 are
	/// rebuilt.
	/// </summary>
	public void RemovePetData(){
		
		int currentPetIndex = PetData.GetInstance().GetCurrentPetData() - 1;
		
		if(currentPetIndex == curPetIndex){
			CancelDialog();
			return;
		}
		
		PetData.GetInstance().RemovePetDataWithIndex(curPetIndex);
		
		RemoveAllPetList();
		
		StartCoroutine(UpdatePetListData());
		
		CancelDialog();
		GameData.GetInstance().AddMoney(5);
	}
	
	public void DrawEggTouchEnable(){
		canTouch = true;
		base.gameObject.GetComponent<UpgradeArmyPopup>().canTouch = true;
	}
	
	/// <summary>
	/// While touch is locked, it is unlocked again as soon as the UpgradeDim sprite's alpha is zero
	/// or less. Taps are handled only after the list is built and while touch is enabled.
	/// </summary>
	void Update () {
	
		if(!canTouch){
			if(GameObject.Find("UpgradeDim").GetComponent<SpriteRenderer>().color.a <= 0){
				DrawEggTouchEnable();
			}
		}
		
		if(!isListBuilt || !canTouch){
			return;
		}
		
		if(Input.GetMouseButtonUp(0)){
			
			// A zero direction makes the ray a point test, returning the 2D collider under the
			// released pointer.
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			
			if(hit.collider != null && hit.collider.name.Equals("ItemBG")){
				
				// Only the banner's ItemBG responds; ItemBG on pet rows does nothing.
				if(hit.collider.transform.parent.gameObject.name.Equals("petGachaItem")){
					
					// A disabled renderer on the tapped button makes the tap do nothing.
					if(!GameObject.Find("petGachaItem/ItemBG").renderer.enabled){
						return;
					}
					
					// Any leftover DrawNewEggAnimation object is removed before a new draw starts.
					if(GameObject.Find("DrawNewEggAnimation") != null){
						 Destroy(GameObject.Find("DrawNewEggAnimation"));
					}
					
					ButtonAnimation buttonAnim = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
					buttonAnim.playAnimation(hit.collider.transform.gameObject, base.gameObject.GetComponent<UpgradeEggPopup>().ShowDrawEggDialog);
			
			
					// The click sound plays only when getFXSoundStatus returns false.
					if(!GameData.GetInstance().getFXSoundStatus()){
						
						hit.collider.transform.gameObject.audio.Play();
					}
					
					canTouch = false;
					base.gameObject.GetComponent<UpgradeArmyPopup>().canTouch = false;
					
					base.gameObject.GetComponent<UpgradeArmyPopup>().SetUpgradeDialogBGPopup(true, 0.5f);
					
					
				}
				
			}else if(hit.collider != null && hit.collider.name.Equals("UpgradeBtn")){
				
				if(!GameObject.Find((hit.collider.transform.parent.gameObject.name)+"/UpgradeBtn").renderer.enabled){
					return;
				}
				
				// The row index comes from the parent's name, e.g. "UpgradePetItem3" gives 3. It
				// is set before the animation, whose callback reads it.
				curPetIndex = int.Parse(hit.collider.transform.parent.gameObject.name.Replace("UpgradePetItem", string.Empty));
				
				ButtonAnimation buttonAnim = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
				buttonAnim.playAnimation(hit.collider.transform.gameObject, UpgradePet);
			
			
				if(!GameData.GetInstance().getFXSoundStatus()){
					
					hit.collider.transform.gameObject.audio.Play();
				}
				
			}else if(hit.collider != null && hit.collider.name.Equals("SelectBtn")){
				
				if(!GameObject.Find((hit.collider.transform.parent.gameObject.name)+"/SelectBtn").renderer.enabled){
					return;
				}
				
				curPetIndex = int.Parse(hit.collider.transform.parent.gameObject.name.Replace("UpgradePetItem", string.Empty));
				
				ButtonAnimation buttonAnim = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
				buttonAnim.playAnimation(hit.collider.transform.gameObject, SelectPet);
			
				if(!GameData.GetInstance().getFXSoundStatus()){
					
					hit.collider.transform.gameObject.audio.Play();
				}
				
			}else if(hit.collider != null && hit.collider.name.Equals("RemoveBtn")){
				
				if(!GameObject.Find((hit.collider.transform.parent.gameObject.name)+"/RemoveBtn").renderer.enabled){
					return;
				}
				
				ButtonAnimation buttonAnim = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
				buttonAnim.playAnimation(hit.collider.transform.gameObject, RemovePetDialog);
			
				if(!GameData.GetInstance().getFXSoundStatus()){
					
					// The remove button plays its clip through BGMusic's PlaySingleSoundFX rather
					// than its own AudioSource.
					BGMusic.getInstance().PlaySingleSoundFX(hit.collider.transform.gameObject.audio.clip);
				}
				
				// The index is parsed after the animation starts; RemovePetDialog does not read
				// it, and RemovePetData runs only later from the dialog.
				curPetIndex = int.Parse(hit.collider.transform.parent.gameObject.name.Replace("UpgradePetItem", string.Empty));
				int currentPetIndex = PetData.GetInstance().GetCurrentPetData() - 1;
				
				// For the selected pet this returns before dimming. RemovePetDialog still opens
				// the dialog and clears canTouch, and RemovePetData then just closes it without
				// selling.
				if(currentPetIndex == curPetIndex){
					return;
				}
				
				canTouch = false;
				base.gameObject.GetComponent<UpgradeArmyPopup>().canTouch = false;
				
				base.gameObject.GetComponent<UpgradeArmyPopup>().SetUpgradeDialogBGPopup(true, 0.5f);
				
			}
			
		}
		
	}
	
	
}
