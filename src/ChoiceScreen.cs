/*
 * Shows a modal dialog with a message and one or two rotating cube buttons: unlocking a level with
 * teeth or kneecaps, explaining why a cube can't be unlocked, showing tips, and confirming a
 * progress reset or import. Callers choose the content through a Show method, which sets the text,
 * shows or hides the currency counter, and gives each button an action string and material. A
 * pressed button sends its action string back into DoButtonAction. Three confirmation flags decide
 * where yes, no and fine lead. Transitions fade a shared plane, and input is accepted only while
 * the screen is fully shown.
 */
using UnityEngine;
using System.Collections;

public class ChoiceScreen : GameScreen
{
	#region Private constant fields
	/// <summary>
	/// Length in seconds of both fades; a frame 0.25 s into TransitionIn sets the fade alpha to 1 -
	/// 0.25 / 0.5 = 0.5.
	/// </summary>
	private const float transitionTime = 0.5f;
	
	/// <summary>
	/// Action strings given to the buttons by the configuration methods and compared in
	/// DoButtonAction; yes and no go on the two-button layout, fine on the single button.
	/// </summary>
	private const string yesAction = "yes";
	private const string noAction = "no";
	private const string fineAction = "fine";
	
	private const string specialCaseTipText = "Oh, that's quite juvenile.";
	
	private const string teethPrefix = "Teeth: ";
	private const string kneecapsPrefix = "Kneecaps: ";
	private const string zeroTeethString = "Zero!";
	private const string teethString = "teeth";
	private const string kneecapsString = "kneecaps";
	/// <summary>
	/// Filled in ShowUnlock with the selected level's cost as {0} and the currency word as {1}, so
	/// a cost of 30 in the normal gallery asks for 30 teeth.
	/// </summary>
	private const string unlockString = "Do you want to unlock this cube\nfor {0} {1}?";
	
	private const string resetProgressString = "Are you SURE you want to reset\nall your hard-earned progress?";

	private const string loadProgressString = "Are you SURE you want to import\nall your previous progress?\nYour teeth count will be overridden by the save data!";
	private const string loadProgressNotFoundString = "Sorry, no save file found.\nThat's quite the shame.";	
	#endregion
	
	#region Private fields
	/// <summary>
	/// Gates both Escape and the Okay axis in Update; it becomes true only when TransitionIn
	/// finishes or Show runs, and false in TransitionOut and Hide.
	/// </summary>
	private bool inputEnabled = false;

	/// <summary>
	/// Camera pose captured in Start and restored on every show, because TransitionOut rotates the
	/// camera away from it.
	/// </summary>
	private Vector3 camStartingPosition;
	private Quaternion camStartingRotation;
	#endregion
	
	#region Public fields
	public Camera hudCam;
	
	public GameScreen levelSelectScreen;
	public GameScreen loadingScreen;
	public GameScreen setupScreen;
	
	// Confirmation behaviors
	private bool resetProgressView = false;
	/// <summary>
	/// Record which progress confirmation is open; DoButtonAction tests them before its default
	/// behavior and clears the one it acts on, and Escape clears all three.
	/// </summary>
	private bool loadProgressView = false;
	private bool loadProgressNotFound = false;

	public AudioClip defaultButtonClip;
	public AudioClip cubeUnlockedClip;
	public AudioClip toiletFlushClip;
	public AudioClip specialCaseTipAudio;
	
	public RotatingCubeButton buttonOne;
	public RotatingCubeButton buttonTwo;
	/// <summary>
	/// Captured in Start; the single-button layout moves button one to x = 0, so
	/// DoubleButtonConfiguration restores these.
	/// </summary>
	private Vector3 buttonOneStartingPosition;
	private Vector3 buttonTwoStartingPosition;

	public Material yesButtonMaterial;
	public Material noButtonMaterial;
	public Material fineButtonMaterial;

	public TextMesh descriptionTextMesh;
	public TextMesh teethTextMesh;
	/// <summary>
	/// Cached in Start so each Show method can hide or show the currency counter.
	/// </summary>
	private Renderer teethTextRenderer;
	
	/// <summary>
	/// Set in Awake, so other code can reach this screen without holding a reference.
	/// </summary>
	public static ChoiceScreen instance;
	#endregion
	
