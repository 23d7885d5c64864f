/*
 * Drives the upgrade popup's pet and egg tabs with simulated presses and taps, checking what each
 * row shows and how elixir, meat, pets and eggs change. Saved pets and eggs are mostly set up
 * through the PetData singleton before Open. After that, changes go through taps and the warning
 * dialog's Yes or No, each followed by a wait so the dialog animations finish. Indexes passed to
 * PetData start at 1, while row names such as UpgradePetItem0 start at 0, so pet index 2 is row
 * UpgradePetItem1.
 */
using UnityEngine;
using Xunit;

public class PetTabTests : UpgradeScreenTest
{
	static PetData Pets { get { return PetData.GetInstance(); } }

	/// <summary>Two hatched pets, the second one upgraded twice.</summary>
	static void OpenPetTab(int elixir)
	{
		Pets.AddPetDataWithIndex(1);
		Pets.AddPetDataWithIndex(3);
		// Upgrades the second saved pet twice, from level 1 to level 3, which its row shows as
		// "Lv.3".
		Pets.UpgradePetDataLevel(2);
		Pets.UpgradePetDataLevel(2);
		Open(0, elixir);
		Press("PetTab");
	}

	static string Name(int index)
	{
		// Loads the pet's XML file by its petID, so the expected name comes from the pet's data
		// file rather than from a literal.
		LoadXMLData.getInstance().LoadXML("pet", "XML/Pet/Pet" + Pets.GetPetDataWithIndex(index).petID + ".xml");
		return LoadXMLData.getInstance().GetPetXmlData().Data.petName;
	}

	[Fact]
	public void OneRowPerPetWithStarsLevelDamageSpeedAndSkill()
	{
		OpenPetTab(0);
		Assert.Equal(1.2f, GameObject.Find("PetTab").transform.localScale.x);
		Assert.Equal(0f, GameObject.Find("PetItemList").transform.position.x);
		Assert.Equal(Name(1), Text("UpgradePetItem0/ItemName"));
		Assert.Null(SpriteName("UpgradePetItem0/PetStar1"));
		Assert.Equal("Row_starwhite", SpriteName("UpgradePetItem1/PetStar2"));
		Assert.Equal("Lv.3", Text("UpgradePetItem1/ItemLevelText"));
		int second = Pets.GetPetDataWithIndex(2).petID;
		// The power text shows damage at the current level and the upgrade text shows the next
		// level. The second pet at level 3 previews level 4, and the first pet at level 1 previews
		// level 2.
		Assert.Equal("Dmg:" + Pets.GetPetDataPower(3, second), Text("UpgradePetItem1/ItemPowerText"));
		Assert.Equal("Dmg:" + Pets.GetPetDataPower(4, second), Text("UpgradePetItem1/ItemUpgradeTypeText"));
		Assert.Equal("Dmg:" + Pets.GetPetDataPower(2, Pets.GetPetDataWithIndex(1).petID), Text("UpgradePetItem0/ItemUpgradeTypeText"));
		Assert.Equal("Speed:" + Pets.GetPetDataAttackSpeed(Pets.GetPetDataWithIndex(1).petID) + "/s", Text("UpgradePetItem0/ItemSpeedText"));
		Assert.Equal(PetSkillData.GetInstance().GetPetSkillData(Pets.GetPetDataWithIndex(1).petSkillID).Data.skillDescrption, Text("UpgradePetItem0/ItemSkillDescriptionText"));
		Assert.Equal("Unselect", Text("UpgradePetItem0/ItemSelectText"));
	}

	[Fact]
	public void UpgradeCostsTenElixirOrOffersTheShop()
	{
		// 15 elixir covers one 10-elixir upgrade and leaves 5, so the second tap warns. A third
		// tap while the warning is up must not stack a second dialog, and its Yes opens the shop
		// with the level still at 2.
		OpenPetTab(15);
		TapAndWait("UpgradePetItem0/UpgradeBtn");
		Assert.Equal(5, Data.GetMoney());
		Assert.Equal(2, Pets.GetPetDataLevel(1));
		Assert.Equal("Lv.2", Text("UpgradePetItem0/ItemLevelText"));
		TapAndWait("UpgradePetItem0/UpgradeBtn");
		Assert.Equal("You Need more Elixir.", Text("WarnningDescription"));
		TapAndWait("UpgradePetItem0/UpgradeBtn");
		Assert.Equal(1, Count("WarnningDialog"));
		Yes();
		Assert.Null(GameObject.Find("WarnningDialog"));
		Assert.NotNull(GameObject.Find("ShopPopup(Clone)"));
		Assert.Equal(2, Pets.GetPetDataLevel(1));
	}

