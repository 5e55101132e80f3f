// Builds LoadingScene from the game's classes, wired as the scene would be: the loading screen, whose Start goes
// on to the scene Utilities.LoadLevelViaLoadingScene named.
using UnityEngine;

namespace Start
{
	public static class LoadingScene
	{
		public static void Build()
		{
			LoadingScreen screen = Start.Build.Add<LoadingScreen>("LoadingScreen");
			screen.cameras = new[] { Start.Build.Camera("LoadingCam", Vector3.zero, 1 << MenuScene.LoadingLayer) };
			screen.lights = new Light[0];
		}
	}
}