	#region Public enums
	/// <summary>
	/// Each value indexes the matching row of cantUnlockStrings or cantUnlockStringsDemoBuild, so
	/// both arrays need one entry per value, in this order.
	/// </summary>
	public enum CantUnlockReasons
	{
		Tutorial = 0,
		TooPoor = 1,
		UnlockAdjacent = 2
	}
	#endregion
	
	#region Private read-only string scoll boxes
	/// <summary>
	/// ShowRandomTipText picks one entry at random.
	/// </summary>
	private static readonly string[] randomTipStrings = new string[]
	{
		"Gomo Sports created the polystructure-based Kitesuit\nin 1997, selling over ten thousand in one day.",
		"Calnevex Games was founded in 1929. Presently, they\nbuild BASE jumping courses above Boston, Massachusetts.",
		"2005 marked the first BASE jumping wedding.",
		"The Kyo Sensu suit was developed in 2001 as a light-\nweight alternative to the Kitesuit. Most jumpers wear it.",
		"Social networking site, Chitter, launched in 2006. It's\npossible to see some Chitter conversations in flight.",
		"In 2008, The 11th anniversary of the Low Altitude\ncompetitions saw a record 1,500 spectators.",
		"Marine whales can live over 200 years. There's\nno conclusive data on how long skywhales can live.",
		"The first \"Chitterjump\" took place in 2009, with Low Altitude\njumper William Evans chirping through his 1-mile jump.",
		"The oldest woman alive is 127, and lives\nin a skypad two miles above Okinawa.",
		"On average, humans who dwell within polystructures\nlive 3 years longer than grounders.",
		"DzjankKo Elefant was sued for their\nblatantly sexual ads, but won.",
		
		"Louis-Sebastien made the first parachute jump from\nthe tower of the Montpellier observatory in 1783.",
		"Frederick Law parachuted from the\nStatue of Liberty in 1912.",
		"Carl Boenish filmed the first BASE jump off El\nCapitan in 1978, wearing a ram-air parachute.",
		"Polystructures first fell from the skies\nin 1982, sticking wherever they landed.",
		"The first binder was created by Gomo R&D in\n1984, allowing them to affix objects to the skies.",
		"Boston's Big Dig was the first large-scale\nattempt to harness polystructure technology.",
		"Francine Wastrel, known for her hideously expensive\ninstallations, created the Huge Lincoln in 1994.",
		"Legislation was passed in 1994 to make\nuse of an unregistered binder a felony.",
		"The Low Altitude competitions began in 1996, as\nBASE jumpers met to leap from the Prudential Tower.",
		"Three BASE jumping movies are being made: DangerGravity!,\nFalling the Rest of Your Life, and Air Wind Sun Pain.",
		
		"It's currently 2011. In two years, it will be\n2013. There's no telling what'll happen after that.",
		"Have you ever heard of Giant Robot Pornography?"
	};
	
	private static readonly string[] cantUnlockStrings = new string[]
	{
		"Play through the tutorials, and\nthis cube will unlock automatically.",
		"You are too poor to unlock this cube.\nWin more levels to gain teeth to spend on cubes.",
		"You must unlock an adjacent level or\nvideo before you can unlock this one."
	};
	
	/// <summary>
	/// Used instead of cantUnlockStrings when Options.demoBuild is set, and indexed the same way.
	/// </summary>
	private static readonly string[] cantUnlockStringsDemoBuild = new string[]
	{
		"Sorry, this level is off limits,\nbut we still love you.",
		"Sorry, this level is off limits,\nbut we still love you.",
		"Sorry, this level is off limits,\nbut we still love you."
	};
	#endregion

	protected override void Awake()
	{
		instance = this;
		base.Awake();
		
		// Keeps the counter current whenever the player's teeth or kneecaps change; OnDestroy
		// removes the handler.
		PlayerData.TeethOrKneecapsChangedEvent += RefreshTeethAndKneecaps;
	}

	void OnDestroy()
	{
		// Without this the static event would keep calling a destroyed screen.
		PlayerData.TeethOrKneecapsChangedEvent -= RefreshTeethAndKneecaps;
	}

	// Use this for initialization
	void Start ()
	{
		camStartingPosition = camT.localPosition;
		camStartingRotation = camT.localRotation;
		
		buttonOneStartingPosition = buttonOne.t.localPosition;
		buttonTwoStartingPosition = buttonTwo.t.localPosition;
		
		teethTextRenderer = teethTextMesh.renderer;
	}
	
