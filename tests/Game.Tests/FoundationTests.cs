/*
 * Tests three parts of the game's foundation by running frames through Player: the intro film that
 * steps through image frames and then loads the game scene, the API coroutines that fetch JSON
 * from a game server on loopback, and the button bounce animation. Each class inherits GameTest,
 * so every test starts from an empty scene, time 0 and no saved data. The server tests share one
 * ServerFixture per class and re-point the API addresses in their constructor, because one test
 * redirects them to a port where nothing is listening.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class IntroFilmTests : GameTest
{
	/// <summary>
	/// Builds the object inactive so that every component and both PlayVideoImage fields are set
	/// before activation. Activating last means the component sees folder "Intro" and the chosen
	/// MakeTexture value from the start.
	/// </summary>
	static GameObject Film(bool makeTexture)
	{
		GameObject film = new GameObject("IntroFilm");
		film.SetActive(false);
		film.AddComponent<MeshRenderer>();
		film.AddComponent<AudioSource>();
		PlayVideoImage video = film.AddComponent<PlayVideoImage>();
		video.imageFolderName = "Intro";
		video.MakeTexture = makeTexture;
		film.SetActive(true);
		return film;
	}

	[Fact]
	public void ShowsEveryFrameInNameOrderThenLoadsTheGameOnceTheSoundIsSilent()
	{
		GameObject film = Film(true);
		film.audio.Play();
		PlayVideoImage video = film.GetComponent<PlayVideoImage>();
		List<string> shown = new List<string>();
		// Runs until the scene switches, or until a three-second guard in case it never does. A
		// texture name is recorded only when it differs from the last one recorded, so a picture
		// held over several frames counts once. The null check on film is needed because loading
		// the scene destroys the object partway through the loop.
		while (Application.loadedLevelName != "GameScene" && Time.time < 3)
		{
			Player.Frame();
			Texture t = film != null ? film.renderer.material.mainTexture : null;
			if (t != null && (shown.Count == 0 || shown[shown.Count - 1] != t.name)) shown.Add(t.name);
		}
		Assert.Equal(new[] { "Intro_01", "Intro_02", "Intro_03" }, shown);
		Assert.Equal(0.0326f, video.PictureRateInSeconds);
		// The scene switch must land in a narrow window around one second of game time, and the
		// film object must be gone afterwards.
		Assert.InRange(Time.time, 0.99f, 1.05f);
		Assert.True(film == null);
	}

	[Fact]
	public void WithoutMakeTextureTheFramesAreCountedButNotShown()
	{
		GameObject film = Film(false);
		// With MakeTexture off, the material never gets a texture, yet the scene still switches
		// between 0.08 and 0.12 seconds, so the frames are still stepped through without being
		// shown.
		Player.Wait(0.08f);
		Assert.Null(film.renderer.material.mainTexture);
		Assert.Equal("", Application.loadedLevelName);
		Player.Wait(0.04f);
		Assert.Equal("GameScene", Application.loadedLevelName);
	}
}

public class GameServerCallTests : GameTest, IClassFixture<ServerFixture>
{
	readonly ServerFixture server;
	public GameServerCallTests(ServerFixture server)
	{
		this.server = server;
		// The fixture is shared by the whole class, so re-pointing here undoes the port change
		// made by the nothing-listening test.
		ServerFixture.Point("http://127.0.0.1:" + server.Server.Port);
	}

	/// <summary>
	/// Hosts the coroutine on a fresh API component and runs frames until its callback fires or the
	/// time runs out. The called flag tells a null reply apart from no reply at all.
	/// </summary>
	static JSONNode Call(System.Func<API.MyDelegate, System.Collections.IEnumerator> call, float seconds, out bool called)
	{
		JSONNode reply = null;
		bool got = false;
		API host = new GameObject("Host").AddComponent<API>();
		host.StartCoroutine(call(n => { reply = n; got = true; }));
		WaitUntil(() => got, seconds);
		called = got;
		return reply;
	}

	[Fact]
	public void VersionAndTimeRepliesComeFromTheServer()
	{
		Assert.Equal("1.3.0", (string)Call(API.CheckAppVersion, 1, out _)["version"]);
		string time = Call(API.GetServerTime, 1, out _)["serverTime"];
		Assert.StartsWith(System.DateTime.UtcNow.ToString("yyyy-MM-dd"), time);
	}

	[Fact]
	public void WithNothingListeningTheCallbackGetsNullAfterFiveSeconds()
	{
		// Binding to port 0 and stopping at once yields a loopback port that has nothing listening
		// at that moment.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		ServerFixture.Point("http://127.0.0.1:" + port);
		// No callback is expected within 4.9 seconds. After the clock is reset, one is expected by
		// 5.2 seconds carrying a null reply, so the give-up point lies between those bounds.
		Call(API.GetDailyLogin, 4.9f, out bool early);
		Assert.False(early);
		Player.Reset();
		JSONNode reply = Call(API.GetServerTime, 5.2f, out bool called);
		Assert.True(called);
		Assert.Null(reply);
	}
}

public class ButtonBounceTests : GameTest
{
	[Fact]
	public void RisesDipsAndSettlesThenRunsTheCallbackOnce()
	{
		GameObject button = new GameObject("Btn");
		ButtonAnimation animation = button.AddComponent<ButtonAnimation>();
		int calls = 0;
		float peak = 0, low = 9;
		// With scale 1.5, the test expects a rise to 1.7, a dip to 1.4 and a settle at 1.5. The
		// low is tracked only once the peak has passed 1.6; otherwise the starting scale of 1
		// would be taken as the dip.
		animation.playAnimation(button, 1.5f, () => calls++);
		for (int i = 0; i < 60; i++)
		{
			Player.Frame();
			peak = System.Math.Max(peak, button.transform.localScale.x);
			if (peak > 1.6f) low = System.Math.Min(low, button.transform.localScale.x);
		}
		Assert.Equal(1.7f, peak, 3);
		Assert.Equal(1.4f, low, 3);
		Assert.Equal(1.5f, button.transform.localScale.x, 3);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void OverloadsWithoutAScaleReuseTheLastOneAndMayHaveNoCallback()
	{
		GameObject button = new GameObject("Btn");
		ButtonAnimation animation = button.AddComponent<ButtonAnimation>();
		animation.btnScale = 0.8f;
		int calls = 0;
		// This overload takes no scale, so it falls back to the btnScale of 0.8 set just before.
		// The later call passes no callback, and the count must stay at one.
		animation.playAnimation(button, () => calls++);
		Player.Wait(1);
		Assert.Equal(1, calls);
		animation.playAnimation(button);
		Player.Frame();
		Assert.True(button.transform.localScale.x > 0.8f);
		Player.Wait(1);
		Assert.Equal(0.8f, button.transform.localScale.x, 3);
		Assert.Equal(1, calls);
	}
}
