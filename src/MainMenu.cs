/*
 * Sets up the main menu scene and picks its first screen from the static jumpToScreen, which keeps
 * its value across scene loads as a static and is cleared once used. Awake logs the screen size,
 * resumes time and shows the cursor. Each level load also holds GUI input off for 0.2 s.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour 
{	
	/// <summary>
	/// TitleScreen has the same value as None, so requesting it takes the main-screen branch in
	/// Start.
	/// </summary>
	public enum JumpToScreen
	{
		None,
		LevelSelect,
		ChoiceScreen,
		TitleScreen = None
	}
	
	public static JumpToScreen jumpToScreen = JumpToScreen.None;
	
	public static string choiceScreenText = string.Empty;
	
	public static MainMenu instance;
	void Awake()
	{
		Debug.Log("SCREEN WIDTH: " + Screen.width);
		Debug.Log("SCREEN HEIGHT: " + Screen.height);
		Debug.Log("SCREEN ASPECT: " + ((decimal)Screen.width / (decimal)Screen.height));
		Debug.Log("SCREEN ASPECT type: " + AspectRatios.GetAspectRatio());
		
		instance = this;
		TimeScaler.Resume();
		
		Cursor.Singleton.Show();
		
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToLandscapeLeft = true;
	}
	
	void OnLevelWasLoaded()
	{
		StartCoroutine(DisregardInput(0.2f));
	}
	
	/// <summary>
	/// Holds GUIController input off on every frame until length seconds pass, then turns it on
	/// again.
	/// </summary>
	IEnumerator DisregardInput(float length)
	{
		float startTime = Time.time;
		while (true)
		{
			if (Time.time - startTime < length)
			{
				if (GUIController.Instance != null)
				{
					GUIController.Instance.InputEnabled = false;	
				}
				yield return null;
			}
			else
			{
				GUIController.Instance.InputEnabled = true;
				yield break;
			}
		}
	}
	
	void Start()
	{
		// Level-select jump: clears the request, makes level select the first screen and turns off
		// the title replay camera. On iOS it also decrements the stored rating countdown; GetInt
		// returns 0 when the key is unset, so an unset countdown becomes -1.
		if (jumpToScreen == JumpToScreen.LevelSelect)
		{
			jumpToScreen = JumpToScreen.None;
			
			GUIController.Instance.firstScreen = LevelSelectScreen.instance;
			GUIController.Instance.SetScreenImmediate(LevelSelectScreen.instance);
			MainScreen.instance.replayCamera.enabled = false;
			
			if (Utilities.IsiOS)
			{
				int numTimesUntilShowRating = PlayerPrefs.GetInt(PrefKeys.numTimesUntilShowRating);
				numTimesUntilShowRating -= 1;
				PlayerPrefs.SetInt(PrefKeys.numTimesUntilShowRating, numTimesUntilShowRating);
			}
		}
		else if (jumpToScreen == JumpToScreen.ChoiceScreen)
		{
			jumpToScreen = JumpToScreen.None;
			
			// The static text is used once, then cleared so a later jump does not reuse it.
			ChoiceScreen.instance.ShowText(choiceScreenText);
			choiceScreenText = string.Empty;
			GUIController.Instance.firstScreen = ChoiceScreen.instance;
			GUIController.Instance.SetScreenImmediate(ChoiceScreen.instance);
			MainScreen.instance.replayCamera.enabled = false;
		}
		else if (jumpToScreen == JumpToScreen.None)
		{
			// Reached for None and for its alias TitleScreen.
			GUIController.Instance.firstScreen = MainScreen.instance;
			GUIController.Instance.SetScreenImmediate(MainScreen.instance);
		}
	}
}