	// Update is called once per frame
	void Update ()
	{	
		if (inputEnabled)
		{
			// Either the game's escape input or a key release works; clearing the flags makes the
			// next opening start in the default unlock and tip behavior.
			if (GameInput.Escape || Input.GetKeyUp(KeyCode.Escape))
			{
				resetProgressView = loadProgressView = loadProgressNotFound = false;
				GUIController.Instance.SetScreen(levelSelectScreen);
			}
		}

	    // Okay presses the only button, but only in the single-button layout; with yes and no both
	    // showing, the axis is ignored.
	    if(inputEnabled && Input.GetAxisRaw("Okay") > 0 && !buttonTwo.gameObject.active)
        {
            DoButtonAction(buttonOne.action);
        }
	
	}

	#region Public methods
	/// <summary>
	/// For yes and no, the reset flag is tested before the load flag, and each branch clears its
	/// flag before acting. With neither flag set, yes unlocks and loads the selected level, and no
	/// returns to level select. Unknown action strings do nothing.
	/// </summary>
	public override void DoButtonAction(string action)
	{
		if (action == yesAction)
		{
			if (resetProgressView)
			{
				resetProgressView = false;
				
				// Resets progress, plays the flush clip and goes to the setup screen.
				Options.ResetProgress();
				AudioManager.Singleton.Play(toiletFlushClip);
				GUIController.Instance.SetScreen(setupScreen);
				return;
			}
			else if(loadProgressView)
			{
				loadProgressView = false;
				// ShowLoadProgress opens this confirmation only when a save exists, so the path is
				// expected to hold a file here.
				Options.LoadProgress(Utilities.SaveFilePath);
				AudioManager.Singleton.Play(defaultButtonClip);
				GUIController.Instance.SetScreen(setupScreen);
				return;
			}
			else
			{
				AudioManager.Singleton.Play(cubeUnlockedClip);
				
				// Unlocks the current gallery's selected level, then loads it; unlike the other
				// branches, no SetScreen call is made here.
				LevelSelectScreen.instance.currentLevelGallery.UnlockSelectedLevelWithTeethOrKneecaps();
				LevelSelectScreen.instance.LoadSelectedLevel();
			}
		}
		else if (action == noAction)
		{
			if (resetProgressView)
			{
				resetProgressView = false;
				
				AudioManager.Singleton.Play(defaultButtonClip);
				GUIController.Instance.SetScreen(setupScreen);
				return;
			}
			else if(loadProgressView)
			{
				loadProgressView = false;
				AudioManager.Singleton.Play(defaultButtonClip);
				GUIController.Instance.SetScreen(setupScreen);
				return;
			}
			else
			{
				AudioManager.Singleton.Play(defaultButtonClip);
				GUIController.Instance.SetScreen(levelSelectScreen);
			}
		}
		else if (action == fineAction)
		{
			AudioManager.Singleton.Play(defaultButtonClip);
			
			// The not-found notice returns to setup; every other single-button message returns to
			// level select.
			if (loadProgressNotFound)
			{
				GUIController.Instance.SetScreen(setupScreen);
				loadProgressNotFound = false;
			}
			else
			{
				GUIController.Instance.SetScreen(levelSelectScreen);
			}
		}
	}
	
	public void ShowSpecialCaseTipText()
	{
		// Uses the single-button layout with its own audio clip and leaves the counter visible.
		AudioManager.Singleton.Play(specialCaseTipAudio);
		
		descriptionTextMesh.text = specialCaseTipText;
		teethTextRenderer.enabled = true;
		SingleButtonConfiguration(fineAction, fineButtonMaterial);
	}
	
	public void ShowRandomTipText()
	{		
		// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
		// Length - 1; Replace turns any literal backslash-n into a line break.
		descriptionTextMesh.text = randomTipStrings[Random.Range(0, randomTipStrings.Length)].Replace("\\n", "\n");
		teethTextRenderer.enabled = true;
		SingleButtonConfiguration(fineAction, fineButtonMaterial);
	}
	
	public void ShowText(string text)
	{
		descriptionTextMesh.text = text.Replace("\\n", "\n");
		// Plain messages hide the counter, unlike tips and unlock prompts.
		teethTextRenderer.enabled = false;
		SingleButtonConfiguration(fineAction, fineButtonMaterial);
	}

