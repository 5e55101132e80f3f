// Registers every scene and prefab with the engine stand-in, then loads the first scene.
using System.Linq;
using UnityEngine;

namespace Start
{
	public static class Launcher
	{
		public static void Boot(string scene)
		{
			Engine.Reset();
			Prefabs.Register();
			Engine.RegisterScene(SceneNames.menuScene, MenuScene.Build);
			Engine.RegisterScene(SceneNames.loadingScene, LoadingScene.Build);
			Engine.RegisterScene(SceneNames.gameScene, GameplayScene.Build);
			Engine.RegisterScene(SceneNames.replayScene, ReplayScene.Build);
			ToolScenes.Register();
			if (!Engine.SceneNames.Contains(scene))
			{
				Debug.LogError("No scene named " + scene + "; scenes: " + string.Join(", ", Engine.SceneNames));
				Engine.quitRequested = true;
				return;
			}
			Engine.LoadLevelNow(scene);
			// The player has started: a moment passes before the first command, as it would for a person.
			Engine.Run(0.5f);
		}
	}
}
