/*
 * Starts a scene load. TransitionIn enables the screen's cameras, waits 0.6 s and hands the static
 * levelToLoad to Utilities.LoadLevelViaLoadingScene, which Start then finishes.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : GameScreen
{
	const float transitionTime = 0.5f;
	
	public static string levelToLoad;

	void Start()
	{
		// In the loading scene itself, go on to the scene Utilities.LoadLevelViaLoadingScene stored
		if (Application.loadedLevelName == SceneNames.loadingScene)
			Application.LoadLevel(levelToLoad);
	}

	public override IEnumerator TransitionIn()
	{
		foreach (Camera cam in cameras)
		{
			cam.enabled = true;
        }
		
		yield return new WaitForSeconds(0.6f);
		
		Utilities.LoadLevelViaLoadingScene (levelToLoad);
	}

	public override IEnumerator TransitionOut()
	{
		yield return null;
	}
}
