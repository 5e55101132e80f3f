// Builds MenuScene from the game's classes, wired as the scene would be.
using UnityEngine;

namespace Start
{
	public static class MenuScene
	{
		public static void Build()
		{
		}
	}
}
