/*
 * Shows the tap-to-jump prompt, warns while the device is held at a bad angle, and on a tap
 * calibrates input, switches to the gameplay screen and resumes time. Start reveals the ring and
 * launches CheckOrientation, which polls every frame until jumped is set. Either the tapToJump
 * button action or any tap after 0.5 s starts CalibrateAndJump, which the calibrated flag lets run
 * only once.
 */
using UnityEngine;
using System.Collections;

public class TapToJumpScreen : GameScreen 
{
	public GameObject tapToJumpRing;
	public GameObject tapToJumpButtonGO;
	public GameObject badAngleGraphic;
	
	// Is the player jumped or has he just read the screen?
	public bool jumped = false;
	public bool calibrated = false;
	
	// For other scripts to use
	public static TapToJumpScreen singleton = null;
	
	// Variables
	private float timeOfStart;
	private bool validOrientation = true;
	
	
	/************************************  MONOBEHAVIOUR METHODS  ***************/
	protected override void Awake()
	{
		singleton = this;
		timeOfStart = Time.realtimeSinceStartup;
	}
	
	
	/// <summary>
	/// Waits 0.1 s through Utilities.WaitForRealtime before showing the ring.
	/// </summary>
	private IEnumerator Start()
	{
		yield return StartCoroutine(Utilities.WaitForRealtime(0.1f));

		tapToJumpRing.renderer.material.color = new Color(1,1,1,0);
		
		tapToJumpRing.active = true;
		
		tapToJumpRing.renderer.material.color = new Color(1,1,1,1);
		
		StartCoroutine(CheckOrientation());
	}
	

	void OnDestroy()
	{
		// Unreference self from static variable
		if(singleton == this)
			singleton = null;
	}
	
	
	private IEnumerator CheckOrientation()
	{
		while (jumped == false)
		{
			validOrientation = IsValidAcceleration();
			badAngleGraphic.active = !validOrientation;	
			yield return null;
		}
	}
			
	
	private bool IsValidAcceleration()
	{
		if ( Application.isEditor == true )
			return true;
		
		// Starts from the previous result so z between -0.4 and -0.3 keeps it: -0.45 turns valid,
		// -0.25 turns invalid, -0.35 leaves it unchanged.
		bool goodAngle = validOrientation;
		
		// Hysteresis
		if(Input.acceleration.z < -0.4f)
			goodAngle = true;
		if(Input.acceleration.z > -0.3f)
			goodAngle = false;
		
		return goodAngle;
		 
	}	
	
	
	/************************************  PUBLIC METHODS  *********************/
	public override void DoButtonAction(string action)
	{
		if(action == "tapToJump" && !jumped)
		{
			Debug.Log("got button action of tap to jump");
			
			StartCoroutine(CalibrateAndJump());
		}
		else
		{
			Debug.Log("got button action of: " + action);
		}
	}
	
	
	/************************************  PRIVATE METHODS  *********************/
	void Update()
	{
		// failsafe in case user finds a way around having to press the tap to jump button after title screen.
		bool tappedScreen = !jumped && Time.realtimeSinceStartup - timeOfStart > 0.5f && Input.GetMouseButtonDown(0);
		
		// Fires on a mouse button 0 press once 0.5 s have passed since Awake and before jumping.
		if (tappedScreen)
			StartCoroutine(CalibrateAndJump());
	}
	
	private IEnumerator CalibrateAndJump()
	{
		// Guards against both the button and the tap failsafe starting calibration.
		if (calibrated)
			yield break;
		calibrated = true;
		
		yield return GameInput.singleton.StartCoroutine(GameInput.singleton.Calibrate());
		
		GUIController.Instance.SetScreenImmediate( GamePlayScreen.Instance );
		
		Destroy(tapToJumpButtonGO);
		Destroy(tapToJumpRing);
		Destroy(badAngleGraphic);
		
		// Setting jumped also ends the CheckOrientation loop and stops further taps or button
		// actions from triggering.
		jumped = true;
		
		//Resume time
		TimeScaler.Resume();
	}
	
	public override IEnumerator TransitionIn()
	{
		yield return null;
	}
	public override IEnumerator TransitionOut()
	{
		yield return null;
	}
	public override void Show()
	{
	}
	public override void Hide()
	{
	}
}
