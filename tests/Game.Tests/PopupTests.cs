/*
 * Tests the popups opened through UIHandler or instantiated from their prefab: the confirmation
 * dialog, settings, share and daily login. Most tests wait half a second after opening or tapping,
 * so the open and close animations finish before anything is checked. DailyLoginTests shares a
 * ServerFixture, expects the slots to reflect its reply, and sets the login day through the last
 * login date and day number saved in PlayerPrefs.
 */
using System;
using Facebook;
using UnityEngine;
using Xunit;

public class ConfirmationDialogTests : GameTest
{
	static GameObject Dialog()
	{
		// Instantiates the dialog straight from its prefab, without going through UIHandler.
		return (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/UIPopup/WarnningDialog"));
	}

	[Fact]
	public void GrowsInThenYesBouncesRunsItsCallbackAndCloses()
	{
		GameObject dialog = Dialog();
		int yes = 0, no = 0;
		// The counters show that SetDialogData takes the No callback before the Yes callback.
		dialog.GetComponent<WarnningDialog>().SetDialogData("Sure?", () => no++, () => yes++);
		Player.Wait(0.5f);
		Assert.Equal(0.9f, dialog.transform.localScale.x);
		Assert.Equal("Sure?", Text("WarnningDescription"));
		// The Yes callback does not run on the tap itself. It runs only after the half-second
		// wait, when the dialog has closed.
		Player.Tap("YesBtn");
		Assert.Equal(0, yes);
		Player.Wait(0.5f);
		Assert.Equal(1, yes);
		Assert.Equal(0, no);
		Assert.True(dialog == null);
	}

	[Fact]
	public void NoWithoutACallbackOnlyCloses()
	{
		GameObject dialog = Dialog();
		int yes = 0;
		// With a single callback passed, that callback is the Yes one, so tapping No must leave it
		// uncalled.
		dialog.GetComponent<WarnningDialog>().SetDialogData("Sure?", () => yes++);
		Player.Wait(0.5f);
		Player.Tap("NoBtn");
		Player.Wait(0.5f);
		Assert.True(dialog == null);
		Assert.Equal(0, yes);
	}

	[Fact]
	public void TapsAreIgnoredWhileTheDailyLoginPopupShows()
	{
		GameObject dialog = Dialog();
		dialog.GetComponent<WarnningDialog>().SetDialogData("Sure?", null);
		// The flag is set after the dialog opens. While it is true the dialog ignores taps, so the
		// dialog is still there after Yes.
		GameData.GetInstance().isShowingDailyLoginPopup = true;
		Player.Wait(0.5f);
		Player.Tap("YesBtn");
		Player.Wait(0.5f);
		Assert.False(dialog == null);
	}
}

public class SettingsTests : GameTest
{
	[Fact]
	public void ButtonsShowAndFlipTheSavedSoundState()
	{
		// The saved music status of true goes with the MusicOff sprite and with music not playing.
		// After the flip, false goes with MusicOn and the music playing.
		GameData.GetInstance().SaveBGMusicStatus(true);
		UIHandler.GetInstance().OpenPopup("setting");
		Player.Wait(0.5f);
		Assert.Equal("Setting_MusicOff", SpriteName("MusicBtn"));
		Assert.Equal("Setting_SoundOn", SpriteName("FXBtn"));
		Assert.True(IADBannerHandler.GetInstance().isShowing);

		Player.Tap("MusicBtn");
		Player.Wait(0.5f);
		Assert.Equal("Setting_MusicOn", SpriteName("MusicBtn"));
		Assert.False(GameData.GetInstance().getBGMusicStatus());
		Assert.True(BGMusic.getInstance().audio.isPlaying);

		Player.Tap("MusicBtn");
		// Both buttons are tapped before a single wait, and each flips once: music goes back to
		// true and silent, and the FX status ends true with the SoundOff sprite.
		Player.Tap("FXBtn");
		Player.Wait(0.5f);
		Assert.True(GameData.GetInstance().getBGMusicStatus());
		Assert.False(BGMusic.getInstance().audio.isPlaying);
		Assert.Equal("Setting_SoundOff", SpriteName("FXBtn"));
		Assert.True(GameData.GetInstance().getFXSoundStatus());
	}

	[Fact]
	public void RateOpensTheStorePageAndCancelClosesAndHidesTheBanner()
	{
		UIHandler.GetInstance().OpenPopup("setting");
		Player.Wait(0.5f);
		Player.Tap("RateBtn");
		Player.Wait(0.5f);
		Assert.StartsWith("https://play.google.com/store/apps/details", Player.LastUrl);
		// Cancel must close the popup, clear UIHandler's popup reference and hide the banner that
		// opening showed.
		Player.Tap("CancelBtn");
		Player.Wait(0.5f);
		Assert.Null(GameObject.Find("SettingPopup"));
		Assert.Null(UIHandler.GetInstance().popup);
		Assert.False(IADBannerHandler.GetInstance().isShowing);
	}

