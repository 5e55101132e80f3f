// Stand-in for the Unity engine (not rebuilt): Application, Time, Debug, Screen, PlayerPrefs and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		static string data;
		/// <summary>
		/// The platform is always LinuxPlayer and isEditor always false here, whatever machine runs
		/// the code, unlike Unity, which reports the platform it actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		/// <summary>
		/// This is always false in this stub. In Unity it is true while a level is loading.
		/// </summary>
		public static bool isLoadingLevel { get { return false; } }

		/// <summary>The Assets folder: the GAME_ASSETS setting, else the nearest Assets folder above the program or the working folder.</summary>
		public static string dataPath
		{
			get
			{
				if (data != null) return data;
				string set = Environment.GetEnvironmentVariable("GAME_ASSETS");
				if (!string.IsNullOrEmpty(set)) return data = set;
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) return data = Path.Combine(d.FullName, "Assets");
				return data = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
			}
			set { data = value; }
		}
		public static string persistentDataPath { get { return Path.GetDirectoryName(PlayerPrefs.FilePath); } }

		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestLevel(name); return new AsyncOperation(); }
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			PlayerPrefs.Save();
			Engine.quitRequested = true;
		}
		/// <summary>
		/// This only logs the address. Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	/// <summary>
	/// Every operation here reports itself as done with progress 1 as soon as it exists. Unity
	/// reports the real loading progress.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : unscaledDelta * timeScale; } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get; internal set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
		public static int frameCount { get; private set; }
		static float levelStart, unscaledDelta;
		internal static bool inFixed;

		internal static void BeginFrame()
		{
			unscaledDelta = Engine.FrameTime;
			frameCount++;
			realtimeSinceStartup += unscaledDelta;
			time += unscaledDelta * timeScale;
		}
		internal static void LevelLoaded() { levelStart = time; }
		internal static void Reset() { time = fixedTime = realtimeSinceStartup = levelStart = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
	}

	public static class Debug
	{
		/// <summary>Where the log goes; the console by default.</summary>
		public static TextWriter log = Console.Out;
		public static void Log(object message) { log.WriteLine(message); }
		/// <summary>
		/// The context object is ignored. Unity uses it to highlight that object in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { log.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { log.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		/// <summary>
		/// These drawing calls and Break do nothing here. Unity draws the lines in the editor's
		/// scene view, and Break pauses the editor.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void Break() { }
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height are plain settable values that start at 1280 by 720. Unity reports the
		/// real window size.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
	}

	/// <summary>Kept in the file at FilePath (the PLAYERPREFS setting, else PlayerPrefs.txt in the working folder), saved on Save and on Quit.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file;

		public static string FilePath
		{
			get { return file ?? (file = Path.GetFullPath(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt")); }
			set { file = value; values = null; }
		}
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		/// <summary>Drops what is in memory; the next read loads the file again.</summary>
		public static void Reload() { values = null; }
		public static void Save()
		{
			if (values == null) return;
			string dir = Path.GetDirectoryName(FilePath);
			if (dir != "") Directory.CreateDirectory(dir);
			File.WriteAllLines(FilePath, values.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value; }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	/// <summary>Text files under Assets/Resources are TextAssets; prefabs are the ones the start registered.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();
		static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		/// <summary>
		/// Only prefabs registered in Engine.prefabs and text files read as TextAssets can be found
		/// here; any other requested type gives null. Unity loads any asset type.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			if (Engine.prefabs.TryGetValue(path, out GameObject prefab) && type.IsAssignableFrom(typeof(GameObject))) return prefab;
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			if (texts.TryGetValue(path, out TextAsset cached)) return cached;
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
			return file == null ? null : texts[path] = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
		}
		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(Root, path);
			if (!type.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f)
				.Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), typeof(TextAsset))).ToArray();
		}
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
	}
}