	public void ShowUnlock()
	{
		// The normal gallery prices in teeth, the Awesome and DLC galleries in kneecaps; if no
		// gallery check matches, the previous text stays.
		int unlockCost = LevelSelectScreen.instance.currentLevelGallery.SelectedLevelButton.Data.cost;
		
		if (LevelSelectScreen.instance.IsCurrentGallery_Normal)
		{
			descriptionTextMesh.text = string.Format(unlockString, unlockCost, teethString);
		}
		else if (LevelSelectScreen.instance.IsCurrentGallery_Awesome)
		{
			descriptionTextMesh.text = string.Format(unlockString, unlockCost, kneecapsString);
		} else if (LevelSelectScreen.instance.IsCurrentGallery_DLC)
		{
			descriptionTextMesh.text = string.Format(unlockString, unlockCost, kneecapsString);
		}
		teethTextRenderer.enabled = true;
		DoubleButtonConfiguration(yesAction, yesButtonMaterial, noAction, noButtonMaterial);
	}
	
	public void ShowCantUnlock(CantUnlockReasons reason)
	{
		
		// The enum cast relies on values 0 to 2 matching array rows; in the Awesome and DLC
		// galleries the word teeth is swapped for kneecaps.
		string unlockString = Options.demoBuild ? cantUnlockStringsDemoBuild[(int)reason] : cantUnlockStrings[(int)reason];
		if (LevelSelectScreen.instance.IsCurrentGallery_Awesome || 
			LevelSelectScreen.instance.IsCurrentGallery_DLC)
		{
			unlockString = unlockString.Replace(teethString, kneecapsString);
		}
		
		descriptionTextMesh.text = unlockString;
		teethTextRenderer.enabled = true;
		SingleButtonConfiguration(fineAction, fineButtonMaterial);
	}
	
	public void ShowResetProgress()
	{
		// Set before the text changes, so the later yes or no takes the reset branch.
		resetProgressView = true;
		
		descriptionTextMesh.text = resetProgressString.Replace("\\n", "\n");
		teethTextRenderer.enabled = false;
		DoubleButtonConfiguration(yesAction, yesButtonMaterial, noAction, noButtonMaterial);
	}

	public void ShowLoadProgress()
	{
		// With no save file, shows the not-found notice and sets its flag, so fine leads to setup
		// rather than level select.
		if (Utilities.GameSaveExists)
		{
			loadProgressView = true;
			
			descriptionTextMesh.text = loadProgressString.Replace("\\n", "\n");
			teethTextRenderer.enabled = false;
			DoubleButtonConfiguration(yesAction, yesButtonMaterial, noAction, noButtonMaterial);
		}
		else
		{
			loadProgressNotFound = true;
			ShowText(loadProgressNotFoundString);
		}
	}

	#endregion
	
	
	#region Private methods
	/// <summary>
	/// Hides button two and centers button one horizontally, keeping its y and z; the action string
	/// is what the button later passes to DoButtonAction.
	/// </summary>
	private void SingleButtonConfiguration(string buttonOneAction, Material buttonOneMaterial)
	{
		buttonOne.gameObject.active = true;
		buttonTwo.gameObject.active = false;
		
		// Move the single button to the center
		Vector3 buttonOnePosition = buttonOne.t.localPosition;
		buttonOnePosition.x = 0f;
		buttonOne.t.localPosition = buttonOnePosition;
		
		// Set the buttons action and material
		buttonOne.action = buttonOneAction;
		// sharedMaterial assigns the given asset itself rather than creating a per-renderer copy.
		buttonOne.rend.sharedMaterial = buttonOneMaterial;
	}
	
	/// <summary>
	/// Restores both Start positions, undoing the centering done by the single-button layout.
	/// </summary>
	private void DoubleButtonConfiguration(string buttonOneAction, Material buttonOneMaterial, string buttonTwoAction, Material buttonTwoMaterial)
	{
		buttonOne.gameObject.active = true;
		buttonTwo.gameObject.active = true;
		
		// Put the buttons back into their starting positions
		buttonOne.t.localPosition = buttonOneStartingPosition;
		buttonTwo.t.localPosition = buttonTwoStartingPosition;
		
		// Set the buttons action and material
		buttonOne.action = buttonOneAction;
		buttonOne.rend.sharedMaterial = buttonOneMaterial;
		
		buttonTwo.action = buttonTwoAction;
		buttonTwo.rend.sharedMaterial = buttonTwoMaterial;
	}
	
