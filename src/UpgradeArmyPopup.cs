/*
 * Runs a three-tab upgrade popup: army upgrades, pets and eggs. Start loads the main XML, builds
 * two summon-time rows and then maxArmy*2 army rows that alternate ranged and melee, and works out
 * the scroll limits from the last row's position. Update then does three things each frame: it
 * fades the dim background, slides the popup up into place, and handles touch. A press starts a
 * drag, holding scrolls the active list and culls rows outside the visible band through
 * UpdateListItem, and a release either switches tab or starts a ButtonAnimation whose callback
 * runs an upgrade method. The upgrade methods read clickIndex, and armyXmlData[i] always describes
 * the scene object named UpgradeItem{i}.
 */
using UnityEngine;
using System;
using System.Collections.Generic; 

public class UpgradeArmyPopup : MonoBehaviour
{
	/// <summary>
	/// Main configuration returned by the shared XML loader; maxArmy sets how many army rows are
	/// built and maxLevel caps unit levels.
	/// </summary>
	private MainXmlData xmlData;
	/// <summary>
	/// One parsed army XML per army row, in creation order: even indexes are ranged units and odd
	/// indexes are melee units, matching the row names UpgradeItem0, UpgradeItem1 and so on.
	/// </summary>
	private List<ArmyXmlData> armyXmlData;

	/// <summary>
	/// World-space pointer position recorded on press and again on a tap release; drag deltas are
	/// measured from it.
	/// </summary>
	private Vector3 startPoint;
	/// <summary>
	/// World-space pointer position while the button is held; release compares it to startPoint to
	/// tell a tap from a drag.
	/// </summary>
	private Vector3 dragPoint;
	/// <summary>
	/// Pointer position at release; it is only assigned here, nothing in this class reads it back.
	/// </summary>
	private Vector3 endPoint;
	/// <summary>
	/// Position of the active list at the moment of the press, so dragging moves the list relative
	/// to where it started rather than accumulating.
	/// </summary>
	private Vector3 movePoint;

	/// <summary>
	/// List object that dragging moves; it starts as the army list, and ShowUpgradeTab, ShowPetTab
	/// and ShowEggTab swap it.
	/// </summary>
	private GameObject scrollViewList;
	private GameObject upgradeItemList;
	private GameObject petList;
	private GameObject eggList;
	private GameObject upgradeDim;

	/// <summary>
	/// Sprites are loaded once in Start and reused for every row's price icon, level badge and army
	/// type badge.
	/// </summary>
	private Sprite meatSprite;
	private Sprite diamondSprite;
	private Sprite levelImage;
	private Sprite rangeIcon;
	private Sprite meleeIcon;

	/// <summary>
	/// Set false while the popup is still sliding into place and true once it has arrived; nothing
	/// else in this class reads it.
	/// </summary>
	private bool canScroll;
	/// <summary>
	/// True only after a press outside the tutorial, so in the tutorial holding the button never
	/// moves the list.
	/// </summary>
	private bool startScroll;
	/// <summary>
	/// Marks that the button was held after the press; together with the drag distance it decides
	/// whether a release counts as a tap on a row.
	/// </summary>
	private bool isScroll;

	/// <summary>
	/// Index of the tapped army row, used by UpgradeRangeUnit and UpgradeMeleeUnit to pick both the
	/// armyXmlData entry and the UpgradeItem{clickIndex} object to refresh.
	/// </summary>
	private int clickIndex;

	/// <summary>
	/// Keeps more than one warning dialog from opening; it is set when a dialog is created and
	/// cleared by either dialog button callback.
	/// </summary>
	private bool shownWarnningDialog;

	/// <summary>
	/// Fade state for the UpgradeDim sprite: isDimBG picks fade toward dimToColor or fade out, and
	/// isFinishDim stops the fade once the target is reached.
	/// </summary>
	private bool isDimBG;
	private bool isFinishDim;
	private float dimToColor;

	/// <summary>
	/// Row count of the active tab. Start resets it to maxArmy*2 and the tab-switch methods replace
	/// it with the pet or egg count; it bounds the row loops and the scroll block test.
	/// </summary>
	private int maxLength = 13;
	/// <summary>
	/// Dragging is ignored while maxLength is below this; the tab methods set it to 5 for army
	/// rows, 2 for pets and 3 for eggs.
	/// </summary>
	private int minLength = 5;
	/// <summary>
	/// Army rows with index displayMaxList-1 or higher, that is index 4 and up, are created with
	/// their renderers off until scrolling brings them into view.
	/// </summary>
	private int displayMaxList = 5;
	/// <summary>
	/// Scroll clamp for the list's world y: posY is held between topHeight (1.5) and bottomHeight,
	/// and a larger y shows rows lower in the list.
	/// </summary>
	private float topHeight = 1.5f;
	/// <summary>
	/// Replaced in Start and UpdateScrollViewHeight by -(last row local y) -
	/// upgradeItemListDefaultHeight + 0.5; for example a last row at local y -19.5 gives 19.5 - 3.5
	/// + 0.5 = 16.5.
	/// </summary>
	private float bottomHeight = -2.5f;
	private float upgradeItemListDefaultHeight = 3.5f;

	/// <summary>
	/// Vertical drag distance in world units beyond which a release no longer counts as a tap on a
	/// row button.
	/// </summary>
	private float scrollViewBtnBuffer = 0.1f;

	//Range-0
	//Melee-1
	private int rangeArmyIndex = 1;
	/// <summary>
	/// File-number counters, not zero-based indexes: both start at 1 and step up after each row of
	/// their type, so row 0 loads Range1.xml, row 1 Melee1.xml and row 2 Range2.xml.
	/// </summary>
	private int meleeArmyIndex = 1;



	//save current upgrade tab
	public string upgradeTab = "upgradeTab";

	/// <summary>
	/// Cleared while a warning dialog is open; Update returns before any input handling until a
	/// dialog callback sets it true again.
	/// </summary>
	public bool canTouch = true;



	/// <summary>
	/// Setup order matters here. ScaleTabSize reads upgradeTab, which is public and may already be
	/// set. maxLength must be computed before InitArmyListData because it is the loop bound.
	/// bottomHeight can only be measured after the rows exist.
	/// </summary>
	void Start ()
	{
		// Game data is saved as soon as the popup opens.
		GameData.GetInstance().SaveGameData();

		IADBannerHandler.GetInstance().RequestBanner();

		// Enlarges whichever tab upgradeTab names to 1.2 scale and sets the others to 1.
		ScaleTabSize();

		upgradeItemList = GameObject.Find("UpgradeItemList");
		petList = GameObject.Find("PetItemList");
		eggList = GameObject.Find("EggItemList");

		upgradeDim = GameObject.Find("UpgradeDim");

		armyXmlData = new List<ArmyXmlData>();

		//init tab
		scrollViewList = upgradeItemList;
		
		// The loader works in two steps, load and then get, so the result must be fetched before
		// another LoadXML call replaces the loaded data.
		LoadXMLData.getInstance().LoadXML("main", "XML/Main/Main.xml");
		xmlData = LoadXMLData.getInstance().GetMainXmlData();

		// The selected tab is drawn at sorting order 175 and the others at 170, so the active tab
		// sits in front.
		GameObject.Find("UpgradeTab").GetComponent<SpriteRenderer>().sortingOrder = 175;
		GameObject.Find("PetTab").GetComponent<SpriteRenderer>().sortingOrder = 170;
		GameObject.Find("EggTab").GetComponent<SpriteRenderer>().sortingOrder = 170;

		//enter upgrade tutorial if player already have egg (at atk step)
		if(TutorialHandler.GetInstance().isTutorial && GameData.GetInstance().GetTutorialStatus() == 7)
		{
			//enter upgrade tutorial if player already have egg
			GameObject.Find("UpgradeTab").GetComponent<SpriteRenderer>().sortingOrder = 301;
		}
		//enter egg tutorial if player not have egg
		else if(TutorialHandler.GetInstance().isTutorial && GameData.GetInstance().GetTutorialStatus() == 101)
		{
			// Outside the tutorial branches the tabs keep 170/175; here the egg tab is raised to
			// 301 while the tutorial status is 101, and the upgrade tab likewise at status 7.
			GameObject.Find("EggTab").GetComponent<SpriteRenderer>().sortingOrder = 301;
		}
		
		meatSprite = (Sprite)Resources.Load("Images/UI/Upgrade/Row_chicken-01", typeof(Sprite));
		diamondSprite = (Sprite)Resources.Load("Images/UI/Upgrade/Row_bottle-01", typeof(Sprite));
		levelImage = (Sprite)Resources.Load("Images/UI/Upgrade/Pet/Row_button_lv_big", typeof(Sprite));
		rangeIcon = (Sprite)Resources.Load("Images/UI/Upgrade/Icon_Artillerist", typeof(Sprite));
		meleeIcon = (Sprite)Resources.Load("Images/UI/Upgrade/Icon_Infantry", typeof(Sprite));

		// One ranged and one melee row per army slot; for example maxArmy 6 gives 12 army rows,
		// UpgradeItem0 to UpgradeItem11.
		maxLength = xmlData.Data.maxArmy * 2;

		// Builds the summon rows and every army row; the bottomHeight line after it looks up
		// UpgradeItem{maxLength-1} by name, so it depends on this call having created that row.
		InitArmyListData();

		//bottomHeight at min is 2.5f
		bottomHeight = -1 * GameObject.Find("UpgradeItemList/UpgradeItem" + (maxLength-1)).transform.localPosition.y - upgradeItemListDefaultHeight + 0.5f;
	}

