/*
 * The settings screen. Start loads each ranged-option cube from the saved Options indices, and
 * DoButtonAction advances a cube, stores its new index back into Options, and applies volume or
 * music changes at once. Escape and the back action return to the menu screen. The transitions
 * fade the shared FadePlane and switch this screen's cameras and lights on or off; TransitionOut
 * also pulls the camera back and rolls it, so the pose saved in Start is restored whenever the
 * screen is shown again.
 */
using UnityEngine;
using System.Collections;

public class SetupScreen : GameScreen
{
	const float transitionTime = 0.5f;
	
	public static SetupScreen instance;
	
	public GameScreen menuScreen;
	public GameScreen choiceScreen;
	public GameScreen graphicsScreen;
	
	public RangedOptionRotatingCubeButton volumeButton;
	public RangedOptionRotatingCubeButton musicButton;
	public RangedOptionRotatingCubeButton mouseLookButton;
	public RangedOptionRotatingCubeButton mouseSensitivityButton;
	public RangedOptionRotatingCubeButton tiltSensitivityButton;
	
	public AudioClip enterClip;
	
	public Renderer messagePanelBackgroundRenderer;
	public TextMesh messagePanelTextMesh;
	
	/// <summary>
	/// True only from the end of TransitionIn until TransitionOut begins; it gates the Escape check
	/// in Update. Show leaves it unchanged.
	/// </summary>
	private bool inputEnabled;
	
	/// <summary>
	/// Camera pose captured in Start so that TransitionIn and Show can undo the drift applied by
	/// TransitionOut.
	/// </summary>
	Vector3 camStartingPosition;
	Quaternion camStartingRotation;

	protected override void Awake()
	{
		base.Awake();
		
		instance = this;
	}
	
	void Start()
	{
		camStartingPosition = camT.localPosition;
		camStartingRotation = camT.localRotation;
		
		// Only the volume cube may be absent; the other four must be assigned.
		if(volumeButton != null)
		{
			volumeButton.SetCurrent(Options.Volume.Index);
		}
		
		musicButton.SetCurrent(Options.Music.Index);
		mouseLookButton.SetCurrent(Options.MouseLook.Index);
		mouseSensitivityButton.SetCurrent(Options.MouseSensitivity.Index);
		tiltSensitivityButton.SetCurrent(Options.TiltSensitivity.Index);
	}
	
	void Update()
	{
		if(inputEnabled)
		{
			if(GameInput.Escape || Input.GetKeyUp(KeyCode.Escape))
			{
				GUIController.Instance.SetScreen(menuScreen);
			}
		}
	}
	
	public override void DoButtonAction(string action)
	{
		if(action == "backToMenu")
		{
			GUIController.Instance.SetScreen(menuScreen);
		}
		else if(action == "volume")
		{
			// Next returns the wrapped index, which is stored and then applied to the listener.
			Options.Volume.Index = volumeButton.Next();
			
			AudioListener.volume = Options.Volume.Value;
		}
		else if(action == "music")
		{
			Options.Music.Index = musicButton.Next();
			
			// ToggleMusic reads Options.MusicEnabled, so the index has to be stored first.
			MenuAudio.instance.ToggleMusic();
		}
		else if(action == "mouseLook")
		{
			Options.MouseLook.Index = mouseLookButton.Next();
		}
		else if(action == "mouseSensitivity")
		{
			Options.MouseSensitivity.Index = mouseSensitivityButton.Next();
		}
		else if(action == "tiltSensitivity")
		{
			Options.TiltSensitivity.Index = tiltSensitivityButton.Next();
		}
		else if(action == "resetProgress")
		{
			// ChoiceScreen is configured before it becomes the current screen.
			ChoiceScreen.instance.ShowResetProgress();
			GUIController.Instance.SetScreen(choiceScreen);
		}
		else if(action == "graphics")
		{
			GUIController.Instance.SetScreen(graphicsScreen);
		}
		else if(action == "restore")
		{
			ChoiceScreen.instance.ShowLoadProgress();
			GUIController.Instance.SetScreen(choiceScreen);
		}
		else if(action == "showAchievements")
		{
		}
	}
	
	/// <summary>
	/// Input stays blocked until HideMessagePanel is called with reEnableInput true.
	/// </summary>
	public void ShowMessagePanel(string message, bool disableInput)
	{
		messagePanelBackgroundRenderer.enabled = true;
		messagePanelTextMesh.renderer.enabled = true;
		
		messagePanelTextMesh.text = message;
		
		if(disableInput)
		{
			GUIController.Instance.InputEnabled = false;
		}
	}
	
	public void HideMessagePanel(bool reEnableInput)
	{
		messagePanelBackgroundRenderer.enabled = false;
		messagePanelTextMesh.renderer.enabled = false;
		
		if(reEnableInput)
		{
			GUIController.Instance.InputEnabled = true;
		}
	}

	#region screen transitions
	public override IEnumerator TransitionIn()
	{
		foreach(Camera cam in cameras)
		{
			cam.enabled = true;
		}
		
		camT.localPosition = camStartingPosition;
		camT.localRotation = camStartingRotation;
		
		foreach(Light l in lights)
		{
			l.enabled = true;
		}
		
		AudioManager.Singleton.Play(enterClip);
		
		float startTime = Time.time;
		
		while(Time.time - startTime < transitionTime)
		{
			// The fade goes from opaque to clear over 0.5 s; at 0.25 s alpha is 0.5.
			FadePlane.instance.Alpha = 1.0f - (Time.time - startTime) / transitionTime;
			yield return null;
		}
		
		// The loop ends before reaching the end value, so it is set exactly here.
		FadePlane.instance.Alpha = 0.0f;
		inputEnabled = true;
	}
	
	public override IEnumerator TransitionOut()
	{
		inputEnabled = false;
		
		float startTime = Time.time;
		
		while(Time.time - startTime < transitionTime)
		{
			FadePlane.instance.Alpha = (Time.time - startTime) / transitionTime;
		
			// The camera moves back 16 units per second and rolls 8 degrees per second, about 8
			// units and 4 degrees over the half second.
			camT.localPosition -= Vector3.forward * Time.deltaTime * 16f;
			camT.localRotation *= Quaternion.AngleAxis(Time.deltaTime * 16f * 0.5f, Vector3.forward);
			
			yield return null;
		}
		
		FadePlane.instance.Alpha = 1.0f;
		
		foreach(Camera cam in cameras)
		{
			cam.enabled = false;
		}
		
		foreach(Light l in lights)
		{
			l.enabled = false;
		}
	}
	
	/// <summary>
	/// Show and Hide give the same end states as the transitions, without animation, sound or any
	/// change to inputEnabled.
	/// </summary>
	public override void Show()
	{
		foreach(Camera cam in cameras)
		{
			cam.enabled = true;
		}
		
		camT.localPosition = camStartingPosition;
		camT.localRotation = camStartingRotation;
		
		foreach(Light l in lights)
		{
			l.enabled = true;
		}
		
		FadePlane.instance.Alpha = 0.0f;
	}
	
	public override void Hide()
	{
		foreach(Camera cam in cameras)
		{
			cam.enabled = false;
		}
		
		foreach(Light l in lights)
		{
			l.enabled = false;
		}
		
		FadePlane.instance.Alpha = 1.0f;
	}
	
	#endregion
	
	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}
}
