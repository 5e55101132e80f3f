// Builds GameplayScene from the game's classes, wired as the scene would be.
using UnityEngine;

namespace Start
{
	public static class GameplayScene
	{
		public static void Build()
		{
		}
	}
}
