// The tool scenes: one holding SteamTester, one holding LevelSearcher.
using UnityEngine;

namespace Start
{
	public static class ToolScenes
	{
		public static void Register()
		{
		}
	}
}
