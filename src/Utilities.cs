using UnityEngine;
using System.Collections;
using System.IO;

public class Utilities
{
	// iOS devices are told apart by their screen's size
	public static Platform platform
	{
		get
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				int longSide = Mathf.Max(Screen.width, Screen.height);
				int shortSide = Mathf.Min(Screen.width, Screen.height);
				if (shortSide >= 768)
					return Platform.iPad;
				if (longSide >= 1136)
					return Platform.iPhone5;
				if (longSide >= 960)
					return Platform.iPhoneRetina;
				return Platform.iPhone;
			}
			if (Application.platform == RuntimePlatform.Android)
				return Platform.Android;
			return Platform.Standalone;
		}
	}

	public static bool IsiOS
	{
		get { return Application.platform == RuntimePlatform.IPhonePlayer; }
	}

	public static bool IsAndroid
	{
		get { return platform == Platform.Android; }
	}

	// The older iOS devices: non-retina iPhones and iPads, and the first retina iPhone
	public static bool IsiOSSlower
	{
		get
		{
			Platform p = platform;
			return p == Platform.iPhone || p == Platform.iPhoneRetina || (p == Platform.iPad && Mathf.Max(Screen.width, Screen.height) < 2048);
		}
	}

	public static bool IsReplayLevel
	{
		get { return Application.loadedLevelName == SceneNames.replayScene; }
	}

	public static bool IsMainMenu
	{
		get { return Application.loadedLevelName == SceneNames.menuScene; }
	}

	public static bool IsGameLevel
	{
		get { return Application.loadedLevelName == SceneNames.gameScene; }
	}

	// The previous version's save file in the player's data folder: totals, then ten lines for
	// each of the 125 normal levels (read by Options.LoadProgress)
	public static string SaveFilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "progress.sav"); }
	}

	public static bool GameSaveExists
	{
		get { return File.Exists(SaveFilePath); }
	}

	public static void SetMaterialAlpha(Material material, float alpha)
	{
		Color color = material.color;
		color.a = alpha;
		material.color = color;
	}

	// Map files already use Unity's axes: positions pass through (callers scale them), rotations are Euler angles in degrees
	public static Vector3 ConvertPosition(Vector3 position)
	{
		return position;
	}

	public static Quaternion ConvertRotation(Vector3 rotation)
	{
		return Quaternion.Euler(rotation);
	}

	// Camera and light angles (pitch, yaw, roll) of the map and replay files
	public static Quaternion ConvertViewRotation(Vector3 rotation)
	{
		return Quaternion.Euler(rotation);
	}

	// The loading scene's LoadingScreen then loads levelName
	public static void LoadLevelViaLoadingScene(string levelName)
	{
		LoadingScreen.levelToLoad = levelName;
		Application.LoadLevel(SceneNames.loadingScene);
	}

	// Waits in real time, so it also runs out while Time.timeScale is 0
	public static IEnumerator WaitForRealtime(float seconds)
	{
		float endTime = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < endTime)
		{
			yield return null;
		}
	}
}
