// The host example: plays the engine's part of loading, looping and input for the game's scripts.
// Steps, run in order: intro FOLDER, open NAME, battle, tap PATH, drag PATH DY, wait SECONDS, dump.
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string server = (Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:8080").TrimEnd('/');
		API.GET_SERVER_TIME_API = server + "/ServerTime.php";
		API.GET_DAILY_LOGIN_API = server + "/DailyLogin.php";
		API.GET_CHECK_VERSION_API = server + "/CheckVersion.php";
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "intro": Intro(args[++i]); break;
				case "open": UIHandler.GetInstance().OpenPopup(args[++i]); Player.Frame(); break;
				case "battle": BattleScene.Make(0); new GameObject("ArmyAnimatorControllers").AddComponent<ArmyAnimatorControllers>(); break;
				case "tap": Player.Tap(args[++i]); break;
				case "drag": Player.Drag(args[++i], float.Parse(args[++i], CultureInfo.InvariantCulture)); break;
				case "wait": Player.Wait(float.Parse(args[++i], CultureInfo.InvariantCulture)); break;
				case "dump": Console.Write(Player.Dump()); break;
				default: Console.WriteLine("unknown step " + args[i]); return 1;
			}
			if (Player.LastUrl != null)
			{
				Console.WriteLine("browser opens " + Player.LastUrl);
				Player.LastUrl = null;
			}
		}
		// The engine saves PlayerPrefs when the game quits.
		PlayerPrefs.Save();
		return 0;
	}

	/// <summary>Plays the film in that Resources folder, as the intro scene does, until the next level loads.</summary>
	static void Intro(string folder)
	{
		GameObject film = new GameObject("IntroFilm");
		film.SetActive(false);
		film.AddComponent<MeshRenderer>();
		film.AddComponent<AudioSource>();
		PlayVideoImage video = film.AddComponent<PlayVideoImage>();
		video.imageFolderName = folder;
		video.MakeTexture = true;
		film.SetActive(true);
		film.audio.Play();
		Texture shown = null;
		while (Application.loadedLevelName != "GameScene" && Time.time < 60)
		{
			Player.Frame();
			if (film != null && film.renderer.material.mainTexture != shown)
			{
				shown = film.renderer.material.mainTexture;
				Console.WriteLine("frame " + shown.name + " at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
			}
		}
		Console.WriteLine("level " + Application.loadedLevelName + " loaded at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
	}
}

/// <summary>Plays the part of the army units' Animator controllers, which are engine assets: a unit
/// starts in ArmySpawn and, when that clip ends or a bool changes, goes to the state its bools
/// name.</summary>
class ArmyAnimatorControllers : MonoBehaviour
{
	void Update()
	{
		foreach (string tag in new[] { "RangeArmy", "MeleeArmy" })
			foreach (GameObject unit in GameObject.FindGameObjectsWithTag(tag))
			{
				Animator animator = unit.GetComponent<Animator>();
				AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
				string next = animator.GetBool("Death") ? "ArmyDeath" : animator.GetBool("Win") ? "ArmyWin"
					: animator.GetBool("Attack") ? "ArmyAttack" : animator.GetBool("JumpAttack") ? "ArmyIsJumping" : "ArmyWalk";
				if (state.IsName("Base.")) animator.Play("ArmySpawn");
				else if (state.IsName("Base.ArmySpawn") ? state.normalizedTime >= 1 : !state.IsName("Base." + next)) animator.Play(next);
			}
	}
}
