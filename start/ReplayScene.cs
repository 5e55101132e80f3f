// Builds ReplayScene from the game's classes, wired as the scene would be.
using UnityEngine;

namespace Start
{
	public static class ReplayScene
	{
		public static void Build()
		{
		}
	}
}