	[Fact]
	public void SelectAppliesTheSkillAndRemovesThePetInBattle()
	{
		OpenPetTab(0);
		// A bare object tagged "Pet" with a PetController. Selecting a pet in the tab must destroy
		// it.
		GameObject pet = new GameObject("Pet");
		pet.tag = "Pet";
		pet.AddComponent<PetController>();
		TapAndWait("UpgradePetItem1/SelectBtn");
		Assert.Equal(2, Pets.GetCurrentPetData());
		Assert.Equal("Selected", Text("UpgradePetItem1/ItemSelectText"));
		Assert.Equal("Row_button_select", SpriteName("UpgradePetItem1/SelectBtn"));
		Assert.True(pet == null);
		SkillXmlData skill = PetSkillData.GetInstance().GetPetSkillData(Pets.GetPetDataWithIndex(2).petSkillID);
		PetSkillData effect = PetSkillData.GetInstance();
		// Picks whichever PetSkillData field matches the selected pet's skill type, with melee
		// speed as the fallback for any other type. That field must then hold the skill's value.
		float applied = skill.Data.skillType == "dropReward" ? effect.upgradeMonsterDropReward
			: skill.Data.skillType == "rangePower" ? effect.upgradeRangePower : skill.Data.skillType == "rangeSpeed" ? effect.upgradeRangeSpeed
			: skill.Data.skillType == "meleePower" ? effect.upgradeMeleePower : effect.upgradeMeleeSpeed;
		Assert.Equal(skill.Data.skillValue, applied);
		TapAndWait("UpgradePetItem0/SelectBtn");
		Assert.Equal("Unselect", Text("UpgradePetItem1/ItemSelectText"));
	}

	[Fact]
	public void SellingAPetPaysFiveElixirButTheSelectedOneStays()
	{
		OpenPetTab(0);
		// Records the second pet's ID before any sale, so after the first row is sold the test can
		// check that the remaining pet moved down to index 1.
		int secondPet = Pets.GetPetDataWithIndex(2).petID;
		Pets.SelectedPetData(2);
		// Pet 2 is selected, so saying Yes to selling it leaves both pets in place and pays no
		// elixir.
		TapAndWait("UpgradePetItem1/RemoveBtn");
		Yes();
		Player.Wait(1.5f);
		Assert.Equal(2, Pets.GetPlayerPetDataLength());
		Assert.Equal(0, Data.GetMoney());

		TapAndWait("UpgradePetItem0/RemoveBtn");
		Assert.StartsWith("Do you want to Sell", Text("WarnningDescription"));
		Yes();
		Player.Wait(0.5f);
		Assert.Equal(1, Pets.GetPlayerPetDataLength());
		Assert.Equal(5, Data.GetMoney());
		// Selling the first pet shifts the selected pet from index 2 to 1 and leaves a single row
		// showing its level 3.
		Assert.Equal(1, Pets.GetCurrentPetData());
		Assert.Equal(secondPet, Pets.GetPetDataWithIndex(1).petID);
		Assert.Equal("Lv.3", Text("UpgradePetItem0/ItemLevelText"));
		Assert.Null(GameObject.Find("UpgradePetItem1"));
	}
}

public class EggTabTests : UpgradeScreenTest
{
	static PetData Pets { get { return PetData.GetInstance(); } }

	static void OpenEggTab(int meat, int elixir)
	{
		Open(meat, elixir);
		Press("EggTab");
	}

