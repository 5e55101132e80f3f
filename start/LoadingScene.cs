// Builds LoadingScene from the game's classes, wired as the scene would be.
using UnityEngine;

namespace Start
{
	public static class LoadingScene
	{
		public static void Build()
		{
		}
	}
}
