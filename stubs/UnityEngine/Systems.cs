// Stand-in for Unity's engine services (Time, Input, Debug, Application, Resources, PlayerPrefs,
// WWW, WaitForSeconds): only the members the game's scripts call. Resources reads the files under
// every folder named Resources beside the running program; prefabs use the plain text format of
// the project's design notes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)now; } }
	}

	public static class Input
	{
		internal static bool down, held, up;
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 ever reads as pressed here. Unity reports the other mouse buttons too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static void OpenURL(string url) { Player.LastUrl = url; }
		/// <summary>Empties the scene at the end of the frame and names the new level.</summary>
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			// No scene is loaded here: the roots are destroyed and only the level name changes, so
			// the new level is empty. Unity builds the named scene instead.
			foreach (GameObject go in Scene.roots) Object.Destroy(go);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>An HTTP GET started at once; a coroutine that yields it goes on when it is done.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		public string text { get; private set; }
		public string error { get; private set; }

		public WWW(string url) { task = Fetch(url); }

		async Task Fetch(string url)
		{
			try
			{
				HttpResponseMessage reply = await client.GetAsync(url).ConfigureAwait(false);
				text = await reply.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		internal void Wait() { task.Wait(); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static string[] folders;

		static string[] Folders()
		{
			return folders ?? (folders = Directory.GetDirectories(AppContext.BaseDirectory, "Resources", SearchOption.AllDirectories));
		}

		static string Find(string path)
		{
			foreach (string dir in Folders())
			{
				string full = Path.Combine(dir, path);
				string folder = Path.GetDirectoryName(full);
				if (!Directory.Exists(folder)) continue;
				foreach (string file in Directory.GetFiles(folder, Path.GetFileName(full) + ".*"))
					if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full)) return file;
			}
			return null;
		}

		public static Object Load(string path) { return Load(path, null); }

		public static Object Load(string path, Type type)
		{
			string file = Find(path);
			return file == null ? null : Asset(file, type);
		}

		static Object Asset(string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			string ext = Path.GetExtension(file).ToLowerInvariant();
			Object asset;
			if (ext == ".prefab")
			{
				if (!prefabs.TryGetValue(file, out GameObject prefab)) prefabs[file] = prefab = Prefab.Parse(File.ReadAllText(file));
				asset = prefab;
			}
			else if (ext == ".xml") asset = new TextAsset { text = File.ReadAllText(file) };
			else if (type == typeof(Sprite)) asset = new Sprite();
			else if (type == typeof(AudioClip)) asset = new AudioClip();
			else asset = new Texture();
			if (type != null && !type.IsInstanceOfType(asset)) return null;
			asset.name = name;
			return asset;
		}

		public static Object[] LoadAll(string path, Type type)
		{
			List<string> files = new List<string>();
			foreach (string dir in Folders())
				if (Directory.Exists(Path.Combine(dir, path))) files.AddRange(Directory.GetFiles(Path.Combine(dir, path)));
			files.Sort((a, b) => string.CompareOrdinal(Path.GetFileName(a), Path.GetFileName(b)));
			List<Object> assets = new List<Object>();
			foreach (string file in files)
			{
				Object asset = Asset(file, type);
				if (asset != null) assets.Add(asset);
			}
			return assets.ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
		}
	}

	/// <summary>Kept in memory; Save writes PlayerPrefs.txt in the working directory, read back at first use.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (File.Exists(FileName))
				foreach (string line in File.ReadAllLines(FileName))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			return values;
		}

		public static void SetInt(string key, int value) { Values()[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values()[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values()[key] = value; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values().TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			return Values().TryGetValue(key, out string s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values().TryGetValue(key, out string s) ? s : defaultValue;
		}

		public static void DeleteAll() { values = new Dictionary<string, string>(); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values()) lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(FileName, lines);
		}
	}
}