	[Fact]
	public void TheBannerDrawsAnEggForFiftyElixirWithItsAnimation()
	{
		// 60 elixir allows one 50-elixir draw and leaves 10, so the press after the animation ends
		// warns instead of drawing.
		OpenEggTab(0, 60);
		Press("eggGachaItem/ItemBG");
		Assert.Equal("Draw a new Egg \n Elixir x50", Text("WarnningDescription"));
		Yes();
		Assert.Equal(10, Data.GetMoney());
		Assert.Equal(1, Pets.GetPlayerEggDataLength());
		PetData.SaveEggData egg = Pets.GetEggDataWithIndex(1);
		// The level label is 4 minus the egg's grade; for example, a grade 1 egg shows "Lv:3".
		Assert.Equal("Lv:" + (4 - egg.eggGrade), Text("UpgradeEggItem0/ItemEggLevel"));
		Assert.Equal("0 / " + egg.eggMaxFood, Text("UpgradeEggItem0/ItemEggFood"));
		Player.Wait(1);
		DrawNewEggAnimation animation = GameObject.Find("DrawNewEggAnimation").GetComponent<DrawNewEggAnimation>();
		// After a second, the draw animation accepts a touch and shows the sprite for the drawn
		// grade. Tapping it removes both the animation and the dialog.
		Assert.True(animation.touchToContinue);
		Assert.Equal("Egg_" + egg.eggGrade, animation.GetComponent<SpriteRenderer>().sprite.name);
		TapAndWait("DrawNewEggAnimation");
		Assert.Null(GameObject.Find("DrawNewEggAnimation"));
		Assert.Null(GameObject.Find("WarnningDialog"));
		Player.Wait(1.5f);
		Press("eggGachaItem/ItemBG");
		Assert.Equal("You Need more Elixir.", Text("WarnningDescription"));
		Yes();
		Assert.NotNull(GameObject.Find("ShopPopup(Clone)"));
	}

	[Fact]
	public void FeedingFillsAnEggThatHatchesIntoAPet()
	{
		Pets.AddNewEggData();
		int maxFood = Pets.GetEggDataWithIndex(1).eggMaxFood, grade = Pets.GetEggDataWithIndex(1).eggGrade;
		// The effect object must be hidden when the egg tab opens, and shown with its first sprite
		// once the hatch animation appears.
		GameObject sparkle = new GameObject("MonsterCardEffect");
		sparkle.AddComponent<SpriteRenderer>();
		sparkle.AddComponent<MostorCardEffect>();
		// Gives 100 meat per food point, and the meat ends at 0. For example, an egg with max food
		// 5 starts with 500 meat and uses all of it by hatching.
		Open(100 * maxFood, 0);
		Press("PetTab");
		Press("EggTab");
		Assert.False(sparkle.renderer.enabled);
		TapAndWait("UpgradeEggItem0/FeedBtn");
		Assert.Equal("1 / " + maxFood, Text("UpgradeEggItem0/ItemEggFood"));
		// One feed scales the bar to 0.5 divided by max food; with max food 4 that is 0.125, so a
		// full egg would reach 0.5.
		Assert.Equal(0.5f / maxFood, GameObject.Find("UpgradeEggItem0/ItemBar").transform.localScale.x, 3);
		// Feeds up to max food minus one with waits, then taps the last feed without waiting, so
		// the hatch animation's first frames can be checked.
		for (int i = 2; i < maxFood; i++) TapAndWait("UpgradeEggItem0/FeedBtn");
		Player.Tap("UpgradeEggItem0/FeedBtn");
		WaitUntil(() => GameObject.Find("UpgradeToPetAnimation") != null, 1);
		Player.Frame();
		Assert.True(sparkle.renderer.enabled);
		Assert.Equal("MonsterCardEffect_1", SpriteName("MonsterCardEffect"));
		Player.Wait(0.5f);
		Assert.Equal(0, Pets.GetPlayerEggDataLength());
		Assert.Equal(1, Pets.GetPlayerPetDataLength());
		// The hatched pet keeps the egg's grade, and its row later shows level 1.
		Assert.Equal(grade, Pets.GetPetDataWithIndex(1).petGrade);
		Assert.Equal(0, Data.GetCoin());
		Player.Wait(1);
		Assert.Equal("Pet_" + grade, SpriteName("UpgradeToPetAnimation"));
		TapAndWait("UpgradeToPetAnimation");
		Assert.Null(GameObject.Find("UpgradeToPetAnimation"));
		Assert.Null(GameObject.Find("UpgradeEggItem0"));
		Assert.Equal("Lv.1", Text("UpgradePetItem0/ItemLevelText"));
		Assert.Equal("Dmg:" + Pets.GetPetDataPower(1, Pets.GetPetDataWithIndex(1).petID), Text("UpgradePetItem0/ItemPowerText"));
		Assert.Equal("Dmg:" + Pets.GetPetDataPower(2, Pets.GetPetDataWithIndex(1).petID), Text("UpgradePetItem0/ItemUpgradeTypeText"));
		Assert.Null(GameObject.Find("WarnningDialog"));
	}

