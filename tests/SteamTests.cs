// Steam as the game reaches it through SteamLinkHook: the two tool scenes, leaderboards, achievements and DLC packs.
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test boots a Session in the menu or in a tool scene and checks the Steam lines that
	/// SteamLinkHook logs, with the prefs and Steam's data read from two files side by side.
	/// </summary>
	public class SteamTests
	{
		const string Hugs = "Do You Hug Your Mother With That Mouth";

		/// <summary>A prefs file with these lines (key, tab, value) and Steam's data beside it with these lines.</summary>
		static string Prefs(string[] prefs, params string[] steam)
		{
			string file = Path.GetTempFileName();
			File.WriteAllLines(file, prefs);
			// Steam's data goes to the prefs file's name plus ".steam"; each line is
			// tab-separated, for example "board", level, player and score.
			File.WriteAllLines(file + ".steam", steam);
			return file;
		}

		[Fact]
		public void BoardsAtStartScoresRankInTheHudAndAnAchievementIsReportedOnce()
		{
			// The jump total starts at 127, and two board entries, a friend's and an ace's, sit
			// below and above the score a run will post.
			Session s = new Session(prefsFile: Prefs(new[] { "unlocked" + Hugs + "\t1", "totalJumps\t127" }, "board\t" + Hugs + "\tfriend\t100", "board\t" + Hugs + "\tace\t99999"));
			// s.Log holds what the boot logged before any command ran.
			Assert.Contains("Steam: Total number of leaderboards is 13", s.Log);
			string log = s.Do("click LevelSelect", "wait 1.2", "click " + Hugs, "wait 0.5", "click play", "wait 3", "click tapToJump", "wait 5", "key Space", "wait 60");
			Assert.Contains("Steam: achievement achievement_128 stored", log);
			Assert.Contains("Steam: score ", log);

			// A restart and a second run must not store the achievement again.
			log = s.Do("key R", "wait 3", "click tapToJump", "wait 40", "click SelectAnother", "wait 4", "click " + Hugs, "wait 1");
			Assert.Contains("Achievement has already been earned: achievement_128, 1", log);
			Assert.DoesNotContain("Steam: achievement", log);
			// The board lists scores highest first, with the player's under the machine's user
			// name between 99999 and 100; \d+ allows whatever the runs scored.
			Assert.Matches("Leaderboard: ace - 99999 pts / " + Environment.UserName + @" - \d+ pts / friend - 100 pts", s.Show());
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void DlcPacksStayLockedAndBuyOpensTheStorePage()
		{
			Session s = new Session();
			// switchGalleryUp from the level select reaches the pack gallery; an unowned pack
			// stays locked and offers to buy.
			string shown = s.Do("click LevelSelect", "wait 1.2", "click switchGalleryUp", "wait 1", "click Lights Out", "wait 0.5", "show");
			Assert.Contains("LevelName: Night Shift Pack", shown);
			Assert.Contains("Action: You know you want me...", shown);
			Assert.Contains("overlay opens the store page of app 200120", s.Do("click buyDLCLevelPack"));
			Assert.Contains("nothing to click named restoreTransactions", s.Do("click restoreTransactions"));
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void APackOwnedMeanwhileUnlocksInTheGallery()
		{
			Session s = new Session();
			s.Do("click LevelSelect", "wait 1.2", "click switchGalleryUp", "wait 0.5");
			// Adding the app id to ownedForTests while the gallery is open counts as a purchase
			// made meanwhile; the next wait lets the gallery see it.
			SteamLinkHook.ownedForTests.Add(200120);
			string shown = s.Do("wait 0.5", "show");
			Assert.Contains("LevelName: Night Shift Pack", shown);
			Assert.Contains("Action: You already bought it, so play it!", shown);
			Assert.Contains("LevelName: Graveyard Shift", s.Do("click goToFirstLevelOfDLCLevelPack", "wait 0.5", "show"));
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void SteamTesterPanelWorksByLabel()
		{
			// "gui" presses the SteamTester panel's controls by label and "type" fills its text
			// field, so order matters: a board is chosen and initialized before a score is set.
			Session s = new Session("SteamTester");
			s.Do("gui Do You Hug Your Mother With That Mouth", "gui Initialize Leaderboards", "wait 0.2", "type 1200", "gui Set Score", "gui Get Scores",
				"gui achievement_128", "gui Earn Achievement", "gui Get Current Stats", "wait 0.1", "gui Get Current Stats", "gui 200110", "gui Is Subscribed?");
			string shown = s.Show();

			Assert.Contains("All leaderboards initialized.", shown);
			Assert.Contains("Score Entries: / " + Environment.UserName + " - 1200 pts", shown);
			Assert.Contains("achievement_points: False / achievement_128: True", shown);
			Assert.Contains("gui False", shown);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void SteamTesterShowsAnUnparsableScore()
		{
			Session s = new Session("SteamTester");
			// Set Score before any board is chosen finds no such control, and "12x" fails to
			// parse, so no score is posted.
			string log = s.Do("gui Set Score", "gui Kissing Leads to Heavy Petting", "gui Initialize Leaderboards", "wait 0.2", "type 12x", "gui Set Score");

			Assert.Contains("no GUI control labelled Set Score", log);
			Assert.Contains("Score cannot be parsed to int.", s.Show());
			Assert.DoesNotContain("posted", log);
		}

		[Fact]
		public void LevelSearcherReportsItsIdsFromEveryMap()
		{
			// One second is enough for LevelSearcher to read every map and log each ID it finds;
			// ID 100 never appears.
			Session s = new Session("LevelSearcher");
			s.Do("wait 1");
			string log = s.Log;

			Assert.Contains("ID 238 found in map: tower", log);
			Assert.Contains("ID 601 found in map: crane_game", log);
			Assert.Contains("ID 603 found in map: plain", log);
			Assert.Contains("COMPLETED FILE READS", log);
			Assert.DoesNotContain("ID 100 ", log);
			Assert.Empty(Engine.errors);
		}
	}
}
