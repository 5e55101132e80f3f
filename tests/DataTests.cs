// The data the game reads and keeps: map files, level cube data and settings and counters in PlayerPrefs.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class DataTests
	{
		/// <summary>
		/// Builds a map text of 63 header lines, all "0" except two, followed by one object block
		/// between OBJ and END. It then checks which header fields fall back to defaults and how
		/// the object's raw numbers are read.
		/// </summary>
		[Fact]
		public void MapFileHeaderDefaultsAndObjectsAreRead()
		{
			new Session();
			string[] header = Enumerable.Repeat("0", 63).ToArray();
			header[18] = "1500";   // first star threshold; the others are 0 and take their defaults
			header[26] = "6";      // level flavor: checkpoints
			string text = string.Join("\n", header) + "\nOBJ\n0\n90\n0\n64\n3200\n-32\n0\n853\n0\n\n\n0\n0\n0\n0\nfalse\n0\n0\n0\nEND\n";
			Level level = new GameObject("reader").AddComponent<LevelReader>().ReadLevelFromText(text);

			// The header gave 0 for this field, so 15000 is the value the reader supplies for it.
			// Likewise, after the given 1500 the other four star thresholds come out as 4000,
			// 8000, 16000 and 32000.
			Assert.Equal(15000, level.farClipPlaneDist);
			Assert.Equal(new[] { 1500, 4000, 8000, 16000, 32000 }, level.points_for_stars);
			Assert.Equal(LevelFlavor.CHECKPOINTS, level.level_flavor);
			LevelObject obj = Assert.Single(level.levelObjects);
			// 853 is the ninth line after OBJ.
			Assert.Equal(853, obj.skill12);
			Assert.Equal(new Vector3(2, 100, -1), obj.position);
		}

		[Fact]
		public void MapNumbersReadAlikeInAnyLocaleAndAMapWithFogTurnsItOn()
		{
			new Session();
			CultureInfo culture = CultureInfo.CurrentCulture;
			// German formatting uses a comma as the decimal separator. Reading "2400.5" and "64.5"
			// as 2400.5 and 64.5 under this culture therefore shows the reader parses numbers
			// independently of the current culture.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				string[] header = Enumerable.Repeat("0", 63).ToArray();
				header[5] = "2400.5";  // fog end distance: fog is on
				// A crab platform at x 64.5, speed 1.5, radius 2.5
				string text = string.Join("\n", header) + "\nOBJ\n0\n0\n0\n64.5\n3200\n-32\n0\n601\n0\n1.5\n2.5\n0\n0\n0\n0\nfalse\n0\n0\n0\nEND\n";
				Level level = LevelReader.Singleton.ReadLevelFromText(text);
				Assert.Equal(2400.5f, level.fogDistance.y);
				Assert.Equal(64.5f, level.levelObjects[0].originalPosition.x);

				// Object type 601 spawns a CrabPlatform whose speed and radius come from the tenth
				// and eleventh lines after OBJ.
				CrabPlatform crab = LevelSpawner.Singleton.SpawnLevel(level, false).GetComponentInChildren<CrabPlatform>();
				Assert.Equal(new[] { 1.5f, 2.5f }, new[] { crab.speed, crab.radius });
				Assert.True(RenderSettings.fog);
			}
			finally { CultureInfo.CurrentCulture = culture; }
		}

		[Fact]
		public void CubeDataWrittenToXmlReadsBack()
		{
			new Session();
			LevelButtonData data = new LevelButtonData(new Int2(2, 3), "Rewind", "level", "Awesome", "a tall fall", "checkpoints", 400, 800, "x");
			StringWriter xml = new StringWriter();
			data.WriteToXml(xml);
			StringReader reader = new StringReader(xml.ToString());
			// The first line written holds the root node's start tag. The reading constructor then
			// goes on from the line after it.
			Assert.Contains(VerySimpleXml.StartNode(LevelButtonData.rootNode), reader.ReadLine());
			LevelButtonData back = new LevelButtonData(reader);

			Assert.Equal(data.indices, back.indices);
			Assert.Equal(new[] { "Rewind", "a tall fall", "checkpoints", "x" }, new[] { back.name, back.description, back.levelFileName, back.specificData });
			Assert.Equal(LevelButtonData.ButtonType.level, back.type);
			Assert.Equal(LevelButtonData.LevelType.Awesome, back.levelType);
			Assert.Equal(new[] { 400, 800 }, new[] { back.cost, back.prize });
		}

		[Fact]
		public void SettingsAndCountersSurviveAReloadOfThePrefsFile()
		{
			// Values set in one session must come back in a new session that reads the same prefs
			// file. The quit command writes the file, since Application.Quit calls
			// PlayerPrefs.Save.
			Session first = new Session();
			Options.MouseSensitivity.Index = 4;
			PlayerData.Teeth = 321;
			PlayerData.GloveEnabled = true;
			first.Do("quit");

			new Session(prefsFile: first.PrefsFile);
			// Sensitivity index 4 is expected to read back as 2.0.
			Assert.Equal(2.0f, Options.MouseSensitivity.Value);
			Assert.Equal(321, PlayerData.Teeth);
			Assert.True(PlayerData.GloveEnabled);
			// A statistic with no stored value returns the default it was built with, here 7.
			Assert.Equal(7, new Statistic_Int(7, "neverSaved").Value);
		}
	}
}