	[Fact]
	public void ADrawFromThePetTabGivesOneEggRow()
	{
		// 50 elixir pays for exactly one draw. A draw made from the pet tab must still yield
		// exactly one egg row, not a duplicate.
		Open(0, 50);
		Press("PetTab");
		Press("petGachaItem/ItemBG");
		Yes();
		Player.Wait(1);
		TapAndWait("DrawNewEggAnimation");
		Press("EggTab");
		Assert.Equal(1, Count("UpgradeEggItem0"));
	}

	[Fact]
	public void FeedingWithoutMeatChangesNothing()
	{
		Pets.AddNewEggData();
		// With 50 meat the feed does nothing: the egg's food stays 0 and the meat stays 50.
		OpenEggTab(50, 0);
		TapAndWait("UpgradeEggItem0/FeedBtn");
		Assert.Equal(0, Pets.GetEggDataWithIndex(1).eggFood);
		Assert.StartsWith("0 / ", Text("UpgradeEggItem0/ItemEggFood"));
		Assert.Equal(50, Data.GetCoin());
	}

	[Fact]
	public void SellingAnEggPaysOneElixirAndRenumbersTheRows()
	{
		Pets.AddNewEggData();
		Pets.AddNewEggData();
		// Keeps the second egg's data, so that after the first egg is sold the remaining row can
		// be matched to it by its max food.
		PetData.SaveEggData second = Pets.GetEggDataWithIndex(2);
		OpenEggTab(0, 0);
		TapAndWait("UpgradeEggItem0/SellBtn");
		Assert.StartsWith("Do you want to Sell", Text("WarnningDescription"));
		Yes();
		Player.Wait(0.5f);
		// Selling an egg pays 1 elixir, and the second egg's row is renumbered to UpgradeEggItem0.
		Assert.Equal(1, Data.GetMoney());
		Assert.Equal(1, Pets.GetPlayerEggDataLength());
		Assert.Equal(second.eggMaxFood, Pets.GetEggDataWithIndex(1).eggMaxFood);
		Assert.Equal("0 / " + second.eggMaxFood, Text("UpgradeEggItem0/ItemEggFood"));
		Assert.Null(GameObject.Find("UpgradeEggItem1"));
	}

	[Fact]
	public void TheEggTutorialOpensTheTabAndDrawsTheFirstEggFree()
	{
		// Starts at tutorial step 101. Each later press or tap is expected to move it on by one,
		// from 102 to 105, and the draw at step 102 costs nothing.
		TutorialHandler.GetInstance().TutorialNextStep(101);
		Open(0, 0);
		Press("PetTab");
		Assert.Equal(10f, GameObject.Find("PetItemList").transform.position.x);
		Press("EggTab");
		Assert.Equal(102, Data.GetTutorialStatus());
		Press("eggGachaItem/ItemBG");
		Assert.Equal(103, Data.GetTutorialStatus());
		Assert.Equal(1, Pets.GetPlayerEggDataLength());
		Assert.Equal(0, Data.GetMoney());
		Player.Wait(1);
		TapAndWait("DrawNewEggAnimation");
		Assert.Equal(104, Data.GetTutorialStatus());
		Player.Wait(1.5f);
		Player.Tap("UpgradeCancel");
		Assert.Equal(105, Data.GetTutorialStatus());
	}
}
