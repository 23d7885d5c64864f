using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, time 0 and no saved data.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Player.Reset();
		PlayerPrefs.DeleteAll();
		GameData.GetInstance().isShowingDailyLoginPopup = false;
		// A new run makes the pet skill afresh from the saved selected pet.
		typeof(PetSkillData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	protected static string Text(string path) { return GameObject.Find(path).GetComponent<TextMesh>().text; }

	protected static string SpriteName(string path)
	{
		Sprite sprite = GameObject.Find(path).GetComponent<SpriteRenderer>().sprite;
		return sprite == null ? null : sprite.name;
	}

	/// <summary>How many objects of that name the scene holds.</summary>
	protected static int Count(string name)
	{
		return Array.FindAll(Player.Dump().Split('\n'), line => line.TrimStart().StartsWith(name + " ")).Length;
	}

	/// <summary>Runs frames until the condition holds, at most that much game time.</summary>
	protected static void WaitUntil(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds / Player.FrameTime && !condition(); i++) Player.Frame();
	}
}

/// <summary>The game server stand-in, started in-process on a free port and pointed at by API.</summary>
public class ServerFixture : IDisposable
{
	public readonly GameServer Server = new GameServer();

	public ServerFixture()
	{
		Server.Start(0);
		Point("http://127.0.0.1:" + Server.Port);
	}

	public static void Point(string address)
	{
		API.GET_SERVER_TIME_API = address + "/dev/API/ServerTime.php";
		API.GET_DAILY_LOGIN_API = address + "/dev/API/DailyLogin.php";
		API.GET_CHECK_VERSION_API = address + "/dev/API/CheckVersion.php";
	}

	public void Dispose() { Server.Stop(); }
}
