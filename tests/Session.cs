// Runs the start as a player would, in this process: a fresh engine, prefs in a file of the test's own, and
// the start's commands; what the engine logged comes back as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Start;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public sealed class Session
	{
		readonly StringWriter log = new StringWriter();

		/// <summary>Boots the start in the scene; prefs come from prefsFile (a new empty file if null).</summary>
		public Session(string scene = SceneNames.menuScene, string prefsFile = null)
		{
			if (prefsFile == null)
			{
				prefsFile = Path.GetTempFileName();
				File.Delete(prefsFile);
			}
			PrefsFile = prefsFile;
			// A new player process: the game's static state starts over as it would.
			ResetStatics();
			PlayerPrefs.FilePath = prefsFile;
			Debug.log = log;
			Launcher.Boot(scene);
		}

		static List<KeyValuePair<FieldInfo, object>> pristine;
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// The game's static state as it stood before any game code ran, given back to each session.
		static void ResetStatics()
		{
			Assembly[] assemblies = { typeof(GameController).Assembly, typeof(SteamLinkHook).Assembly };
			if (pristine == null)
				pristine = assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters)
					.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					.Where(f => !f.IsLiteral && !f.IsInitOnly)
					.Select(f => new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null), assemblies))).ToList();
			foreach (var kv in pristine) kv.Key.SetValue(null, Copy(kv.Value, assemblies));
			SteamLinkHook.ownedForTests.Clear();
		}

		// A plain object of the game's (a cached option or counter) is copied so its caching starts over.
		static object Copy(object v, Assembly[] assemblies)
		{
			return v == null || v is UnityEngine.Object || !assemblies.Contains(v.GetType().Assembly) || v.GetType().IsValueType ? v : memberwiseClone.Invoke(v, null);
		}

		public string PrefsFile { get; private set; }
		public string Log { get { return log.ToString(); } }

		/// <summary>Runs the commands and returns what was logged meanwhile.</summary>
		public string Do(params string[] commands)
		{
			int from = log.GetStringBuilder().Length;
			foreach (string c in commands) Commands.Execute(c);
			return log.ToString().Substring(from);
		}

		/// <summary>What `show` prints now.</summary>
		public string Show() { return Do("show"); }
	}
}
