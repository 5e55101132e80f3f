// Steam as the game reaches it through SteamLinkHook: the two tool scenes, leaderboards, achievements and DLC packs.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SteamTests
	{
		// A fresh process has the game's statics (boards initialized, level data loaded) at their start values.
		// TODO(lead): belongs in Session, for every test.
		public SteamTests()
		{
			foreach (Type t in new[] { typeof(GameController).Assembly, typeof(SteamLinkHook).Assembly }.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral && !f.IsInitOnly))
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
			}
		}

		[Fact]
		public void SteamTesterPanelWorksByLabel()
		{
			Session s = new Session("SteamTester");
			s.Do("gui Do You Hug Your Mother With That Mouth", "gui Initialize Leaderboards", "wait 0.2", "type 1200", "gui Set Score", "gui Get Scores",
				"gui achievement_128", "gui Earn Achievement", "gui Get Current Stats", "wait 0.1", "gui Get Current Stats", "gui 200110", "gui Is Subscribed?");
			string shown = s.Show();

			Assert.Contains("All leaderboards initialized.", shown);
			Assert.Contains("Score Entries: / " + System.Environment.UserName + " - 1200 pts", shown);
			Assert.Contains("achievement_points: False / achievement_128: True", shown);
			Assert.Contains("gui False", shown);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void SteamTesterShowsAnUnparsableScore()
		{
			Session s = new Session("SteamTester");
			string log = s.Do("gui Set Score", "gui Kissing Leads to Heavy Petting", "gui Initialize Leaderboards", "wait 0.2", "type 12x", "gui Set Score");

			Assert.Contains("no GUI control labelled Set Score", log);
			Assert.Contains("Score cannot be parsed to int.", s.Show());
			Assert.DoesNotContain("posted", log);
		}

		[Fact]
		public void LevelSearcherReportsItsIdsFromEveryMap()
		{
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
