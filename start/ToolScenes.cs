// The tool scenes (opened with --scene): one holding SteamTester, one holding LevelSearcher.
using System;
using UnityEngine;

namespace Start
{
	public static class ToolScenes
	{
		public static void Register()
		{
			Engine.RegisterScene("SteamTester", () =>
			{
				SteamTester t = Build.Add<SteamTester>("SteamTester");
				t.testLevels = new[] { "Do You Hug Your Mother With That Mouth", "Kissing Leads to Heavy Petting" };
				t.testAchievements = Enum.GetNames(typeof(AchievementTypes));
				t.testDLCs = new[] { 200110, 200120 };
			});
			// Object ids (line numbers of Prefabs/paths): Wind, crab_platform, TeleportEntrance, Checkpoint.
			Engine.RegisterScene("LevelSearcher", () => Build.Add<LevelSearcher>("LevelSearcher").objectIDs = new[] { 238, 601, 603, 853 });
		}
	}
}