	/// <summary>
	/// Builds the two summon-time rows, ranged at the list origin and melee one 1.5-unit step below
	/// it, ahead of the army rows. Each row shows the summon time for the stored level from
	/// UpgradeData.summonTime and, when a next level exists, that level's time and price. During
	/// the tutorial both rows are greyed.
	/// </summary>
	void InitArmySummonListData()
	{
		// Each row is a fresh copy of the UpgradeItem prefab parented under UpgradeItemList at z
		// -5; children are later found by the path rowName/ChildName, so row names must be unique.
		GameObject upgradeItem = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/UpgradeItem"));
		upgradeItem.name = "UpgradeItemRangeSummon";
		upgradeItem.transform.parent = GameObject.Find("UpgradeItemList").transform;
		upgradeItem.transform.position = new Vector3(GameObject.Find("UpgradeItemList").transform.position.x,
		                                             GameObject.Find("UpgradeItemList").transform.position.y,
		                                             -5);	

		// The prefab's text slots are reused: ItemPowerText carries the summon time and
		// ItemSpeedText is blanked.
		GameObject.Find(upgradeItem.name + "/ItemDescription").GetComponent<TextMesh>().text = "Summon Range Units";

		//init summon data
		float summonTime = UpgradeData.summonTime[GameData.GetInstance().GetSummonRangeLevel()];
		//it cant be 0
		String summonTimeText = (summonTime <= 0) ? "--" : "" + summonTime;
		// A time of 0 or less stands for a not yet unlocked summon: it is shown as "--" and the
		// level slot reads "Unlock" with no level badge sprite.
		GameObject.Find(upgradeItem.name + "/ItemPowerText").GetComponent<TextMesh>().text = "Summon Time:" + summonTimeText + "/s";
		GameObject.Find(upgradeItem.name + "/ItemSpeedText").GetComponent<TextMesh>().text = "";
		GameObject.Find(upgradeItem.name + "/ItemImage").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Icon_TimeArtillerist", typeof(Sprite));
		GameObject.Find(upgradeItem.name + "/ArmyType").GetComponent<SpriteRenderer>().sprite = null;
		
		// The level badge sprite is only assigned for an active summon; the tap handler checks
		// that badge's renderer before allowing an upgrade.
		if(summonTime <= 0)
		{
			GameObject.Find(upgradeItem.name + "/ItemLevelText").GetComponent<TextMesh>().text = "Unlock";
		}
		else
		{
			GameObject.Find(upgradeItem.name + "/ItemLevelText").GetComponent<TextMesh>().text = "Lv" + GameData.GetInstance().GetSummonRangeLevel();
			GameObject.Find(upgradeItem.name + "/LevelBG").GetComponent<SpriteRenderer>().sprite = levelImage;
		}
		
		// A next level exists only while summonTimePrice has an entry at level+1; for example with
		// 10 prices, level 8 previews index 9 and level 9 shows "Maxed".
		if(UpgradeData.summonTimePrice.Length > GameData.GetInstance().GetSummonRangeLevel()+1)
		{
			GameObject.Find(upgradeItem.name + "/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "" + UpgradeData.summonTime[GameData.GetInstance().GetSummonRangeLevel()+1] + "/s";
			// Prices pass through computingCoinToString for display, while the raw values stay in
			// UpgradeData.
			GameObject.Find(upgradeItem.name + "/ItemPrice").GetComponent<TextMesh>().text = "" + GameData.GetInstance().computingCoinToString(UpgradeData.summonTimePrice[GameData.GetInstance().GetSummonRangeLevel()+1]);
		}
		else //reach summon time max
		{
			GameObject.Find(upgradeItem.name + "/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "Maxed";
			GameObject.Find(upgradeItem.name + "/ItemPrice").GetComponent<TextMesh>().text = "Maxed";
		}

		// Same layout as the ranged summon row, placed 1.5 units below it and reading the melee
		// summon level.
		GameObject meleeItem = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/UpgradeItem"));
		meleeItem.name = "UpgradeItemMeleeSummon";
		meleeItem.transform.parent = GameObject.Find("UpgradeItemList").transform;
		meleeItem.transform.position = new Vector3(GameObject.Find("UpgradeItemList").transform.position.x,
		                                             GameObject.Find("UpgradeItemList").transform.position.y-1.5f*1,
		                                             -5);	
		
		GameObject.Find(meleeItem.name + "/ItemDescription").GetComponent<TextMesh>().text = "Summon Melee Units";
		
		//init summon data
		float meleeSummonTime = UpgradeData.summonTime[GameData.GetInstance().GetSummonMeleeLevel()];
		//it cant be 0
		String meleeSummonTimeText = (meleeSummonTime <= 0) ? "--" : "" + meleeSummonTime;
		GameObject.Find(meleeItem.name + "/ItemPowerText").GetComponent<TextMesh>().text = "Summon Time:" + meleeSummonTimeText + "/s";
		GameObject.Find(meleeItem.name + "/ItemSpeedText").GetComponent<TextMesh>().text = "";
		GameObject.Find(meleeItem.name + "/ItemImage").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/Icon_TimeInfantry", typeof(Sprite));
		GameObject.Find(meleeItem.name + "/ArmyType").GetComponent<SpriteRenderer>().sprite = null;
		
		if(meleeSummonTime <= 0)
		{
			GameObject.Find(meleeItem.name + "/ItemLevelText").GetComponent<TextMesh>().text = "Unlock";
		}
		else
		{
			GameObject.Find(meleeItem.name + "/ItemLevelText").GetComponent<TextMesh>().text = "Lv" + GameData.GetInstance().GetSummonMeleeLevel();
			GameObject.Find(meleeItem.name + "/LevelBG").GetComponent<SpriteRenderer>().sprite = levelImage;
		}
		
		if(UpgradeData.summonTimePrice.Length > GameData.GetInstance().GetSummonMeleeLevel()+1)
		{
			GameObject.Find(meleeItem.name + "/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "" + UpgradeData.summonTime[GameData.GetInstance().GetSummonMeleeLevel()+1] + "/s";
			GameObject.Find(meleeItem.name + "/ItemPrice").GetComponent<TextMesh>().text = "" + GameData.GetInstance().computingCoinToString(UpgradeData.summonTimePrice[GameData.GetInstance().GetSummonMeleeLevel()+1]);
		}
		else //reach summon time max
		{
			GameObject.Find(meleeItem.name + "/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "Maxed";
			GameObject.Find(meleeItem.name + "/ItemPrice").GetComponent<TextMesh>().text = "Maxed";
		}

		//block upgrade tab in tutorial
		if(TutorialHandler.GetInstance().isTutorial)
		{
			// Greying only changes colours to 0.5 grey; taps on summon rows are blocked separately
			// by the tutorial check in Update.
			GameObject.Find("UpgradeItemRangeSummon/ItemDescription").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemRangeSummon/ItemPowerText").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemRangeSummon/ItemPrice").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemRangeSummon/ItemSpeedText").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemRangeSummon/ItemSummonText").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemRangeSummon/ItemLevelText").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemRangeSummon/ItemUpgradeTypeText").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			
			GameObject.Find("UpgradeItemRangeSummon/ItemBG").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemRangeSummon/ItemImage").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemRangeSummon/ItemPriceType").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemRangeSummon/LevelBG").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemRangeSummon/ArmyType").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);

