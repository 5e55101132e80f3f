// Runs the start as a player would, in this process: a fresh engine, prefs in a file of the test's own, and
// the start's commands; what the engine logged comes back as text.
using System.IO;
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
			PlayerPrefs.FilePath = prefsFile;
			Debug.log = log;
			Launcher.Boot(scene);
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
