/*
 * Graphics options screen: cycles the quality and depth-of-field settings through rotating cube
 * buttons, stores them in Options and returns to the setup screen on the back button or Escape.
 * Its transitions fade the whole view while the camera drifts back and rolls, and entry restores
 * the camera's starting pose.
 */
using System;
using System.Collections;
using UnityEngine;

public class GraphicsScreen : GameScreen
{
	private const float transitionTime = 0.5f;
	/// <summary>
	/// Separate from GUIController's flag, this only gates the Escape shortcut; only TransitionIn
	/// sets it true and TransitionOut clears it.
	/// </summary>
	private bool inputEnabled;
	private Vector3 camStartingPosition;
	private Quaternion camStartingRotation;
	public GameScreen setupScreen;
	public RangedOptionRotatingCubeButton qualityButton;
	
	public RangedOptionRotatingCubeButton dofButton;
	public AudioClip enterClip;
	
	private void Start()
	{
		// Saves the camera's local pose so Show and TransitionIn can undo the drift left by
		// TransitionOut.
		camStartingPosition = camT.localPosition;
		camStartingRotation = camT.localRotation;
		qualityButton.SetCurrent(Options.Quality.Index);
		dofButton.SetCurrent(Options.DofSetting.Index);
	}
	
	private void Update()
	{
		if (inputEnabled && GameInput.Escape)
			GUIController.Instance.SetScreen(setupScreen);
	}
	
	public override void DoButtonAction(string action)
	{
		if (action == "backToSetup")
			GUIController.Instance.SetScreen(setupScreen);
		else if (action == "quality")
		{
			Options.Quality.Index = qualityButton.Next();
			// The stored index is cast straight to QualityLevel, so the quality button's indices
			// must follow that enum's order.
			QualitySettings.currentLevel = (QualityLevel)Options.Quality.Index;
			print("Quality level is now: " + Options.Quality.Index);
		}
		else if (action == "dof")
		{
			Options.DofSetting.Index = dofButton.Next();
			print("DOF is now: " + Options.DofSetting.Index);
		}
	}
	
	public override IEnumerator TransitionIn()
	{
		foreach (Camera cam in cameras)
		{
			cam.enabled = true;
		}
		camT.localPosition = camStartingPosition;
		camT.localRotation = camStartingRotation;
		foreach (Light l in lights)
		{
			l.enabled = true;
		}
		AudioManager.Singleton.Play(enterClip);
		float startTime = Time.time;
		while (Time.time - startTime < transitionTime)
		{
			// Fades from opaque to clear over transitionTime; for example, 0.25 s in, alpha is 1 -
			// 0.25 / 0.5 = 0.5. The loop can end short of zero, hence the explicit 0 after it.
			FadePlane.instance.Alpha = 1.0f - ((Time.time - startTime) / transitionTime);
			yield return null;
		}
		FadePlane.instance.Alpha = 0.0f;
		inputEnabled = true;
	}
	
	public override IEnumerator TransitionOut()
	{
		
		inputEnabled = false;
		float startTime = Time.time;
		while (Time.time - startTime < transitionTime)
		{
			FadePlane.instance.Alpha = ((Time.time - startTime) / transitionTime);
			// Both moves scale with deltaTime: 16 units per second back along the parent's Z and a
			// roll of 8 degrees per second, about 8 units and 4 degrees over the half-second fade.
			camT.localPosition -= Vector3.forward * Time.deltaTime * 16.0f;
			camT.localRotation *= Quaternion.AngleAxis(Time.deltaTime * 16.0f * 0.5f, Vector3.forward);
			yield return null;
		}
		FadePlane.instance.Alpha = 1.0f;
		foreach (Camera cam in cameras)
		{
			cam.enabled = false;
		}
		foreach (Light l in lights)
		{
			l.enabled = false;
		}
	}
	
	public override void Show()
	{
		foreach (Camera cam in cameras)
		{
			cam.enabled = true;
		}
		camT.localPosition = camStartingPosition;
		camT.localRotation = camStartingRotation;
		foreach (Light l in lights)
		{
			l.enabled = true;
		}
		FadePlane.instance.Alpha = 0.0f;
	}

    public override void Hide()
    {
        foreach (Camera cam in cameras)
        {
            cam.enabled = false;
        }
        foreach (Light l in lights)
        {
            l.enabled = false;
        }
        FadePlane.instance.Alpha = 1.0f;
    }
}
