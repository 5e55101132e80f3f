/*
 * Title screen that runs behind a replay camera; Awake sets the static replay name to "title".
 * Buttons route to level select, setup, quit or CalnevexCADLoader's list, and Escape quits while
 * this screen is current. Transitions fade the shared fade plane over 0.5 s and switch the
 * screen's cameras and the replay camera on or off; Show and Hide do the same instantly.
 */
using UnityEngine;
using System.Collections;

public class MainScreen : GameScreen
{
	const float transitionTime = 0.5f;
	const string mainMenuReplayFilename = "title";
	
	public GameScreen levelSelectScreen;
	public GameScreen setupScreen;
	public Camera replayCamera;

	public static MainScreen instance;
	protected override void Awake()
	{
		base.Awake();
		instance = this;
		
		// The static name is set again on every Awake of this screen.
		LevelReplay.replayName = mainMenuReplayFilename;
	}

	void Update()
	{
		
		if (GUIController.Instance.currentScreen != this)
		{
			return;
		}
		
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	public override void DoButtonAction(string action)
	{
		if (action == "LevelSelect")
		{
			AudioManager.Singleton.Play (MenuAudio.instance.setupClip);
			GUIController.Instance.SetScreen(levelSelectScreen);
		}
		else if (action == "Setup")
		{
			GUIController.Instance.SetScreen(setupScreen);
		}
		else if (action == "Quit")
		{
			// Quit is ignored on the iPad, iPhone, iPhoneRetina and iPhone5 platform values.
			if (Utilities.platform != Platform.iPad &&
				Utilities.platform != Platform.iPhone &&
				Utilities.platform != Platform.iPhoneRetina &&
				Utilities.platform != Platform.iPhone5)
			{
				Application.Quit();
			}
		}
		else if (action == "CalnevexCAD")
		{
			CalnevexCADLoader.singleton.ShowList();
		}
	}

	public override IEnumerator TransitionIn()
	{
		foreach (Camera cam in cameras)
		{
			cam.enabled = true;
		}
		// replayCamera is switched along with the cameras list in every transition, in Show and in
		// Hide.
		replayCamera.enabled = true;
		// The flag passed is false here and true in Show.
		if (Options.MusicEnabled)
		{
			MenuAudio.instance.SwitchToMainMenuAudio(false);
		}
		
		float startTime = Time.time;
		// Example: 0.25 s in, alpha is 1 - 0.25/0.5 = 0.5; it is set to exactly 0 after the loop.
		while (Time.time - startTime < transitionTime)
		{
			FadePlane.instance.Alpha = 1f - (Time.time - startTime) / transitionTime;
			yield return null;
		}
		FadePlane.instance.Alpha = 0f;
	}

	public override IEnumerator TransitionOut()
	{
		float startTime = Time.time;
		while (Time.time - startTime < transitionTime)
		{
			FadePlane.instance.Alpha = (Time.time - startTime) / transitionTime;
			yield return null;
		}
		// Alpha is set to exactly 1 after the loop, before the cameras turn off.
		FadePlane.instance.Alpha = 1f;
		
		foreach (Camera cam in cameras)
		{
			cam.enabled = false;
		}
		replayCamera.enabled = false;
	}
	
	public override void Show()
	{
		foreach (Camera cam in cameras)
		{
			cam.enabled = true;
		}
		replayCamera.enabled = true;
		if (Options.MusicEnabled)
		{
			MenuAudio.instance.SwitchToMainMenuAudio(true);
		}
		FadePlane.instance.Alpha = 0f;
	}
	
	public override void Hide()
	{
		foreach (Camera cam in cameras)
		{
			cam.enabled = false;
		}
		replayCamera.enabled = false;
		
		FadePlane.instance.Alpha = 1f;
	}
}