	/// <summary>
	/// Shows teeth for the normal gallery and kneecaps for Awesome and DLC. A zero count shows
	/// "Zero!", so 0 kneecaps in the DLC gallery reads "Kneecaps: Zero!". If no gallery check
	/// matches, the label is left unchanged.
	/// </summary>
	private void RefreshTeethAndKneecaps()
	{
		string teethOrKneecapsString;
		if (LevelSelectScreen.instance.IsCurrentGallery_Normal && PlayerData.Teeth != 0)
		{
			teethOrKneecapsString = PlayerData.Teeth.ToString();
		}
		else if (LevelSelectScreen.instance.IsCurrentGallery_Awesome && PlayerData.Kneecaps != 0)
		{
			teethOrKneecapsString = PlayerData.Kneecaps.ToString();
		}
		else if (LevelSelectScreen.instance.IsCurrentGallery_DLC && PlayerData.Kneecaps != 0)
		{
			teethOrKneecapsString = PlayerData.Kneecaps.ToString();
		}
		else
		{
			teethOrKneecapsString = zeroTeethString;
		}
	
		if (LevelSelectScreen.instance.IsCurrentGallery_Normal)
		{
			teethTextMesh.text = teethPrefix + teethOrKneecapsString;
		}
		else if (LevelSelectScreen.instance.IsCurrentGallery_Awesome) 
		{
			teethTextMesh.text = kneecapsPrefix + teethOrKneecapsString;
		} 
		else if (LevelSelectScreen.instance.IsCurrentGallery_DLC) 
		{
			teethTextMesh.text = kneecapsPrefix + teethOrKneecapsString;
		}
	}
	#endregion
	
	#region Transition implementations
	public override IEnumerator TransitionIn()
	{
		// Cameras and lights come on before the fade so the screen is drawn beneath the plane.
		foreach (Camera cam in cameras)
			cam.enabled = true;
		
		foreach (Light l in lights)
			l.enabled = true;
		
		// Undoes the rotation added by the last TransitionOut.
		camT.localPosition = camStartingPosition;
		camT.localRotation = camStartingRotation;
		
		RefreshTeethAndKneecaps();
		
		float startTime = Time.time;
		// Alpha falls linearly from 1 over transitionTime and is then set to exactly 0, since the
		// last frame usually stops short; input is enabled only after that.
		while (Time.time - startTime < transitionTime)
		{
			FadePlane.instance.Alpha = 1f - (Time.time - startTime) / transitionTime;
			
			yield return null;
		}
		FadePlane.instance.Alpha = 0f;
		
		inputEnabled = true;
	}
	
	public override IEnumerator TransitionOut()
	{
		// Turned off first so no button or Escape acts during the fade out.
		inputEnabled = false;
		
		float startTime = Time.time;
		while (Time.time - startTime < transitionTime)
		{
			FadePlane.instance.Alpha = (Time.time - startTime) / transitionTime;
			
			// Rolls about the forward axis at 40 degrees per second (16 * 2.5) and yaws at 8 (16 *
			// 0.5), scaled by deltaTime, so a 0.5 s fade rolls about 20 degrees and yaws about 4.
			camT.localRotation *= 
				Quaternion.AngleAxis(Time.deltaTime * 16f * 2.5f, Vector3.forward) *
				Quaternion.AngleAxis(Time.deltaTime * 16f * 0.5f, Vector3.up);
			
			yield return null;
		}
		FadePlane.instance.Alpha = 1f;
		
		// Cameras and lights switch off only once the plane is fully opaque.
		foreach (Camera cam in cameras)
			cam.enabled = false;
		
		foreach (Light l in lights)
			l.enabled = false;
	}
	#endregion
	
	#region Object state implementations
	/// <summary>
	/// Instant form of TransitionIn: restores the camera, refreshes the counter, clears the fade
	/// and enables input at once.
	/// </summary>
	public override void Show()
	{
		foreach (Camera cam in cameras)
			cam.enabled = true;
		
		camT.localPosition = camStartingPosition;
		camT.localRotation = camStartingRotation;
		
		RefreshTeethAndKneecaps();
		
		foreach (Light l in lights)
			l.enabled = true;
		
		FadePlane.instance.Alpha = 0f;
		
		inputEnabled = true;
	}
	
	/// <summary>
	/// Instant form of TransitionOut, without the fade or camera spin.
	/// </summary>
	public override void Hide()
	{
		foreach (Camera cam in cameras)
			cam.enabled = false;
		
		foreach (Light l in lights)
			l.enabled = false;
		
		FadePlane.instance.Alpha = 1f;
		
		inputEnabled = false;
	}
	#endregion
}