	[Fact]
	public void HistoryShowsTheVersionDialogWithTouchOffUntilItsYes()
	{
		UIHandler.GetInstance().OpenPopup("setting");
		Player.Wait(0.5f);
		Player.Tap("HistoryBtn");
		Player.Wait(0.5f);
		// History replaces the settings popup with the version dialog, and touch stays off until
		// that dialog's Yes is tapped.
		Assert.Null(GameObject.Find("SettingPopup"));
		Assert.StartsWith("Ver 1.3.0", Text("WarnningDialog/WarnningDescription"));
		Assert.False(TouchController.GetInstance().canTouch);
		Player.Tap("WarnningDialog/YesBtn");
		Player.Wait(0.5f);
		Assert.Null(GameObject.Find("WarnningDialog"));
		Assert.True(TouchController.GetInstance().canTouch);
	}
}

public class ShareTests : GameTest
{
	[Fact]
	public void SlidesUpThenSharesThroughFacebookAndCancelCloses()
	{
		UIHandler.GetInstance().OpenPopup("share");
		Player.Frame();
		// One frame after opening, the popup sits below its resting y of -1.5, and it slides up to
		// that y within half a second.
		Assert.True(GameObject.Find("SharePopup").transform.position.y < -1.5f);
		Player.Wait(0.5f);
		Assert.Equal(-1.5f, GameObject.Find("SharePopup").transform.position.y);
		// Counts the shared posts before the tap, so the check does not depend on posts left by
		// earlier tests.
		int shared = FB.SharedPosts.Count;
		Player.Tap("ShareBtn");
		Player.Wait(0.5f);
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(shared + 1, FB.SharedPosts.Count);
		Player.Tap("ShareCancel");
		Player.Wait(0.5f);
		Assert.Null(GameObject.Find("SharePopup"));
		Assert.False(IADBannerHandler.GetInstance().isShowing);
	}
}

public class DailyLoginTests : GameTest, IClassFixture<ServerFixture>
{
	readonly ServerFixture server;
	public DailyLoginTests(ServerFixture server)
	{
		this.server = server;
		// Re-points the API because NothingOpensWithoutAReply redirects it to port 1, and the
		// fixture is shared by the whole class.
		ServerFixture.Point("http://127.0.0.1:" + server.Server.Port);
	}

	static void LastLogin(int daysAgo, int day)
	{
		// Saves the last login as the date a given number of days before today, in yyyy-MM-dd
		// form, along with the saved day number.
		PlayerPrefs.SetString("LastLoginDate", DateTime.Now.Date.AddDays(-daysAgo).ToString("yyyy-MM-dd"));
		PlayerPrefs.SetInt("DailyLoginDay", day);
	}

	[Fact]
	public void SlotsShowTheServersRewardsAndTheDaysStatusThenYesCloses()
	{
		// A last login yesterday on day 2 makes today day 3. Days 1 and 2 show Collected, day 3
		// shows Collect and later days show Lock.
		LastLogin(1, 2);
		UIHandler.GetInstance().OpenPopup("dailyLogin");
		Player.Wait(0.5f);
		Assert.True(GameData.GetInstance().isShowingDailyLoginPopup);
		Assert.Equal("UI_DailyLogin_5", SpriteName("day1Image"));
		Assert.Equal("UI_DailyLogin_7", SpriteName("day3Image"));
		Assert.Equal("x1000", Text("day4Amount"));
		Assert.Equal(new[] { "Collected", "Collected", "Collect", "Lock", "Lock" },
			Array.ConvertAll(new[] { 1, 2, 3, 4, 5 }, d => Text("day" + d + "StatusText")));
		Assert.Equal("UI_DailyLogin_10", SpriteName("day2StatusBG"));
		Assert.Equal("UI_DailyLogin_8", SpriteName("day3StatusBG"));
		Assert.Equal("UI_DailyLogin_9", SpriteName("day4StatusBG"));
		Player.Tap("DailyLoginPopup/YesBtn");
		Assert.False(GameData.GetInstance().isShowingDailyLoginPopup);
		Player.Wait(0.5f);
		Assert.Null(GameObject.Find("DailyLoginPopup"));
	}

	[Fact]
	public void TheDayIsKeptOnTheSameDateAddsOneTheNextAndRestartsAfterAGap()
	{
		LastLogin(0, 3);
		// The same date keeps day 3. Yesterday advances it to 4, and a repeated call still gives
		// 4. A two-day gap resets it to 1.
		Assert.Equal(3, GameData.GetInstance().GetDailyLoginCurrentDay());
		LastLogin(1, 3);
		Assert.Equal(4, GameData.GetInstance().GetDailyLoginCurrentDay());
		Assert.Equal(4, GameData.GetInstance().GetDailyLoginCurrentDay());
		LastLogin(2, 3);
		Assert.Equal(1, GameData.GetInstance().GetDailyLoginCurrentDay());
	}

	[Fact]
	public void FromDayFiveOnTheLastSlotIsTheOneToCollect()
	{
		// A last login yesterday on day 6 gives day 7, beyond the five slots, so slot 4 reads
		// Collected and slot 5 Collect.
		LastLogin(1, 6);
		UIHandler.GetInstance().OpenPopup("dailyLogin");
		Player.Wait(0.5f);
		Assert.Equal("Collected", Text("day4StatusText"));
		Assert.Equal("Collect", Text("day5StatusText"));
	}

	[Fact]
	public void NothingOpensWithoutAReply()
	{
		ServerFixture.Point("http://127.0.0.1:1");
		UIHandler.GetInstance().OpenPopup("dailyLogin");
		// Nothing listens on port 1, so six seconds on neither the popup nor UIHandler's popup
		// reference exists.
		Player.Wait(6);
		Assert.Null(GameObject.Find("DailyLoginPopup"));
		Assert.Null(UIHandler.GetInstance().popup);
	}
}
