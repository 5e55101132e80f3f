/*
 * Gameplay HUD screen that turns button presses into static flags for other code to read. Awake
 * registers the instance and clears the flags; only pausing is acted on directly here.
 */
using UnityEngine;

public class GamePlayScreen : GameScreen
{
	static public GamePlayScreen Instance;
	
	public GameObject UI;

	/// <summary>
	/// Only Awake sets these back to false, so a reader that wants one event per press has to clear
	/// them itself.
	/// </summary>
	public static bool ThumbUp, ThumbDn, Parachute, Graffiti;
	
	protected override void Awake()
	{
		Instance = this;
		ThumbUp = false;
		ThumbDn = false;
		Parachute = false;
		Graffiti = false;
		
	}

	void Update ()
	{
		if (GUIController.Instance.currentScreen != this)
			return;
	}
	
	public override void DoButton(Button button, ButtonEvents buttonEvent, bool fromSameButton , Camera fromCamera)
	{
		base.DoButton(button, buttonEvent, fromSameButton , fromCamera);
		
		if(button == null)
			return;
	}

	public override void DoButtonAction(string action)
	{
		if(action == "PauseGame")
		{
			GameController.singleton.TogglePauseGame();
		}
		else if (action == "ThumbUp")
		{			
			ThumbUp = true;
		}
		else if (action == "ThumbDn")
		{			
			ThumbDn = true;
		}
		else if (action == "ParachuteClicked")
		{			
			Parachute = true;
		}
		else if (action == "GraffitiClicked")
		{			
			Graffiti = true;
		}
	}

	public override void Show()
	{
		UI.SetActive(true);
		
	}
	public override void Hide()
	{
		UI.SetActive(false);
	}		
}
