/*
 * Checks the album popup for a player with saved boss ages in themes 1, 2 and 7. Open saves the
 * ages, opens the popup and runs half a second of frames. Each test then reads cards by object
 * path, or taps and drags through Player.
 */
using UnityEngine;
using Xunit;

public class AlbumTests : GameTest
{
	static void Open()
	{
		// A player's progress: bosses caught in themes 1, 2 and 7.
		PlayerPrefs.SetInt("BossAge1", 85);
		PlayerPrefs.SetInt("BossAge2", 30);
		PlayerPrefs.SetInt("BossAge7", 10);
		UIHandler.GetInstance().OpenPopup("album");
		Player.Wait(0.5f);
	}

	/// <summary>
	/// Counts the filled chicken slots out of five. The ages that Open saves, 85, 30 and 10, give
	/// 5, 2 and 1.
	/// </summary>
	static int Chickens(string card)
	{
		int n = 0;
		for (int i = 1; i <= 5; i++) if (SpriteName(card + "/Chicken" + i) == "MonsterCard_4") n++;
		return n;
	}

	static bool Drawn(string card) { return GameObject.Find(card + "/MonsterCard").renderer.enabled; }

	[Fact]
	public void ShowsOneCardPerThemeLockedOrWithItsAgeDescriptionAndChickens()
	{
		Open();
		Assert.Equal(-1.5f, GameObject.Find("AlbumPopup").transform.position.y);
		// There are eight items, one per theme, so item n shows theme n+1. Item 2 is theme 3,
		// which has no saved age, so it shows as locked with a black card.
		Assert.NotNull(GameObject.Find("AlbumItem7"));
		Assert.Null(GameObject.Find("AlbumItem8"));
		Assert.Equal("AGE 85M", Text("AlbumItem0/MonsterAge"));
		Assert.Equal("A moss giant from the old forest.", Text("AlbumItem0/MonsterDescription1"));
		Assert.Equal("It sleeps under the roots.", Text("AlbumItem0/MonsterDescription2"));
		Assert.Equal("Monster1", SpriteName("AlbumItem0/MonsterCard"));
		Assert.Equal(5, Chickens("AlbumItem0"));
		Assert.Equal(2, Chickens("AlbumItem1"));
		Assert.Equal(1, Chickens("AlbumItem6"));
		Assert.Equal("AGE --- M", Text("AlbumItem2/MonsterAge"));
		Assert.Equal("----------", Text("AlbumItem2/MonsterDescription1"));
		Assert.Equal(0f, GameObject.Find("AlbumItem2/MonsterCard").GetComponent<SpriteRenderer>().color.r);
		Assert.Equal(-1.3f, GameObject.Find("AlbumItem2").transform.position.x, 3);
		Assert.Equal(1.3f, GameObject.Find("AlbumItem3").transform.position.x, 3);
		// Item 5 is still in view and drawn, while item 6 below it is not.
		Assert.True(Drawn("AlbumItem5"));
		Assert.False(Drawn("AlbumItem6"));
	}

	[Fact]
	public void DraggingScrollsWithinItsBoundsAndDrawsTheCardsInView()
	{
		Open();
		// Drag moves the pointer up by dy over five held frames. The list goes from 1.5 to 5.5,
		// and larger drags stop at the bounds 8.5 and 1.5.
		Player.Drag("AlbumItemList", 4);
		Assert.Equal(5.5f, GameObject.Find("AlbumItemList").transform.position.y, 3);
		Assert.True(Drawn("AlbumItem6"));
		Assert.False(Drawn("AlbumItem0"));
		Player.Drag("AlbumItemList", 20);
		Assert.Equal(8.5f, GameObject.Find("AlbumItemList").transform.position.y, 3);
		Player.Drag("AlbumItemList", -30);
		Assert.Equal(1.5f, GameObject.Find("AlbumItemList").transform.position.y, 3);
		Assert.True(Drawn("AlbumItem0"));
		Assert.False(Drawn("AlbumItem6"));
	}

	[Fact]
	public void AnUnlockedCardOpensItsPreviewUntilTheNextTapThenCancelCloses()
	{
		Open();
		Player.Tap("AlbumItem2");
		Player.Wait(0.5f);
		Assert.Null(GameObject.Find("AlbumAnimationCard(Clone)"));

		Player.Tap("AlbumItem1");
		Player.Wait(0.5f);
		Assert.Equal("AGE 30M", Text("AlbumAnimationCard(Clone)/MonsterAge"));
		Assert.Equal(1f, GameObject.Find("AlbumAnimationCard(Clone)").transform.localScale.x);
		Assert.Equal(0.5f, GameObject.Find("AlbumCancel").GetComponent<SpriteRenderer>().color.r);

		// The first cancel tap closes only the preview and restores the button colour. The second
		// closes the popup itself.
		Player.Tap("AlbumCancel");
		Player.Wait(0.5f);
		Assert.Null(GameObject.Find("AlbumAnimationCard(Clone)"));
		Assert.NotNull(GameObject.Find("AlbumPopup"));
		Assert.Equal(1f, GameObject.Find("AlbumCancel").GetComponent<SpriteRenderer>().color.r);

		Player.Tap("AlbumCancel");
		Player.Wait(0.5f);
		Assert.Null(GameObject.Find("AlbumPopup"));
		Assert.Null(UIHandler.GetInstance().popup);
		Assert.False(IADBannerHandler.GetInstance().isShowing);
	}

	[Fact]
	public void AfterScrollingAHeldTapOpensACardThatCameIntoView()
	{
		Open();
		Player.Drag("AlbumItemList", 4);
		// A drag of 0 is a press held for six frames and released on a seventh. It still counts as
		// a tap on item 6, which the first drag brought into view.
		Player.Drag("AlbumItem6", 0);
		Player.Wait(0.5f);
		Assert.Equal("AGE 10M", Text("AlbumAnimationCard(Clone)/MonsterAge"));
	}
}