			GameObject.Find("UpgradeItemMeleeSummon/ItemDescription").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemMeleeSummon/ItemPowerText").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemMeleeSummon/ItemPrice").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemMeleeSummon/ItemSpeedText").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemMeleeSummon/ItemSummonText").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemMeleeSummon/ItemLevelText").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemMeleeSummon/ItemUpgradeTypeText").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			
			GameObject.Find("UpgradeItemMeleeSummon/ItemBG").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemMeleeSummon/ItemImage").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemMeleeSummon/ItemPriceType").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemMeleeSummon/LevelBG").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			GameObject.Find("UpgradeItemMeleeSummon/ArmyType").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
		}
	}

	/// <summary>
	/// Builds one row per army slot, maxLength in total, loading a fresh army XML for each. Every
	/// row picks one of four states: locked by theme, never upgraded, upgradeable, or at max level.
	/// The state decides the texts, icons and price shown.
	/// </summary>
	void InitArmyListData()
	{
		//init melee/range info

		int summonRowCount = 2;

		//summon list
		InitArmySummonListData();

		// Rows are shifted down two slots to leave room for the summon rows: row i sits at list y
		// - 1.5*(i+2), so row 0 is at -3.0 and row 4 at -9.0.
		for(int i=0; i<maxLength; i++)
		{
			//below load army xml
			if(i %2 == 0)
			{
				// Even rows load Range{rangeArmyIndex}.xml and odd rows load
				// Melee{meleeArmyIndex}.xml; the counters advance at the end of each iteration.
				LoadXMLData.getInstance().LoadXML("army", "XML/Army/Range/Range" + rangeArmyIndex + ".xml");
			}
			else if(i %2 == 1)
			{
				LoadXMLData.getInstance().LoadXML("army", "XML/Army/Melee/Melee" + meleeArmyIndex + ".xml");
			}
			// GetArmyXmlData returns whatever the last LoadXML call parsed, so this add has to
			// follow that iteration's load.
			armyXmlData.Add(LoadXMLData.getInstance().GetArmyXmlData());

			// The row name UpgradeItem{i} is how UpdateListItem, UpdateScrollViewHeight and the
			// tap handler find this row again.
			GameObject upgradeItem = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/UpgradeItem"));
			upgradeItem.name = "UpgradeItem" + i;
			upgradeItem.transform.parent = GameObject.Find("UpgradeItemList").transform;
			upgradeItem.transform.position = new Vector3(GameObject.Find("UpgradeItemList").transform.position.x,
			                                             GameObject.Find("UpgradeItemList").transform.position.y-1.5f*(i+summonRowCount),
			                                             -5);

			//over than display array will disabled
			if(i >= displayMaxList-1)
			{
				// Rows from index 4 onward start hidden; UpdateListItem turns their renderers back
				// on once scrolling moves them into the visible band.
				foreach (Transform tf in upgradeItem.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}

			// The XML army name is shown as the row title.
			GameObject.Find(upgradeItem.name + "/ItemDescription").GetComponent<TextMesh>().text = "" + armyXmlData[i].Data.armyName;

			// Defaults of 1; both branches below replace them from GameData.
			int unitPower = 1;
			int unitLevel = 1;
			//range
			if(i %2 == 0)
			{
				//init upgrade
				//start level is based on each army xml data .basePower
				//if unit level will better after upgrade
				unitPower = GameData.GetInstance().LoadSingleData("Range" + armyXmlData [i].Data.armyID + "Power", armyXmlData [i].Data.basePower);
				// Stored power is read under the key "Range{armyID}Power" with basePower passed as
				// the second argument; the level is read separately through GetRangeUnitLevel.
				unitLevel = GameData.GetInstance().GetRangeUnitLevel(armyXmlData [i].Data.armyID);
				GameObject.Find(upgradeItem.name + "/ArmyType").GetComponent<SpriteRenderer>().sprite = rangeIcon;
			}
			else if(i %2 == 1)
			{
				//init upgrade
				//start level is based on each army xml data .basePower
				//if unit level will better after upgrade
				unitPower = GameData.GetInstance().LoadSingleData("Melee" + armyXmlData [i].Data.armyID + "Power", armyXmlData [i].Data.basePower);
				unitLevel = GameData.GetInstance().GetMeleeUnitLevel(armyXmlData [i].Data.armyID);
				// Melee rows read "Melee{armyID}Power" and the melee level, and get the melee
				// badge.
				GameObject.Find(upgradeItem.name + "/ArmyType").GetComponent<SpriteRenderer>().sprite = meleeIcon;
			}

			// The branches are tested in order: theme lock first, so a locked unit always shows
			// base stats and the theme label whatever its saved power is.
			if(GameData.GetInstance().GetUnlockThemeStatus(armyXmlData [i].Data.unlockThemeID) == 0)
			{
				GameObject.Find(upgradeItem.name + "/ItemPowerText").GetComponent<TextMesh>().text = "Dmg:" + armyXmlData [i].Data.basePower;
				GameObject.Find(upgradeItem.name + "/ItemSpeedText").GetComponent<TextMesh>().text = "Speed:" + armyXmlData [i].Data.baseSpeed.ToString("F1") + "/s";
				GameObject.Find(upgradeItem.name + "/ItemLevelText").GetComponent<TextMesh>().text = "Unlock";

				GameObject.Find(upgradeItem.name + "/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "Theme";
				
				GameObject.Find(upgradeItem.name + "/ItemPriceType").GetComponent<SpriteRenderer>().sprite = null;
				GameObject.Find(upgradeItem.name + "/ItemPrice").GetComponent<TextMesh>().text = "";

				// Icons are picked by row position as MonsterIcon{i+1}, not by armyID, so icon
				// file numbering follows row order; locked rows use the _unlock variant.
				GameObject.Find(upgradeItem.name + "/ItemImage").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/ArmyIcon/MonsterIcon" + (i+1) + "_unlock", typeof(Sprite));

				// Locked rows grey only the image and background; the price slot is emptied and
				// its icon removed.
				GameObject.Find(upgradeItem.name + "/ItemImage").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
				GameObject.Find(upgradeItem.name + "/ItemBG").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			}
			else if(unitPower <= armyXmlData [i].Data.basePower)
			{
				//upgrade item image
				GameObject.Find(upgradeItem.name + "/ItemImage").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/ArmyIcon/MonsterIcon" + (i+1), typeof(Sprite));
			
				// Power at or below basePower is treated as not yet upgraded: the row shows base
				// damage and speed from the XML.
				GameObject.Find(upgradeItem.name + "/ItemPowerText").GetComponent<TextMesh>().text = "Dmg:" + armyXmlData [i].Data.basePower;
				GameObject.Find(upgradeItem.name + "/ItemSpeedText").GetComponent<TextMesh>().text = "Speed:" + armyXmlData [i].Data.baseSpeed.ToString("F1") + "/s";
				GameObject.Find(upgradeItem.name + "/ItemSummonText").GetComponent<TextMesh>().text = "Sommon unit / " + armyXmlData [i].Data.baseSummonTime + " Times";
				// The first ranged row and the first melee row (rows 0 and 1, while both counters
				// are still 1) show their level; every later row in this state shows "Unlock" with
				// no badge.
				if((rangeArmyIndex == 1 && i == 0) || (meleeArmyIndex == 1 && i == 1))
				{
					GameObject.Find(upgradeItem.name + "/ItemLevelText").GetComponent<TextMesh>().text = "Lv" + unitLevel;
					GameObject.Find(upgradeItem.name + "/LevelBG").GetComponent<SpriteRenderer>().sprite = levelImage;
				}
				else
				{
					GameObject.Find(upgradeItem.name + "/ItemLevelText").GetComponent<TextMesh>().text = "Unlock";
				}

				// The preview doubles the base damage; for example basePower 10 previews "Dmg:20".
				GameObject.Find(upgradeItem.name + "/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "Dmg:" + armyXmlData [i].Data.basePower*2;
				
				// A priceType of 1 is shown with the diamond sprite and any other value with the
				// meat sprite; the text is the flat basePrice in both cases.
				if(armyXmlData [i].Data.priceType == 1)
				{
					GameObject.Find(upgradeItem.name + "/ItemPriceType").GetComponent<SpriteRenderer>().sprite = diamondSprite;
				}
				else
				{
					GameObject.Find(upgradeItem.name + "/ItemPriceType").GetComponent<SpriteRenderer>().sprite = meatSprite;
				}
				GameObject.Find(upgradeItem.name + "/ItemPrice").GetComponent<TextMesh>().text = "" + armyXmlData [i].Data.basePrice;
			}
			//non max level
			else if(unitLevel < xmlData.Data.maxLevel)
			{
				//upgrade item image
				GameObject.Find(upgradeItem.name + "/ItemImage").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/ArmyIcon/MonsterIcon" + (i+1), typeof(Sprite));

				// The price of the next level comes from computingUpdatePrice(basePrice, current
				// level); it is only used for the meat price text further down.
				int price = 0;
				
				//range
				if(i %2 == 0)
				{
					// Current stats come from GameData using the armyID, the level and the XML
					// base value; speed is printed with one decimal.
					GameObject.Find(upgradeItem.name + "/ItemPowerText").GetComponent<TextMesh>().text = "Dmg:" + GameData.GetInstance().GetRangePowerLevel(armyXmlData [i].Data.armyID, unitLevel, armyXmlData [i].Data.basePower);
					GameObject.Find(upgradeItem.name + "/ItemSpeedText").GetComponent<TextMesh>().text = "Speed:" + GameData.GetInstance().GetRangeAttackSpeedLevel(armyXmlData [i].Data.armyID, unitLevel, armyXmlData [i].Data.baseSpeed).ToString("F1") + "/s";
					GameObject.Find(upgradeItem.name + "/ItemSummonText").GetComponent<TextMesh>().text = "Sommon unit / " + armyXmlData [i].Data.baseSummonTime + " Times";
					price = GameData.GetInstance().computingUpdatePrice(armyXmlData [i].Data.basePrice, unitLevel);

					Debug.Log("i==" + i);
					Debug.Log("armyXmlData [i].Data.armyName==" + armyXmlData [i].Data.armyName);
					Debug.Log("armyXmlData [i].Data.basePrice==" + armyXmlData [i].Data.basePrice);
					Debug.Log("curArmyLevel==" + unitLevel);
					
					Debug.Log("price==" + price);
				}
				//melee
				else if(i %2 == 1)
				{

					GameObject.Find(upgradeItem.name + "/ItemPowerText").GetComponent<TextMesh>().text = "Dmg:" + GameData.GetInstance().GetMeleePowerLevel(armyXmlData [i].Data.armyID, unitLevel, armyXmlData [i].Data.basePower);
					GameObject.Find(upgradeItem.name + "/ItemSpeedText").GetComponent<TextMesh>().text = "Speed:" + GameData.GetInstance().GetMeleeAttackSpeedLevel(armyXmlData [i].Data.armyID, unitLevel, armyXmlData [i].Data.baseSpeed).ToString("F1") + "/s";
					GameObject.Find(upgradeItem.name + "/ItemSummonText").GetComponent<TextMesh>().text = "Sommon unit / " + armyXmlData [i].Data.baseSummonTime + " Times";
					price = GameData.GetInstance().computingUpdatePrice(armyXmlData [i].Data.basePrice, unitLevel);
				}

				// Upgradeable rows always show their level and badge, which is what makes their
				// LevelBG renderer valid for the tap check.
				GameObject.Find(upgradeItem.name + "/ItemLevelText").GetComponent<TextMesh>().text = "Lv" + unitLevel;
				GameObject.Find(upgradeItem.name + "/LevelBG").GetComponent<SpriteRenderer>().sprite = levelImage;
				// When the current level is a multiple of 5 the next upgrade lowers attack speed
				// instead of raising damage, matching UpgradeRangeUnit and UpgradeMeleeUnit; for
				// example level 5 with speed 1.0 previews "0.9/s".
				if(unitLevel %5 == 0)
				{
					GameObject.Find(upgradeItem.name + "/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "" + ((i %2 == 0 ? GameData.GetInstance().GetRangeAttackSpeedLevel(armyXmlData [i].Data.armyID, unitLevel, armyXmlData [i].Data.baseSpeed) : GameData.GetInstance().GetMeleeAttackSpeedLevel(armyXmlData [i].Data.armyID, unitLevel, armyXmlData [i].Data.baseSpeed)) - 0.1f).ToString("F1") + "/s";
				}
				else
				{
					// Otherwise the preview is current damage plus one basePower; for example
					// damage 40 with basePower 10 previews "Dmg:50".
					GameObject.Find(upgradeItem.name + "/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "Dmg:" + ((i %2 == 0 ? GameData.GetInstance().GetRangePowerLevel(armyXmlData [i].Data.armyID, unitLevel, armyXmlData [i].Data.basePower) : GameData.GetInstance().GetMeleePowerLevel(armyXmlData [i].Data.armyID, unitLevel, armyXmlData [i].Data.basePower)) + armyXmlData [i].Data.basePower);
				}

				// Diamond-priced units show the flat basePrice at every level, while meat-priced
				// units show the level-scaled price computed above.
				if(armyXmlData [i].Data.priceType == 1)
				{
					GameObject.Find(upgradeItem.name + "/ItemPriceType").GetComponent<SpriteRenderer>().sprite = diamondSprite;
					GameObject.Find(upgradeItem.name + "/ItemPrice").GetComponent<TextMesh>().text = "" + armyXmlData [i].Data.basePrice;
				}
				else
				{
					GameObject.Find(upgradeItem.name + "/ItemPriceType").GetComponent<SpriteRenderer>().sprite = meatSprite;
					GameObject.Find(upgradeItem.name + "/ItemPrice").GetComponent<TextMesh>().text = "" + GameData.GetInstance().computingCoinToString(price);
				}
			}
			//max level
			else
			{
				//upgrade item image
				GameObject.Find(upgradeItem.name + "/ItemImage").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/UI/Upgrade/ArmyIcon/MonsterIcon" + (i+1), typeof(Sprite));

				//range
				if(i %2 == 0)
				{
					// At max level the row shows its final stats and "Maxed" as the price;
					// ItemUpgradeTypeText and the price icon keep the prefab's defaults.
					GameObject.Find(upgradeItem.name + "/ItemPowerText").GetComponent<TextMesh>().text = "Dmg:" + GameData.GetInstance().GetRangePowerLevel(armyXmlData [i].Data.armyID, unitLevel, armyXmlData [i].Data.basePower);
					GameObject.Find(upgradeItem.name + "/ItemSpeedText").GetComponent<TextMesh>().text = "Speed:" + GameData.GetInstance().GetRangeAttackSpeedLevel(armyXmlData [i].Data.armyID, unitLevel, armyXmlData [i].Data.baseSpeed).ToString("F1") + "/s";
					GameObject.Find(upgradeItem.name + "/ItemSummonText").GetComponent<TextMesh>().text = "Sommon unit / " + armyXmlData [i].Data.baseSummonTime + " Times";
				}
				//melee
				else if(i %2 == 1)
				{
					GameObject.Find(upgradeItem.name + "/ItemPowerText").GetComponent<TextMesh>().text = "Dmg:" + GameData.GetInstance().GetMeleePowerLevel(armyXmlData [i].Data.armyID, unitLevel, armyXmlData [i].Data.basePower);
					GameObject.Find(upgradeItem.name + "/ItemSpeedText").GetComponent<TextMesh>().text = "Speed:" + GameData.GetInstance().GetMeleeAttackSpeedLevel(armyXmlData [i].Data.armyID, unitLevel, armyXmlData [i].Data.baseSpeed).ToString("F1") + "/s";
					GameObject.Find(upgradeItem.name + "/ItemSummonText").GetComponent<TextMesh>().text = "Sommon unit / " + armyXmlData [i].Data.baseSummonTime + " Times";
				}

				GameObject.Find(upgradeItem.name + "/ItemLevelText").GetComponent<TextMesh>().text = "Lv" + unitLevel;
				GameObject.Find(upgradeItem.name + "/LevelBG").GetComponent<SpriteRenderer>().sprite = levelImage;
				// "Maxed" replaces the price text.
				GameObject.Find(upgradeItem.name + "/ItemPrice").GetComponent<TextMesh>().text = "Maxed";
			}

			//block upgrade tab in tutorial
			if((TutorialHandler.GetInstance().isTutorial && i != 2) || (TutorialHandler.GetInstance().isTutorial && (GameData.GetInstance().GetTutorialStatus() != 7)))
			{
				// In the tutorial every row is greyed except row 2, and row 2 only stays normal
				// when the tutorial status is 7; for example at status 101 all rows are greyed.
				GameObject.Find(upgradeItem.name + "/ItemDescription").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
				GameObject.Find(upgradeItem.name + "/ItemPowerText").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
				GameObject.Find(upgradeItem.name + "/ItemPrice").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
				GameObject.Find(upgradeItem.name + "/ItemSpeedText").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
				GameObject.Find(upgradeItem.name + "/ItemSummonText").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
				GameObject.Find(upgradeItem.name + "/ItemLevelText").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
				GameObject.Find(upgradeItem.name + "/ItemUpgradeTypeText").GetComponent<TextMesh>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);

				GameObject.Find(upgradeItem.name + "/ItemBG").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
				GameObject.Find(upgradeItem.name + "/ItemImage").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
				GameObject.Find(upgradeItem.name + "/ItemPriceType").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
				GameObject.Find(upgradeItem.name + "/LevelBG").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
				GameObject.Find(upgradeItem.name + "/ArmyType").GetComponent<SpriteRenderer>().color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			}
			else if(TutorialHandler.GetInstance().isTutorial && i == 2)
			{
				// Row 2 shows a price of 0 in the tutorial because UpgradeRangeUnit skips payment
				// at tutorial status 7.
				GameObject.Find(upgradeItem.name + "/ItemPrice").GetComponent<TextMesh>().text = "0";
			}

			if(i %2 == 0)
			{
				// Only the counter for this row's type advances, so the next row of the same type
				// loads the next file number.
				rangeArmyIndex += 1;
			}
			else if(i %2 == 1)
			{
				meleeArmyIndex += 1;
			}


		}
	}
	
	/// <summary>
	/// Buys the next ranged summon-time level with coins and refreshes the UpgradeItemRangeSummon
	/// row. It returns without change when the level is at its maximum or there are too few coins;
	/// in that case a warning dialog opens, but only if none is already shown.
	/// </summary>
	void UpdateSummonRangeUnit()
	{
		//reach summon time max
		if(UpgradeData.summonTimePrice.Length <= GameData.GetInstance().GetSummonRangeLevel()+1)
		{
			// Uses the same next-level test as the row setup: no price entry at level+1 means
			// there is nothing to buy.
			return;
		}

		// The price is the entry for the level being bought, level+1.
		int price = UpgradeData.summonTimePrice[GameData.GetInstance().GetSummonRangeLevel()+1];
		
		// Not enough coins: the dialog's cancel and shop buttons map to WarnningDialogCancelBtn
		// and WarnningDialogGoToShopPage, and canTouch stays false until one of them runs.
		if(GameData.GetInstance().GetCoin() < price)
		{
			if(!shownWarnningDialog)
			{
				GameObject dialog = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/WarnningDialog"));
				dialog.GetComponent<WarnningDialog>().SetDialogData("You Need more Meat.", new WarnningDialog.MyDelegate(WarnningDialogCancelBtn), new WarnningDialog.MyDelegate(WarnningDialogGoToShopPage));
				canTouch = false;
				shownWarnningDialog = true;
			}
			return;
		}

		// Coins are spent before the level change; GameData is then asked to raise the summon
		// level, passing the current level.
		GameData.GetInstance().SpendCoin(price);

		GameData.GetInstance().UpgradeSummonRangeLevel(GameData.GetInstance().GetSummonRangeLevel());

		//update upgrade item ui
		//init summon data
		float summonTime = UpgradeData.summonTime[GameData.GetInstance().GetSummonRangeLevel()];
		//it cant be 0
		String summonTimeText = (summonTime <= 0) ? "--" : "" + summonTime;
		// The level is read again after the upgrade, so the refreshed text reflects the new level.
		GameObject.Find("UpgradeItemRangeSummon/ItemPowerText").GetComponent<TextMesh>().text = "Summon Time:" + summonTimeText + "/s";
		// The unused speed slot is hidden here rather than blanked as in setup.
		GameObject.Find("UpgradeItemRangeSummon/ItemSpeedText").renderer.enabled = false;
		
		if(summonTime <= 0)
		{
			GameObject.Find("UpgradeItemRangeSummon/ItemLevelText").GetComponent<TextMesh>().text = "Unlock";
		}
		else
		{
			GameObject.Find("UpgradeItemRangeSummon/ItemLevelText").GetComponent<TextMesh>().text = "Lv" + GameData.GetInstance().GetSummonRangeLevel();
			GameObject.Find("UpgradeItemRangeSummon/LevelBG").GetComponent<SpriteRenderer>().sprite = levelImage;
		}
		
		// Same max test as before, now against the new level, to choose between a next-level
		// preview and "Maxed".
		if(UpgradeData.summonTimePrice.Length > GameData.GetInstance().GetSummonRangeLevel()+1)
		{
			GameObject.Find("UpgradeItemRangeSummon/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "" + UpgradeData.summonTime[GameData.GetInstance().GetSummonRangeLevel()+1] + "/s";
			GameObject.Find("UpgradeItemRangeSummon/ItemPrice").GetComponent<TextMesh>().text = "" + GameData.GetInstance().computingCoinToString(UpgradeData.summonTimePrice[GameData.GetInstance().GetSummonRangeLevel()+1]);
		}
		else //reach summon time max
		{
			GameObject.Find("UpgradeItemRangeSummon/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "Maxed";
			GameObject.Find("UpgradeItemRangeSummon/ItemPrice").GetComponent<TextMesh>().text = "Maxed";
		}
	}

	/// <summary>
	/// Upgrades the ranged unit in row clickIndex by one level. At tutorial status 7 it skips the
	/// lock, price and max checks, moves the tutorial to step 8 and still applies the level.
	/// Otherwise it requires an unlocked theme, rejects units at max level and charges coins or
	/// money depending on priceType. It then stores the new level and either a new speed or a new
	/// power, and refreshes the row texts.
	/// </summary>
	void UpgradeRangeUnit()
	{
		//each index of army xml data, might chage

		int curRangeLevel = GameData.GetInstance().GetRangeUnitLevel(armyXmlData [clickIndex].Data.armyID);

		//if in tutorial, player cant upgrade, only can click upgrade army btn
		if(TutorialHandler.GetInstance().isTutorial &&
		   (GameData.GetInstance().GetTutorialStatus() == 7))
		{
			// The tutorial path takes no payment, which is why row 2 showed a price of 0 during
			// setup.
			TutorialHandler.GetInstance().TutorialNextStep(8);
		}
		else
		{
			// A locked theme stops the upgrade with a dialog; the theme check comes before any
			// price work.
			if(GameData.GetInstance().GetUnlockThemeStatus(armyXmlData [clickIndex].Data.unlockThemeID) == 0)
			{
				if(!shownWarnningDialog)
				{
					GameObject dialog = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/WarnningDialog"));
					dialog.GetComponent<WarnningDialog>().SetDialogData("You must unlock new \ntheme.", new WarnningDialog.MyDelegate(WarnningDialogCancelBtn), new WarnningDialog.MyDelegate(WarnningDialogGoToShopPage));
					canTouch = false;
					shownWarnningDialog = true;
				}
				return;
			}

			//diff price type, diff currency
			if(armyXmlData[clickIndex].Data.priceType == 0)
			{
				// A priceType of 0 pays coins scaled by level via computingUpdatePrice(basePrice,
				// current level).
				int price = GameData.GetInstance().computingUpdatePrice(armyXmlData [clickIndex].Data.basePrice, curRangeLevel);

				Debug.Log("armyXmlData [clickIndex].Data.basePrice==" + armyXmlData [clickIndex].Data.basePrice);
				Debug.Log("curArmyLevel==" + curRangeLevel);
				
				Debug.Log("price==" + price);

				//max level
				if(curRangeLevel >= xmlData.Data.maxLevel)
				{
					// The max-level return comes after the price is computed but before anything
					// is spent, so a maxed unit never costs currency.
					return;
				}
				
				// Not enough coins opens the same warning dialog flow as the summon upgrades.
				if(GameData.GetInstance().GetCoin() < price)
				{
					if(!shownWarnningDialog)
					{
						GameObject dialog = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/WarnningDialog"));
						dialog.GetComponent<WarnningDialog>().SetDialogData("You Need more Meat.", new WarnningDialog.MyDelegate(WarnningDialogCancelBtn), new WarnningDialog.MyDelegate(WarnningDialogGoToShopPage));
						canTouch = false;
						shownWarnningDialog = true;
					}
					return;
				}
				
				GameData.GetInstance().SpendCoin(price);
			}
			else if(armyXmlData[clickIndex].Data.priceType == 1)
			{
				// A priceType of 1 pays a flat basePrice from the second currency
				// (GetMoney/SpendMoney), whatever the level.
				int price = armyXmlData [clickIndex].Data.basePrice;
				
				Debug.Log("price==" + price);

				//max level
				if(curRangeLevel >= xmlData.Data.maxLevel)
				{
					return;
				}
				
				// The second currency is labelled Elixir in its warning text.
				if(GameData.GetInstance().GetMoney() < price)
				{
					if(!shownWarnningDialog)
					{
						GameObject dialog = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/WarnningDialog"));
						dialog.GetComponent<WarnningDialog>().SetDialogData("You Need more Elixir.", new WarnningDialog.MyDelegate(WarnningDialogCancelBtn), new WarnningDialog.MyDelegate(WarnningDialogGoToShopPage));
						canTouch = false;
						shownWarnningDialog = true;
					}
					return;
				}
				
				GameData.GetInstance().SpendMoney(price);
			}

		}

		// Shared by the paid and tutorial paths: the stored level becomes current level + 1.
		GameData.GetInstance().UpgradeRangeUnitLevel(armyXmlData [clickIndex].Data.armyID, curRangeLevel+1);

		//base
		if(curRangeLevel % 5 == 0)
		{
			// When the current level is a multiple of 5 the upgrade stores a lower speed. The
			// integer division runs before the float multiply, so current level 5 stores baseSpeed
			// - 0.1 and current level 10 stores baseSpeed - 0.2.
			GameData.GetInstance().UpgradeRangeAttackSpeedLevel(armyXmlData [clickIndex].Data.armyID, 
			                                                    armyXmlData [clickIndex].Data.baseSpeed - (curRangeLevel/5*0.1f));
		}
		else
		{
			// Otherwise power becomes ((level+1) - floor(level/5)) * basePower; for example
			// current level 3 gives 4*basePower and current level 7 gives (8-1)*basePower =
			// 7*basePower.
			GameData.GetInstance().UpgradeRangePowerLevel(armyXmlData [clickIndex].Data.armyID, ((curRangeLevel+1) - Mathf.FloorToInt(curRangeLevel/5))*armyXmlData [clickIndex].Data.basePower);
		}

		//max level
		if(curRangeLevel < xmlData.Data.maxLevel)
		{
			//power + speed
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemLevelText").GetComponent<TextMesh>().text = "Lv" + GameData.GetInstance().GetRangeUnitLevel(armyXmlData [clickIndex].Data.armyID);
			// The refresh reads stats from GameData with curRangeLevel, the level before this
			// upgrade, and the damage text adds one basePower on top of that result.
			GameObject.Find("UpgradeItem" + clickIndex  + "/LevelBG").GetComponent<SpriteRenderer>().sprite = levelImage;
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemPowerText").GetComponent<TextMesh>().text = "Dmg:" + (GameData.GetInstance().GetRangePowerLevel(armyXmlData[clickIndex].Data.armyID, curRangeLevel, armyXmlData[clickIndex].Data.basePower) + armyXmlData[clickIndex].Data.basePower);
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemSpeedText").GetComponent<TextMesh>().text = "Speed:" + GameData.GetInstance().GetRangeAttackSpeedLevel(armyXmlData[clickIndex].Data.armyID, curRangeLevel, armyXmlData[clickIndex].Data.baseSpeed).ToString("F1") + "/s";
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemSummonText").GetComponent<TextMesh>().text = "Sommon unit / " + armyXmlData [clickIndex].Data.baseSummonTime + " Times";
			
			//price
			if(armyXmlData[clickIndex].Data.priceType == 1)
			{
				// The price shown is for the following upgrade: a flat basePrice for diamond
				// units, or computingUpdatePrice at curRangeLevel+1 for meat units.
				GameObject.Find("UpgradeItem" + clickIndex  + "/ItemPrice").GetComponent<TextMesh>().text = "" + armyXmlData [clickIndex].Data.basePrice;
			}
			else
			{
				GameObject.Find("UpgradeItem" + clickIndex  + "/ItemPrice").GetComponent<TextMesh>().text = "" + GameData.GetInstance().computingCoinToString(GameData.GetInstance().computingUpdatePrice(armyXmlData [clickIndex].Data.basePrice, curRangeLevel + 1));
			}

			Debug.Log("curRangeLevel===" + curRangeLevel);
		}
		else
		{
			//level attack speed
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemLevelText").GetComponent<TextMesh>().text = "Lv" + GameData.GetInstance().GetRangeUnitLevel(armyXmlData [clickIndex].Data.armyID);
			// Reached only when the old level was already at or over maxLevel, which the paid path
			// has returned on, so only the tutorial path gets here.
			GameObject.Find("UpgradeItem" + clickIndex  + "/LevelBG").GetComponent<SpriteRenderer>().sprite = levelImage;
			
			//level attack speed
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemPowerText").GetComponent<TextMesh>().text = "Dmg:" + (GameData.GetInstance().GetRangePowerLevel(armyXmlData[clickIndex].Data.armyID, curRangeLevel, armyXmlData[clickIndex].Data.basePower));
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemSpeedText").GetComponent<TextMesh>().text = "Speed:" + GameData.GetInstance().GetRangeAttackSpeedLevel(armyXmlData[clickIndex].Data.armyID, curRangeLevel, armyXmlData[clickIndex].Data.baseSpeed).ToString("F1") + "/s";
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemSummonText").GetComponent<TextMesh>().text = "Sommon unit / " + armyXmlData[clickIndex].Data.baseSummonTime + " Times";

			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemPrice").GetComponent<TextMesh>().text = "Maxed";
		}

		//upgrade type(attack power/attack speed)
		if((curRangeLevel + 1) % 5 == 0)
		{
			// Previews the next upgrade: if the new level is a multiple of 5 the next one changes
			// speed (shown as current minus 0.1), for example current level 4 leading to level 5;
			// otherwise it previews damage plus basePower.
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "" + (GameData.GetInstance().GetRangeAttackSpeedLevel(armyXmlData[clickIndex].Data.armyID, curRangeLevel, armyXmlData[clickIndex].Data.baseSpeed)-0.1f).ToString("F1") + "/s";
		}
		else
		{
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "Dmg:" + (GameData.GetInstance().GetRangePowerLevel(armyXmlData[clickIndex].Data.armyID, curRangeLevel, armyXmlData[clickIndex].Data.basePower) + armyXmlData[clickIndex].Data.basePower);
		}

		// Called last, after the new level and stats are stored in GameData.
		GameData.GetInstance().SummonUnitList();
	}

	/// <summary>
	/// Melee counterpart of UpdateSummonRangeUnit: same max test, coin check, warning dialog,
	/// spending and refresh, but it uses the melee summon level and the UpgradeItemMeleeSummon row.
	/// </summary>
	void UpdateSummonMeleeUnit()
	{
		//reach summon time max
		if(UpgradeData.summonTimePrice.Length <= GameData.GetInstance().GetSummonMeleeLevel()+1)
		{
			return;
		}
		
		// Price of the level being bought, level+1 in summonTimePrice.
		int price = UpgradeData.summonTimePrice[GameData.GetInstance().GetSummonMeleeLevel()+1];
		
		if(GameData.GetInstance().GetCoin() < price)
		{
			if(!shownWarnningDialog)
			{
				GameObject dialog = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/WarnningDialog"));
				dialog.GetComponent<WarnningDialog>().SetDialogData("You Need more Meat.", new WarnningDialog.MyDelegate(WarnningDialogCancelBtn), new WarnningDialog.MyDelegate(WarnningDialogGoToShopPage));
				canTouch = false;
				shownWarnningDialog = true;
			}
			return;
		}
		
		// Coins are taken before GameData is asked to raise the melee summon level.
		GameData.GetInstance().SpendCoin(price);
		
		GameData.GetInstance().UpgradeSummonMeleeLevel(GameData.GetInstance().GetSummonMeleeLevel());
		
		//update upgrade item ui
		//init summon data
		float summonTime = UpgradeData.summonTime[GameData.GetInstance().GetSummonMeleeLevel()];
		//it cant be 0
		String summonTimeText = (summonTime <= 0) ? "--" : "" + summonTime;
		GameObject.Find("UpgradeItemMeleeSummon/ItemPowerText").GetComponent<TextMesh>().text = "Summon Time:" + summonTimeText + "/s";
		// The unused speed slot is hidden on the refreshed row.
		GameObject.Find("UpgradeItemMeleeSummon/ItemSpeedText").renderer.enabled = false;
		
		if(summonTime <= 0)
		{
			GameObject.Find("UpgradeItemMeleeSummon/ItemLevelText").GetComponent<TextMesh>().text = "Unlock";
		}
		else
		{
			GameObject.Find("UpgradeItemMeleeSummon/ItemLevelText").GetComponent<TextMesh>().text = "Lv" + GameData.GetInstance().GetSummonMeleeLevel();
			GameObject.Find("UpgradeItemMeleeSummon/LevelBG").GetComponent<SpriteRenderer>().sprite = levelImage;
		}
		
		// A next-level preview is shown only while a price exists for level+1; otherwise both
		// texts read "Maxed".
		if(UpgradeData.summonTimePrice.Length > GameData.GetInstance().GetSummonMeleeLevel()+1)
		{
			GameObject.Find("UpgradeItemMeleeSummon/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "" + UpgradeData.summonTime[GameData.GetInstance().GetSummonMeleeLevel()+1] + "/s";
			GameObject.Find("UpgradeItemMeleeSummon/ItemPrice").GetComponent<TextMesh>().text = "" + GameData.GetInstance().computingCoinToString(UpgradeData.summonTimePrice[GameData.GetInstance().GetSummonMeleeLevel()+1]);
		}
		else //reach summon time max
		{
			GameObject.Find("UpgradeItemMeleeSummon/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "Maxed";
			GameObject.Find("UpgradeItemMeleeSummon/ItemPrice").GetComponent<TextMesh>().text = "Maxed";
		}
	}

	/// <summary>
	/// Melee counterpart of UpgradeRangeUnit with no tutorial shortcut: the theme lock is checked
	/// first, then the max level, then the currency for the price type. After that the level, speed
	/// or power are stored with the same formulas as ranged units, and the row is refreshed.
	/// </summary>
	void UpgradeMeleeUnit()
	{
		//each index of army xml data, might chage
		
		if(GameData.GetInstance().GetUnlockThemeStatus(armyXmlData [clickIndex].Data.unlockThemeID) == 0)
		{
			if(!shownWarnningDialog)
			{
				GameObject dialog = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/WarnningDialog"));
				dialog.GetComponent<WarnningDialog>().SetDialogData("You must unlock new \ntheme.", new WarnningDialog.MyDelegate(WarnningDialogCancelBtn), new WarnningDialog.MyDelegate(WarnningDialogGoToShopPage));
				canTouch = false;
				shownWarnningDialog = true;
			}
			return;
		}

		// The level is read after the lock check; the price, the max test and the stat formulas
		// all use this value from before the upgrade.
		int curMeleeLevel = GameData.GetInstance().GetMeleeUnitLevel(armyXmlData [clickIndex].Data.armyID);
		
		//diff price type, diff currency
		if(armyXmlData[clickIndex].Data.priceType == 0)
		{
			// Meat-priced melee units scale with level through computingUpdatePrice, as ranged
			// units do.
			int price = GameData.GetInstance().computingUpdatePrice(armyXmlData [clickIndex].Data.basePrice, curMeleeLevel);

			Debug.Log("price==" + price);			

			//max level
			if(curMeleeLevel >= xmlData.Data.maxLevel)
			{
				// Checked before spending, so a maxed unit keeps its currency.
				return;
			}
			
			if(GameData.GetInstance().GetCoin() < price)
			{
				if(!shownWarnningDialog)
				{
					GameObject dialog = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/WarnningDialog"));
					dialog.GetComponent<WarnningDialog>().SetDialogData("You Need more Meat.", new WarnningDialog.MyDelegate(WarnningDialogCancelBtn), new WarnningDialog.MyDelegate(WarnningDialogGoToShopPage));
					canTouch = false;
					shownWarnningDialog = true;
				}
				return;
			}
			
			GameData.GetInstance().SpendCoin(price);
		}
		else if(armyXmlData[clickIndex].Data.priceType == 1)
		{
			// Diamond-priced melee units cost the flat basePrice every time.
			int price = armyXmlData [clickIndex].Data.basePrice;

			Debug.Log("price==" + price);
			
			//max level
			if(curMeleeLevel >= xmlData.Data.maxLevel)
			{
				return;
			}
			
			if(GameData.GetInstance().GetMoney() < price)
			{
				if(!shownWarnningDialog)
				{
					GameObject dialog = (GameObject)Instantiate(Resources.Load("Prefab/UIPopup/WarnningDialog"));
					dialog.GetComponent<WarnningDialog>().SetDialogData("You Need more Elixir.", new WarnningDialog.MyDelegate(WarnningDialogCancelBtn), new WarnningDialog.MyDelegate(WarnningDialogGoToShopPage));
					canTouch = false;
					shownWarnningDialog = true;
				}
				return;
			}
			
			GameData.GetInstance().SpendMoney(price);
		}
		
		// The stored level becomes current + 1 only after payment has succeeded.
		GameData.GetInstance().UpgradeMeleeUnitLevel(armyXmlData [clickIndex].Data.armyID, curMeleeLevel+1);

		//base
		if(curMeleeLevel % 5 == 0)
		{
			// The speed step happens when the current level is a multiple of 5; integer division
			// gives baseSpeed - 0.1 at level 5 and baseSpeed - 0.2 at level 10.
			GameData.GetInstance().UpgradeMeleeAttackSpeedLevel(armyXmlData [clickIndex].Data.armyID, 
			                                                    armyXmlData [clickIndex].Data.baseSpeed - (curMeleeLevel/5*0.1f));
		}
		else
		{
			// For example basePower 10 at current level 6 gives ((7) - 1) * 10 = 60.
			int upgradePower = ((curMeleeLevel+1) - Mathf.FloorToInt(curMeleeLevel/5))*armyXmlData [clickIndex].Data.basePower;

			GameData.GetInstance().UpgradeMeleePowerLevel(armyXmlData [clickIndex].Data.armyID, upgradePower);

		}
		//max level
		if(curMeleeLevel < xmlData.Data.maxLevel)
		{
			//level attack speed
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemLevelText").GetComponent<TextMesh>().text = "Lv" + GameData.GetInstance().GetMeleeUnitLevel(armyXmlData [clickIndex].Data.armyID);
			// Unlike the ranged refresh, the damage text here is GameData's value at the old level
			// without an extra basePower, and the summon text is not rewritten.
			GameObject.Find("UpgradeItem" + clickIndex  + "/LevelBG").GetComponent<SpriteRenderer>().sprite = levelImage;
			
			//level attack speed
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemPowerText").GetComponent<TextMesh>().text = "Dmg:" + GameData.GetInstance().GetMeleePowerLevel(armyXmlData[clickIndex].Data.armyID, curMeleeLevel, armyXmlData[clickIndex].Data.basePower);
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemSpeedText").GetComponent<TextMesh>().text = "Speed:" + GameData.GetInstance().GetMeleeAttackSpeedLevel(armyXmlData[clickIndex].Data.armyID, curMeleeLevel, armyXmlData[clickIndex].Data.baseSpeed).ToString("F1") + "/s";
			
			//price
			if(armyXmlData[clickIndex].Data.priceType == 1)
			{
				GameObject.Find("UpgradeItem" + clickIndex  + "/ItemPrice").GetComponent<TextMesh>().text = "" + armyXmlData [clickIndex].Data.basePrice;
			}
			else
			{
				// Meat price shown for the following upgrade, computed at curMeleeLevel + 1.
				GameObject.Find("UpgradeItem" + clickIndex  + "/ItemPrice").GetComponent<TextMesh>().text = "" + GameData.GetInstance().computingCoinToString(GameData.GetInstance().computingUpdatePrice(armyXmlData [clickIndex].Data.basePrice, curMeleeLevel + 1));
			}
		}
		else
		{
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemLevelText").GetComponent<TextMesh>().text = "Lv" + GameData.GetInstance().GetMeleeUnitLevel(armyXmlData [clickIndex].Data.armyID);
			GameObject.Find("UpgradeItem" + clickIndex  + "/LevelBG").GetComponent<SpriteRenderer>().sprite = levelImage;
			
			//level attack speed
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemPowerText").GetComponent<TextMesh>().text = "Dmg:" + GameData.GetInstance().GetMeleePowerLevel(armyXmlData[clickIndex].Data.armyID, curMeleeLevel, armyXmlData[clickIndex].Data.basePower);
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemSpeedText").GetComponent<TextMesh>().text = "Speed:" + GameData.GetInstance().GetMeleeAttackSpeedLevel(armyXmlData[clickIndex].Data.armyID, curMeleeLevel, armyXmlData[clickIndex].Data.baseSpeed).ToString("F1") + "/s";

			// This branch needs the old level to be at or over max, which the checks above return
			// on.
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemPrice").GetComponent<TextMesh>().text = "Maxed";
		}

		//upgrade type(attack power/attack speed)
		if((curMeleeLevel + 1) % 5 == 0)
		{
			// Next-upgrade preview: speed minus 0.1 when the new level is a multiple of 5,
			// otherwise damage plus basePower.
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "" + (GameData.GetInstance().GetMeleeAttackSpeedLevel(armyXmlData[clickIndex].Data.armyID, curMeleeLevel, armyXmlData[clickIndex].Data.baseSpeed)-0.1f).ToString("F1") + "/s";
		}
		else
		{
			GameObject.Find("UpgradeItem" + clickIndex  + "/ItemUpgradeTypeText").GetComponent<TextMesh>().text = "Dmg:" + (GameData.GetInstance().GetMeleePowerLevel(armyXmlData[clickIndex].Data.armyID, curMeleeLevel, armyXmlData[clickIndex].Data.basePower) + armyXmlData[clickIndex].Data.basePower);
		}
		
		// Runs after the new melee level and stats are stored, as in the ranged method.
		GameData.GetInstance().SummonUnitList();
	}
	
	/// <summary>
	/// Cancel callback for every warning dialog here: it re-enables touch and allows a later
	/// dialog.
	/// </summary>
	void WarnningDialogCancelBtn()
	{
		canTouch = true;
		shownWarnningDialog = false;
	}
	
	/// <summary>
	/// Shop callback: it closes this popup, clears the dialog flags and then asks UIHandler to open
	/// the shop popup.
	/// </summary>
	public void WarnningDialogGoToShopPage()
	{
		// Unity's Destroy is deferred to the end of the frame, so the field writes after this call
		// still run on a live component.
		DestroyObject();
		
		canTouch = true;
		shownWarnningDialog = false;
		
		UIHandler.GetInstance().OpenPopup("shop");
	}

	/// <summary>
	/// Shared close path for the cancel button and the shop redirect: it hides the banner requested
	/// in Start, tells UIHandler the popup closed and destroys this GameObject.
	/// </summary>
	void DestroyObject()
	{
		IADBannerHandler.GetInstance().HideBanner();

		UIHandler.GetInstance().ClosePopup();
		Destroy(this.gameObject);
	}



	/// <summary>
	/// ///////////////////////////////////////////////////
	/// Others
	/// /////////////////////////////////////////////////
	/// </summary>
	public void ShowUpgradeTab()
	{
		// Makes the army list the drag target again and restores its row count (maxArmy*2) and
		// minimum row threshold (5) before recomputing the scroll limit.
		scrollViewList = upgradeItemList;
		maxLength = xmlData.Data.maxArmy * 2;
		minLength = 5;
		UpdateScrollViewHeight("upgradeTab");
	}

	/// <summary>
	/// Switches dragging to the pet list, sizes it from the player's pet count and asks the
	/// UpgradePetPopup on the same GameObject to build its rows before the scroll limit is measured
	/// from them.
	/// </summary>
	public void ShowPetTab()
	{
		scrollViewList = petList;
		maxLength = PetData.GetInstance().GetPlayerPetDataLength();
		minLength = 2;
		// Has to run before UpdateScrollViewHeight, which looks up the last UpgradePetItem by
		// name.
		this.gameObject.GetComponent<UpgradePetPopup>().ShowPetList();
		UpdateScrollViewHeight("petTab");
	}

	/// <summary>
	/// Same as ShowPetTab for eggs: egg count, minimum of 3, rows built by UpgradeEggPopup before
	/// the height update.
	/// </summary>
	public void ShowEggTab()
	{
		scrollViewList = eggList;	
		maxLength = PetData.GetInstance().GetPlayerEggDataLength();
		minLength = 3;
		this.gameObject.GetComponent<UpgradeEggPopup>().ShowEggList();
		UpdateScrollViewHeight("eggTab");
	}

	/// <summary>
	/// Recomputes bottomHeight for the named tab from the local y of its last row, and for pets and
	/// eggs also refreshes maxLength. With no pet or egg rows bottomHeight becomes 0. If the
	/// expected last row is not found, the previous value is kept. An unknown tab name changes
	/// nothing.
	/// </summary>
	public void UpdateScrollViewHeight(string tab)
	{
		int rowCount = 0;
		if(tab.Equals("upgradeTab"))
		{
			// The army tab always has maxArmy*2 rows, so its last row is UpgradeItem{2*maxArmy-1};
			// this branch leaves maxLength untouched.
			rowCount = xmlData.Data.maxArmy * 2;	
			//bottomHeight at min is 2.5f
			bottomHeight = -1 * GameObject.Find("UpgradeItemList/UpgradeItem" + (rowCount-1)).transform.localPosition.y - upgradeItemListDefaultHeight + 0.5f;
		}
		else if(tab.Equals("petTab"))
		{
			maxLength = PetData.GetInstance().GetPlayerPetDataLength();
			rowCount = PetData.GetInstance().GetPlayerPetDataLength();

			if(rowCount > 0)
			{
				if(GameObject.Find("PetItemList/UpgradePetItem" + (rowCount-1)) != null)
				{
					//bottomHeight at min is 2.5f
					bottomHeight = -1 * GameObject.Find("PetItemList/UpgradePetItem" + (rowCount-1)).transform.localPosition.y - upgradeItemListDefaultHeight + 0.5f;
				}
			}
			else
			{
				// Zero rows sets the lower clamp bound to 0.
				bottomHeight = 0;
			}
		}
		else if(tab.Equals("eggTab"))
		{
			maxLength = PetData.GetInstance().GetPlayerEggDataLength();
			rowCount = PetData.GetInstance().GetPlayerEggDataLength();

			if(rowCount > 0)
			{
				if(GameObject.Find("EggItemList/UpgradeEggItem" + (rowCount-1)) != null)
				{
					//bottomHeight at min is 2.5f
					bottomHeight = -1 * GameObject.Find("EggItemList/UpgradeEggItem" + (rowCount-1)).transform.localPosition.y - upgradeItemListDefaultHeight + 0.5f;
				}
			}
			else
			{
				bottomHeight = 0;
			}
		}
	}

	/// <summary>
	/// Highlights the tab named by upgradeTab at 1.2 scale and resets the other two to 1; it also
	/// runs as the ButtonAnimation callback after a tab tap, once upgradeTab holds the new name.
	/// </summary>
	void ScaleTabSize()
	{	
		if(upgradeTab.Equals("upgradeTab"))
		{
			GameObject.Find("UpgradeTab").transform.localScale = new Vector3(1.2f, 1.2f, 1);
			GameObject.Find("PetTab").transform.localScale = new Vector3(1f, 1f, 1);
			GameObject.Find("EggTab").transform.localScale = new Vector3(1f, 1f, 1);
		}
		else if(upgradeTab.Equals("petTab"))
		{
			GameObject.Find("UpgradeTab").transform.localScale = new Vector3(1f, 1f, 1);
			GameObject.Find("PetTab").transform.localScale = new Vector3(1.2f, 1.2f, 1);
			GameObject.Find("EggTab").transform.localScale = new Vector3(1f, 1f, 1);
		}
		else if(upgradeTab.Equals("eggTab"))
		{
			GameObject.Find("UpgradeTab").transform.localScale = new Vector3(1f, 1f, 1);
			GameObject.Find("PetTab").transform.localScale = new Vector3(1f, 1f, 1);
			GameObject.Find("EggTab").transform.localScale = new Vector3(1.2f, 1.2f, 1);
		}
	}

	/// <summary>
	/// Sets all three tabs to 1 scale before a switch, so only the new tab ends up enlarged.
	/// </summary>
	void ResetTabSize()
	{
		GameObject.Find("UpgradeTab").transform.localScale = new Vector3(1f, 1f, 1);
		GameObject.Find("PetTab").transform.localScale = new Vector3(1f, 1f, 1);
		GameObject.Find("EggTab").transform.localScale = new Vector3(1f, 1f, 1);
	}

	/// <summary>
	/// Public entry point that starts a background fade: dim true fades toward dimTo at 2 alpha per
	/// second, and dim false fades to 0 at 1 per second. Clearing isFinishDim restarts the fade in
	/// Update.
	/// </summary>
	public void SetUpgradeDialogBGPopup(bool dim, float dimTo)
	{
		isDimBG = dim;
		dimToColor = dimTo;
		isFinishDim = false;
	}

	/// <summary>
	/// Culls rows by world height. A row of the active tab has its child renderers on only while
	/// its world y is between offset - itemMoveThreshold and offset, which is -7.5 to 2.5. Every
	/// row of the other tabs, including the summon rows and gacha items, is turned off. For example
	/// an army row at y 3.0 or -8.0 is hidden, and one at -7.0 is shown.
	/// </summary>
	void UpdateListItem()
	{
		float offset = 0;
		
		int maxPet = PetData.GetInstance().GetPlayerPetDataLength();
		int maxEgg = PetData.GetInstance().GetPlayerEggDataLength();

		// Height of the visible band in world units, measured downward from offset.
		int itemMoveThreshold = 10;
		offset = 2.5f;

		if(upgradeTab.Equals("upgradeTab"))
		{
			//summon list
			GameObject summonRange = GameObject.Find("UpgradeItemRangeSummon");
			// The summon rows are culled the same way as army rows while the army tab is active.
			if(summonRange.transform.position.y > offset || summonRange.transform.position.y < offset - itemMoveThreshold)
			{
				foreach (Transform tf in summonRange.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}
			else
			{
				foreach (Transform tf in summonRange.transform)
				{
					if(!tf.renderer.enabled)
					{
						tf.renderer.enabled = true;
					}
				}
			}

			GameObject summonMelee = GameObject.Find("UpgradeItemMeleeSummon");
			if(summonMelee.transform.position.y > offset || summonMelee.transform.position.y < offset - itemMoveThreshold)
			{
				foreach (Transform tf in summonMelee.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}
			else
			{
				foreach (Transform tf in summonMelee.transform)
				{
					if(!tf.renderer.enabled)
					{
						tf.renderer.enabled = true;
					}
				}
			}

			//hide pet and egg tab
			GameObject gachaItem = GameObject.Find("petGachaItem");
			// The gacha items are looked up by name and may not exist, so they are only hidden
			// when found.
			if(gachaItem != null)
			{
				foreach (Transform tf in gachaItem.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}
			GameObject eggGacha = GameObject.Find("eggGachaItem");
			if(eggGacha != null)
			{
				foreach (Transform tf in eggGacha.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}
		}
		else
		{
			//summon list
			GameObject summonRange = GameObject.Find("UpgradeItemRangeSummon");
			// On the pet or egg tab both summon rows are hidden outright.
			foreach (Transform tf in summonRange.transform)
			{
				if(tf.renderer.enabled)
				{
					tf.renderer.enabled = false;
				}
			}
			GameObject summonMelee = GameObject.Find("UpgradeItemMeleeSummon");
			foreach (Transform tf in summonMelee.transform)
			{
				if(tf.renderer.enabled)
				{
					tf.renderer.enabled = false;
				}
			}

			//hide all army list
			for(int i=0; i<999; i++)
			{
				// Scans UpgradeItem0, UpgradeItem1 and onward until the first missing name, with
				// 999 as an upper bound, hiding every army row on the non-army tabs.
				GameObject upgrade = GameObject.Find("UpgradeItem" + i);
				if(upgrade == null)
				{
					break;
				}
				
				foreach (Transform tf in upgrade.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}
		}
		
		if(upgradeTab.Equals("upgradeTab"))
		{
			// Second pass for the army tab: each army row is shown or hidden by the band test,
			// then all pet and egg rows are hidden.
			for(int i=0; i<maxLength; i++)
			{
				GameObject upgrade = GameObject.Find("UpgradeItem" + i);
				if(upgrade == null)
				{
					break;
				}
				
				if(upgrade.transform.position.y > offset || upgrade.transform.position.y < offset - itemMoveThreshold)
				{
					foreach (Transform tf in upgrade.transform)
					{
						if(tf.renderer.enabled)
						{
							tf.renderer.enabled = false;
						}
					}
				}
				else
				{
					foreach (Transform tf in upgrade.transform)
					{
						if(!tf.renderer.enabled)
						{
							tf.renderer.enabled = true;
						}
					}
				}
			}
			
			// Pet and egg rows are looked up by name up to the player's counts and the loop stops
			// at the first gap.
			for(int i=0; i<maxPet; i++)
			{
				GameObject upgrade = GameObject.Find("UpgradePetItem" + i);
				if(upgrade == null)
				{
					break;
				}
				
				foreach (Transform tf in upgrade.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}
			
			for(int i=0; i<maxEgg; i++)
			{
				GameObject upgrade = GameObject.Find("UpgradeEggItem" + i);
				if(upgrade == null)
				{
					break;
				}
				
				foreach (Transform tf in upgrade.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}
		}
		else if(upgradeTab.Equals("petTab"))
		{
			//petGachaItem
			GameObject gachaItem = GameObject.Find("petGachaItem");
			// On the pet tab the pet gacha item takes part in the band test like a row, while the
			// egg gacha item is hidden.
			if(gachaItem.transform.position.y > offset || gachaItem.transform.position.y < offset - itemMoveThreshold)
			{
				foreach (Transform tf in gachaItem.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}
			else
			{
				foreach (Transform tf in gachaItem.transform)
				{
					if(!tf.renderer.enabled)
					{
						tf.renderer.enabled = true;
					}
				}
			}

			//eggGachaItem
			GameObject eggGacha = GameObject.Find("eggGachaItem");
			if(eggGacha != null)
			{
				foreach (Transform tf in eggGacha.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}

			// Pet rows are culled by the band; their world y depends on where petList currently
			// sits.
			for(int i=0; i<maxPet; i++)
			{
				GameObject upgrade = GameObject.Find("UpgradePetItem" + i);
				if(upgrade == null)
				{
					break;
				}
				
				//if initial update, petList.transform.position.y might = 1.5f
				//item pos should recheck
				
				if(upgrade.transform.position.y > offset || upgrade.transform.position.y < offset - itemMoveThreshold)
				{
					foreach (Transform tf in upgrade.transform)
					{
						if(tf.renderer.enabled)
						{
							tf.renderer.enabled = false;
						}
					}
				}
				else
				{
					foreach (Transform tf in upgrade.transform)
					{
						if(!tf.renderer.enabled)
						{
							tf.renderer.enabled = true;
						}
					}
				}
			}

			for(int i=0; i<maxLength; i++)
			{
				GameObject upgrade = GameObject.Find("UpgradeItem" + i);
				if(upgrade == null)
				{
					break;
				}
				
				foreach (Transform tf in upgrade.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}
			
			for(int i=0; i<maxEgg; i++)
			{
				GameObject upgrade = GameObject.Find("UpgradeEggItem" + i);
				if(upgrade == null)
				{
					break;
				}
				
				foreach (Transform tf in upgrade.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}
		}
		else if(upgradeTab.Equals("eggTab"))
		{
			//eggGachaItem
			GameObject gachaItem = GameObject.Find("eggGachaItem");
			// Egg tab mirror: the egg gacha item is band-tested and the pet gacha item hidden.
			if(gachaItem.transform.position.y > offset || gachaItem.transform.position.y < offset - itemMoveThreshold)
			{
				foreach (Transform tf in gachaItem.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}
			else
			{
				foreach (Transform tf in gachaItem.transform)
				{
					if(!tf.renderer.enabled)
					{
						tf.renderer.enabled = true;
					}
				}
			}
			
			//petGachaItem
			GameObject petGacha = GameObject.Find("petGachaItem");
			if(petGacha != null)
			{
				foreach (Transform tf in petGacha.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}
			
			// Egg rows are culled by the band, then army and pet rows are hidden.
			for(int i=0; i<maxEgg; i++)
			{
				GameObject upgrade = GameObject.Find("UpgradeEggItem" + i);
				if(upgrade == null)
				{
					break;
				}
				
				//if initial update, petList.transform.position.y might = 1.5f
				//item pos should recheck
				
				if(upgrade.transform.position.y > offset || upgrade.transform.position.y < offset - itemMoveThreshold)
				{
					foreach (Transform tf in upgrade.transform)
					{
						if(tf.renderer.enabled)
						{
							tf.renderer.enabled = false;
						}
					}
				}
				else
				{
					foreach (Transform tf in upgrade.transform)
					{
						if(!tf.renderer.enabled)
						{
							tf.renderer.enabled = true;
						}
					}
				}
			}

			for(int i=0; i<maxLength; i++)
			{
				GameObject upgrade = GameObject.Find("UpgradeItem" + i);
				if(upgrade == null)
				{
					break;
				}
				
				foreach (Transform tf in upgrade.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}
			
			for(int i=0; i<maxPet; i++)
			{
				GameObject upgrade = GameObject.Find("UpgradePetItem" + i);
				if(upgrade == null)
				{
					break;
				}
				
				foreach (Transform tf in upgrade.transform)
				{
					if(tf.renderer.enabled)
					{
						tf.renderer.enabled = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Per-frame work in a fixed order: advance any background fade, slide the popup up to y -1.5
	/// while blocking input, stop if a daily login popup or a warning dialog is showing, then
	/// handle the press, hold and release phases of mouse button 0.
	/// </summary>
	void Update()
	{
		//dim bg when enter from challenge
		if(isDimBG && !isFinishDim)
		{
			// Fading in raises alpha by 2 per second. The stop test looks one deltaTime ahead, so
			// the last step can overshoot slightly: target 0.5 from 0.45 with dt 0.016 goes 0.482
			// then 0.514 before stopping.
			if(upgradeDim.GetComponent<SpriteRenderer>().color.a < dimToColor)
			{
				upgradeDim.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, upgradeDim.GetComponent<SpriteRenderer>().color.a + Time.deltaTime*2);

				if(upgradeDim.GetComponent<SpriteRenderer>().color.a + Time.deltaTime >= dimToColor)
				{
					isFinishDim = true;
				}
			}
			else if(upgradeDim.GetComponent<SpriteRenderer>().color.a > dimToColor)
			{
				// When fading down and the next step would reach the target, alpha is set to 0,
				// whatever value dimToColor holds.
				upgradeDim.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, upgradeDim.GetComponent<SpriteRenderer>().color.a - Time.deltaTime*2);
				
				//fix alpha while runtime value < 0
				if(upgradeDim.GetComponent<SpriteRenderer>().color.a - Time.deltaTime <= dimToColor)
				{
					upgradeDim.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0);
					isFinishDim = true;
				}
			}
		}
		//dim bg when exit from challenge
		else if(!isDimBG && !isFinishDim)
		{
			// The exit fade runs at 1 alpha per second and always ends at 0.
			upgradeDim.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, upgradeDim.GetComponent<SpriteRenderer>().color.a - Time.deltaTime*1);
			
			if(upgradeDim.GetComponent<SpriteRenderer>().color.a - Time.deltaTime <= 0)
			{
				upgradeDim.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0);
				isFinishDim = true;
			}
		}

		// The popup slides up at 30 units per second, clamped to -1.5; for example y -3.0 with dt
		// 0.02 moves to -2.4. No input is processed until it arrives.
		if(gameObject.transform.position.y < -1.5f)
		{
			float viewY = gameObject.transform.position.y + Time.deltaTime*30 > -1.5f ? -1.5f : gameObject.transform.position.y + Time.deltaTime*30;
			gameObject.transform.position = new Vector2(gameObject.transform.position.x, viewY);
			canScroll = false;
			return;
		}
		// The slide has finished, so scrolling is allowed from this frame on.
		canScroll = true;

		//block touch while dialog
		if(GameData.GetInstance().isShowingDailyLoginPopup || !canTouch)
		{
			// Dialogs own the input: an open daily login popup or warning dialog blocks every
			// press, drag and tap on this popup.
			return;
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			// A raycast with zero direction returns the 2D collider under the pointer, if there is
			// one.
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if(hit.collider != null)
			{
				// The close button works on press rather than release. In the tutorial it only
				// works at status 8 (which advances to 9) or 104 (which advances to 105); at any
				// other tutorial status the press is dropped entirely.
				if(hit.collider.name.Equals("UpgradeCancel"))
				{
					Debug.Log("UpgradeCancel==");
			
					//block battle event while in tutorial
					if(TutorialHandler.GetInstance().isTutorial &&
					   (GameData.GetInstance().GetTutorialStatus() == 8))
					{
						TutorialHandler.GetInstance().TutorialNextStep(9);
					}
					//egg tutorial
					else if(TutorialHandler.GetInstance().isTutorial &&
					   (GameData.GetInstance().GetTutorialStatus() == 104))
					{
						TutorialHandler.GetInstance().TutorialNextStep(105);
					}
					else if(TutorialHandler.GetInstance().isTutorial)
					{
						return;
					}

					// The popup closes only after the button animation finishes, through the
					// DestroyObject callback.
					ButtonAnimation ba = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
					ba.playAnimation(hit.collider.transform.gameObject, 
					                 DestroyObject);

					// The click sound plays only when getFXSoundStatus() returns false and the
					// clip is not already playing.
					if(!GameData.GetInstance().getFXSoundStatus() && !hit.collider.transform.gameObject.audio.isPlaying)
					{
						hit.collider.transform.gameObject.audio.Play();
					}
				}
			}
			// Records where the drag starts and where the list was, so each held frame can place
			// the list at its start position plus the drag delta.
			startPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			movePoint = scrollViewList.transform.position;
			
			// In the tutorial startScroll stays false, so holding never moves the list.
			if(!TutorialHandler.GetInstance().isTutorial)
			{
				startScroll = true;
			}
		}
		else if(Input.GetMouseButton(0))
		{
			// Any frame with the button held marks the gesture as a possible scroll, even with no
			// movement.
			isScroll = true;
			dragPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			if(startScroll)
			{
				//block scroll
				if(maxLength < minLength)
				{
					// Too few rows to scroll; this return also skips UpdateListItem for the frame.
					return;
				}
				
				// New list y = y at press + vertical drag; for example a list at 1.5 dragged up 2
				// units goes to 3.5.
				float posY = movePoint.y + dragPoint.y - startPoint.y;
				
				// Clamps the list y between topHeight and bottomHeight; with bottomHeight 16.5 the
				// list stays between 1.5 and 16.5.
				if(posY > bottomHeight)
				{
					posY = bottomHeight;
				}
				else if(posY < topHeight)
				{
					posY = topHeight;
				}
				
				scrollViewList.transform.position = new Vector2(scrollViewList.transform.position.x, posY);
			}

			// Runs every held frame so rows appear and disappear as they cross the visible band.
			UpdateListItem();
		}
		else if(Input.GetMouseButtonUp(0))
		{
			//warning multi-finger, y pos cant be too high
			bool canSwitchTab = true;
			// A vertical drag of 0.3 world units or more means the release is not a tab tap.
			if(dragPoint.y - startPoint.y >= 0.3f ||
			   dragPoint.y - startPoint.y <= -0.3f)
			{
				canSwitchTab = false;
			}
			
			// Tabs, rows and buttons all act on release, using the collider under the release
			// point.
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			
			if(hit.collider != null && 
				(hit.collider.name.Equals("UpgradeTab")) && canSwitchTab)
			{
				// Tab switching is disabled throughout the tutorial.
				if(TutorialHandler.GetInstance().isTutorial)
				{
					return;
				}

				//only can switch tab while not in upgrade tab
				if(!upgradeTab.Equals("upgradeTab"))
				{
					// Switching to the army tab puts its list back at x 0, y 1.5 and parks the pet
					// and egg lists at x 10, out of view, with the scroll reset to the top.
					ResetTabSize();
			
					//update scroll pos
					upgradeItemList.transform.position = new Vector3(0, 1.5f, 0);
					petList.transform.position = new Vector3(10, 1.5f, 0);
					eggList.transform.position = new Vector3(10, 1.5f, 0);

					GameObject.Find("UpgradeTab").GetComponent<SpriteRenderer>().sortingOrder = 175;
					GameObject.Find("PetTab").GetComponent<SpriteRenderer>().sortingOrder = 170;
					GameObject.Find("EggTab").GetComponent<SpriteRenderer>().sortingOrder = 170;

					ButtonAnimation ba = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
					// ScaleTabSize runs as the animation callback; upgradeTab is assigned right
					// after this call and ScaleTabSize reads it.
					ba.playAnimation(hit.collider.transform.gameObject, 
					           ScaleTabSize);

					upgradeTab = "upgradeTab";
				
					if(!GameData.GetInstance().getFXSoundStatus())
					{
						hit.collider.transform.gameObject.audio.Play();
					}

					// Restores the army row count and scroll limit, then culls rows for the new
					// positions.
					ShowUpgradeTab();
					UpdateListItem();
				}
			}
			else if(hit.collider != null && 
				(hit.collider.name.Equals("PetTab")) && canSwitchTab)
			{
				if(TutorialHandler.GetInstance().isTutorial)
				{
					return;
				}
				
				//only can switch tab while not in pet tab
				if(!upgradeTab.Equals("petTab"))
				{
					// Same switching pattern for the pet tab: reset tab scales, move lists, bring
					// the pet tab to the front and highlight it.
					ResetTabSize();

					eggList.transform.position = new Vector3(0, 1.5f, 0);
					upgradeItemList.transform.position = new Vector3(10, 1.5f, 0);
					eggList.transform.position = new Vector3(10, 1.5f, 0);

					GameObject.Find("UpgradeTab").GetComponent<SpriteRenderer>().sortingOrder = 170;
					GameObject.Find("PetTab").GetComponent<SpriteRenderer>().sortingOrder = 175;
					GameObject.Find("EggTab").GetComponent<SpriteRenderer>().sortingOrder = 170;

					ButtonAnimation ba = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
					ba.playAnimation(hit.collider.transform.gameObject, 
					           ScaleTabSize);
					
					upgradeTab = "petTab";
					
					if(!GameData.GetInstance().getFXSoundStatus())
					{
						hit.collider.transform.gameObject.audio.Play();
					}

					// Builds the pet rows, sizes the scroll, then culls by the band.
					ShowPetTab();
					UpdateListItem();
				}
			}
			else if(hit.collider != null && 
				(hit.collider.name.Equals("EggTab")) && canSwitchTab)
			{
				// During the tutorial the egg tab responds only at status 101, and that tap
				// advances the tutorial to step 102 even if the egg tab is already selected.
				if(GameData.GetInstance().GetTutorialStatus() != 101 && TutorialHandler.GetInstance().isTutorial)
				{
					return;
				}

				if(TutorialHandler.GetInstance().isTutorial && GameData.GetInstance().GetTutorialStatus() == 101)
				{
					TutorialHandler.GetInstance().TutorialNextStep(102);
				}
				
				//only can switch tab while not in egg tab
				if(!upgradeTab.Equals("eggTab"))
				{
					ResetTabSize();
					//update scroll pos
					//the other, dont init here, petList init pos might =1.5f (last time position), scroll list will update item pos
					upgradeItemList.transform.position = new Vector3(10, 1.5f, 0);

					GameObject.Find("UpgradeTab").GetComponent<SpriteRenderer>().sortingOrder = 170;
					GameObject.Find("PetTab").GetComponent<SpriteRenderer>().sortingOrder = 170;
					GameObject.Find("EggTab").GetComponent<SpriteRenderer>().sortingOrder = 175;

					ButtonAnimation ba = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
					ba.playAnimation(hit.collider.transform.gameObject, 
					           ScaleTabSize);
					
					upgradeTab = "eggTab";
					
					if(!GameData.GetInstance().getFXSoundStatus())
					{
						hit.collider.transform.gameObject.audio.Play();
					}
					
					// Builds the egg rows, recomputes the scroll limit, then culls.
					ShowEggTab();
					UpdateListItem();
				}
			}

			//if isScroll = true, dont click itemIcon
			//larger than 0.3, the UI will out of sync, so, need to disable click event
			float scrollDistance = dragPoint.y - startPoint.y;
			// Moving more than 0.1 units while held cancels any row tap; for example a 0.2 drag
			// can still switch tabs (under 0.3) but cannot trigger a row button.
			if((isScroll && scrollDistance > scrollViewBtnBuffer) || (isScroll && scrollDistance < -scrollViewBtnBuffer))
			{
				Debug.Log("return==");
				return;
			}
			
			// Restarts the drag reference at the release point; a later hold without a press
			// measures from here.
			startPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if(hit.collider != null)
			{
				// Only LevelBG colliders act as row buttons, and the row is identified by the
				// parent object's name.
				if(hit.collider.name.Equals("LevelBG"))
				{
					Debug.Log("LevelBG==" + hit.collider.transform.parent.gameObject.name);
					for(int i=0; i<maxLength; i++)
					{
						if(hit.collider.transform.parent.gameObject.name.Equals("UpgradeItem" + i))
						{
							//enter army tutorial step
							if(TutorialHandler.GetInstance().isTutorial && i == 2 &&
							   (GameData.GetInstance().GetTutorialStatus() == 7))
							{
								// In the tutorial the only usable row is row 2, the second ranged
								// row, and only at status 7; UpgradeRangeUnit then advances the
								// tutorial instead of charging.
								ButtonAnimation ba = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();

								//range unit
								if(i %2 == 0)
								{
									ba.playAnimation(hit.collider.transform.gameObject,
									                 UpgradeRangeUnit);
								}
								//Melee unit
								else if(i %2 == 1)
								{
									ba.playAnimation(hit.collider.transform.gameObject,
									                 UpgradeMeleeUnit);
								}
							
								// clickIndex is assigned right after the animation starts; the
								// upgrade methods run from the animation callback and read this
								// value.
								clickIndex = i;
								
								if(!GameData.GetInstance().getFXSoundStatus())
								{
									hit.collider.transform.gameObject.audio.Play();
								}

								break;
							}
							//not player is touchable
							else if(TutorialHandler.GetInstance().isTutorial == false)
							{
								// A disabled LevelBG renderer means the row is culled or has no
								// visible badge, so the tap is ignored.
								if(GameObject.Find("UpgradeItem" + i + "/LevelBG").renderer.enabled == false)
								{
									return;
								}

								ButtonAnimation ba = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
							
								//range unit
								if(i %2 == 0)
								{
									ba.playAnimation(hit.collider.transform.gameObject,
									                 UpgradeRangeUnit);
								}
								//Melee unit
								else if(i %2 == 1)
								{
									ba.playAnimation(hit.collider.transform.gameObject,
									                 UpgradeMeleeUnit);
								}
							
								clickIndex = i;
								
								if(!GameData.GetInstance().getFXSoundStatus())
								{
									hit.collider.transform.gameObject.audio.Play();
								}
							
								break;
							}
						}
						else if(hit.collider.transform.parent.gameObject.name.Equals("UpgradeCancel"))
						{
							// A LevelBG under the close button closes the popup the same way as
							// the press handler does, without the tutorial checks.
							ButtonAnimation ba = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
							ba.playAnimation(hit.collider.transform.gameObject, 
							                 DestroyObject);

							if(!GameData.GetInstance().getFXSoundStatus() && !hit.collider.transform.gameObject.audio.isPlaying)
							{
								hit.collider.transform.gameObject.audio.Play();
							}
							break;
						}
						else if(hit.collider.transform.parent.gameObject.name.Equals("UpgradeItemRangeSummon"))
						{
							//block summon range in tutorial
							if(TutorialHandler.GetInstance().isTutorial)
							{
								// Summon upgrades are unavailable for the whole tutorial.
								return;
							}

							//not player is touchable
							if(GameObject.Find("UpgradeItemRangeSummon/LevelBG").renderer.enabled == false)
							{
								// Summon rows follow the same rule as army rows: no visible badge,
								// no upgrade.
								return;
							}

							ButtonAnimation ba = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
							// UpdateSummonRangeUnit runs as the animation callback and needs no
							// clickIndex, since there is only one ranged summon row.
							ba.playAnimation(hit.collider.transform.gameObject,
							                 UpdateSummonRangeUnit);

							if(!GameData.GetInstance().getFXSoundStatus())
							{
								hit.collider.transform.gameObject.audio.Play();
							}
						}
						else if(hit.collider.transform.parent.gameObject.name.Equals("UpgradeItemMeleeSummon"))
						{
							//block summon melee in tutorial
							if(TutorialHandler.GetInstance().isTutorial)
							{
								return;
							}

							//not player is touchable
							if(GameObject.Find("UpgradeItemMeleeSummon/LevelBG").renderer.enabled == false)
							{
								return;
							}

							ButtonAnimation ba = hit.collider.transform.gameObject.GetComponent<ButtonAnimation>();
							// The melee summon row triggers UpdateSummonMeleeUnit the same way.
							ba.playAnimation(hit.collider.transform.gameObject,
							                 UpdateSummonMeleeUnit);
							
							if(!GameData.GetInstance().getFXSoundStatus())
							{
								hit.collider.transform.gameObject.audio.Play();
							}
						}
					}
				}
			}

			endPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			//bug fix,scroll without release cant click event
			startScroll = false;
			// Clearing both flags makes the next press start a new gesture; without this a later
			// hold could scroll the list or cancel taps using the old gesture's state.
			isScroll = false;
		}
	}
}
