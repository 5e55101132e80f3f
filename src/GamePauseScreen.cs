/*
 * Runs the pause menu. Show activates it and sets two indicator planes from the current mouse-look
 * value. DoButtonAction maps button names to returning to the menu, restarting, unpausing or
 * choosing normal or inverted look. While the menu is visible, Update also lets R restart and N
 * toggle the pause.
 */
using UnityEngine;

public class GamePauseScreen : GameScreen
{
	public GameObject gamePauseScreenParent;

	public GameObject normalInversionDisabledPlane;
	public GameObject invertedInversionDisabledPlane;
	
	bool visible;
	
	protected override void Awake()
	{
	}

	void Update()
	{
		if (!visible)
			return;

		if (Input.GetKeyDown(KeyCode.R))
		{
			GameController.singleton.RestartLevel();
		}

		if (Input.GetKeyDown(KeyCode.N))
		{
			GameController.singleton.TogglePauseGame();
		}
	}

	public override void DoButton(Button button, ButtonEvents buttonEvent, bool fromSameButton, Camera fromCamera)
	{
		base.DoButton(button, buttonEvent, fromSameButton , fromCamera);

		// The check returns in both cases, so this override adds nothing beyond the base class
		// handling.
		if(button == null)
			return;
	}

	public override void DoButtonAction(string action)
	{
		if (action == "Yes")
		{
			GameController.singleton.BackToMenu();	
		}
		else if (action == "Restart")
		{
			GameController.singleton.RestartLevel();
		}
		else if (action == "No")
		{
			GameController.singleton.TogglePauseGame();
		}
		else if (action == "Normal")
		{
			// The plane states set here match those Show sets when the look value is about 1.0, so
			// the indicator looks the same after the menu reopens.
			Options.MouseLook.Index = 1;
			normalInversionDisabledPlane.renderer.enabled = false;
			invertedInversionDisabledPlane.renderer.enabled = true;
		}
		else if (action == "Invert")
		{
			Options.MouseLook.Index = 0;
			normalInversionDisabledPlane.renderer.enabled = true;
			invertedInversionDisabledPlane.renderer.enabled = false;					
		}
	}
	
	public override void Show()
	{
		gamePauseScreenParent.SetActiveRecursively(true);	
		visible = true;

		// Approximately compares the stored float value with a tolerance rather than exactly.
		if (Mathf.Approximately(Options.MouseLook.Value, 1.0f))
		{
			normalInversionDisabledPlane.renderer.enabled = false;
			invertedInversionDisabledPlane.renderer.enabled = true;	
		}
		else
		{
			normalInversionDisabledPlane.renderer.enabled = true;
			invertedInversionDisabledPlane.renderer.enabled = false;	
		}
	}
	
	public override void Hide()
	{
		gamePauseScreenParent.SetActiveRecursively(false);
		visible = false;
	}
}
