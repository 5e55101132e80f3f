/*
 * Drives the level-select menu. It keeps one of three level galleries as current and turns button
 * events and keyboard input into selection moves, gallery switches, unlock prompts and level
 * loads, handing off to other screens through GUIController. Show or TransitionIn first calls
 * InitLevelGalleries, so currentLevelGallery is set before inputEnabled goes true; Hide and
 * TransitionOut clear inputEnabled again. Update runs only while this screen is current: it fades
 * the skybox in and times how long the cursor has stayed still. On each entry HandleNebin may
 * start a coroutine that plays a radio-style clip once per reached count of unlocked levels.
 */
using UnityEngine;
using System.Collections;
using System;

public class LevelSelectScreen : GameScreen
{
	/// <summary>
	/// Seconds the fade plane takes to clear in TransitionIn, or to turn opaque in TransitionOut.
	/// </summary>
	private const float transitionTime = 0.5f;
	/// <summary>
	/// Once the cursor has stayed within the delta below of its last stable point for more than
	/// this many seconds, releasing on a level button counts as a click even if the press began
	/// elsewhere; the delta is in the units of Cursor.Singleton.MousePosition.
	/// </summary>
	private const float stableMousePositionTimeThreshold = 1.0f;
	private const float stableMousePositionDeltaThreshold = 40.0f;
	
	/// <summary>
	/// Pairs a clip with a count of unlocked levels. HandleNebin plays the clip once the count
	/// passes number, then saves number in PlayerData so it is not played again.
	/// </summary>
	[Serializable]
	public class NebinClip
	{
		public int number;
		public AudioClip clip;
	}
	
	/// <summary>
	/// Gate for DoButton, DoButtonAction and the keyboard handling in Update. It is set at the end
	/// of Show and TransitionIn, and cleared by Hide, by TransitionOut and for 0.3 s after each
	/// gallery switch.
	/// </summary>
	bool inputEnabled = false;
	
	public LevelSelectCamera levelSelectCamera;
	public LevelSelectHUD levelSelectHUD;
	public Camera hudCam;
	public DLCLevelGallery dlcLevelGallery;
	public LevelGallery normalLevelGallery;
	public AwesomeLevelGallery awesomeLevelGallery;
	/// <summary>
	/// Gallery that receives selection and unlock actions. It is null until InitLevelGalleries
	/// first runs, and it is kept afterwards, so re-entering the screen returns to the same
	/// gallery.
	/// </summary>
	[NonSerialized]
	public LevelGallery currentLevelGallery;
	
	//Screens to transition to via buttons
	public GameScreen mainScreen;
	public GameScreen choiceScreen;
	public GameScreen loadingScreen;
	
	public AudioClip enterClip;
	public AudioClip levelButtonSelectedClip;
	public NebinClip[] nebinClips;
	public NebinClip[] awesomeNebinClips;
	public AudioClip radioCrackleClip;
	public AudioClip radioNoiseClip;
	public AudioClip radioOffClip;
	
	public BoxCollider upArrowCollider;
	public BoxCollider downArrowCollider;
	
	/// <summary>
	/// Time.time stamp of the latest gallery switch.
	/// </summary>
	[NonSerialized]
	public float timeOfGallerySwitch;
	
	/// <summary>
	/// Captured in Start so that Show and TransitionIn can undo the pull-back and roll that
	/// TransitionOut applies to the camera.
	/// </summary>
	float camStartingLocalZPosition;
	Quaternion camStartingLocalRotation;
	
	public Material skyboxMat;
	public float skyboxFadeSpeed;

	/// <summary>
	/// Cursor point the stability timer measures from. It moves only when the cursor strays past
	/// the delta threshold, so small jitter does not reset the timer.
	/// </summary>
	Vector2 lastStableMousePosition = Vector2.zero;
	float stableMousePositionTimer = 0f;
	
	public bool IsCurrentGallery_Normal
	{
		get
		{
			return (currentLevelGallery == normalLevelGallery);
		}
	}
	
	public bool IsCurrentGallery_Awesome
	{
		get
		{
			return (currentLevelGallery == awesomeLevelGallery);
		}
	}
	
	public bool IsCurrentGallery_DLC
	{
		get
		{
			return (currentLevelGallery == dlcLevelGallery);
		}
	}
	
	public static LevelSelectScreen instance;

	protected override void Awake()
	{
		base.Awake();
		instance = this;
		
		// camT is the second entry of cameras. Start reads its starting pose after Awake has set
		// it.
		camT = cameras[1].transform;
		
		// Works on a copy of the material, so fading its alpha changes only this screen's skybox
		// and not the shared asset.
		skyboxMat = Instantiate(skyboxMat) as Material;
		levelSelectCamera.GetComponent<Skybox>().material = skyboxMat;
	}
	
	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
	
	void Start()
	{
		camStartingLocalZPosition = camT.localPosition.z;
		camStartingLocalRotation = camT.localRotation;
	}
	
	public override void DoButton(Button button, ButtonEvents buttonEvent, bool fromSameButton, Camera fromCamera)
	{
		if (button == null)
		{
			return;
		}
		
		if (!inputEnabled)
		{
			return;
		}
		
		// For level buttons only, a resting cursor also counts. Example: timer at 1.2 s and
		// fromSameButton false gives true; the same timer on an arrow button leaves it false.
		fromSameButton = fromSameButton || (button is LevelButton && (stableMousePositionTimer > stableMousePositionTimeThreshold));
		// Buttons marked actionOnDown fire on press. All others fire on release, and only under
		// the rule above.
		if ((button.actionOnDown && buttonEvent == ButtonEvents.onDown) || (!button.actionOnDown && buttonEvent == ButtonEvents.onUp && fromSameButton))
		{
			if (button is LevelButton)
			{
				// Level buttons only change the current gallery's selection; the sound plays only
				// when SelectLevelButton returns true.
				bool setButton = currentLevelGallery.SelectLevelButton(button as LevelButton);
				if (setButton == true)
				{
					AudioManager.Singleton.Play (levelButtonSelectedClip);
				}
			}
			else if (button is DLCLevelPackCard && currentLevelGallery is DLCLevelGallery)
			{
				// Pack cards are handled only while the DLC gallery is current; elsewhere a card
				// falls through to its action string in the else branch.
				bool setButton = dlcLevelGallery.SelectDLCLevelPackCard(button as DLCLevelPackCard);
				if (setButton == true)
				{
					AudioManager.Singleton.Play (levelButtonSelectedClip);
				}
			}
			else
			{
				DoButtonAction(button.action);
			}
		}
		
		// Tooltips update on hover and exit whether or not the press or release branch above
		// fired.
		if (buttonEvent == ButtonEvents.onHover)
		{
			levelSelectHUD.ShowTooltip(button.tooltip);
		}
		else if (buttonEvent == ButtonEvents.onExit)
		{
			levelSelectHUD.ShowTooltip(string.Empty);
		}
	}

	/// <summary>
	/// Dispatches action strings from buttons and from Update. Nothing runs while inputEnabled is
	/// false.
	/// </summary>
	public override void DoButtonAction(string action)
	{
		if (!inputEnabled) { return; }
		
		if (action == "leave")
		{
			GUIController.Instance.SetScreen(mainScreen);
		}
		else if (action == "play" || action == "view")
		{
			LoadSelectedLevel();
		}
		else if (action == "unlock")
		{
			// Unlocking first needs the adjacent level unlocked. The currency then depends on the
			// gallery: teeth for the normal gallery, kneecaps for the awesome and DLC galleries.
			if (currentLevelGallery.IsAdjacentUnlocked)
			{
				LevelButton levelButton = currentLevelGallery.SelectedLevelButton;
				
				// If the current gallery matches none of the three, canAfford stays false and the
				// too-poor message shows.
				bool canAfford = false;
				if (instance.IsCurrentGallery_Normal)
				{
					canAfford = PlayerData.Teeth >= levelButton.Data.cost;
				}
				else if (instance.IsCurrentGallery_Awesome)
				{
					canAfford = PlayerData.Kneecaps >= levelButton.Data.cost;
				}
				else if (instance.IsCurrentGallery_DLC)
				{
					canAfford = PlayerData.Kneecaps >= levelButton.Data.cost;
				}
				
				if (canAfford)
				{
					// An affordable level that costs 0 gets the Tutorial can't-unlock message
					// instead of an unlock prompt. Example: cost 0 with 5 teeth shows the Tutorial
					// reason.
					if (levelButton.Data.cost > 0)
					{					
						ChoiceScreen.instance.ShowUnlock();
						GUIController.Instance.SetScreen(choiceScreen);
					}
					else
					{
						ChoiceScreen.instance.ShowCantUnlock(ChoiceScreen.CantUnlockReasons.Tutorial);
						GUIController.Instance.SetScreen(choiceScreen);
					}
				}
				else
				{
					ChoiceScreen.instance.ShowCantUnlock(ChoiceScreen.CantUnlockReasons.TooPoor);
					GUIController.Instance.SetScreen(choiceScreen);
				}
			}
			else
			{
				ChoiceScreen.instance.ShowCantUnlock(ChoiceScreen.CantUnlockReasons.UnlockAdjacent);
				GUIController.Instance.SetScreen(choiceScreen);
			}
		}
		else if (action == "noo")
		{
			// The level named "Excuse Me" gets its own tip text; every other selection gets a
			// random tip.
			LevelButton sel = currentLevelGallery.SelectedLevelButton;
			if (sel.Data.name == "Excuse Me")
			{
				ChoiceScreen.instance.ShowSpecialCaseTipText();
			}
			else
			{
				ChoiceScreen.instance.ShowRandomTipText();
			}
			GUIController.Instance.SetScreen(choiceScreen);
		}
		else if (action == "switchGalleryUp" || action == "switchGalleryDown" )
		{
			if (currentLevelGallery == null)
			{
				Debug.LogError("Current level gallery is NULL when trying to switch galleries.");
				return;
			}
			// galleryAbove and galleryBelow link the galleries in a chain. A null neighbour at
			// either end makes the switch do nothing, leaving input, prefs and colliders
			// untouched.
			LevelGallery newGallery = action == "switchGalleryUp" ? currentLevelGallery.galleryAbove : currentLevelGallery.galleryBelow;
			if (newGallery == null)
			{
				return;
			}
			
			timeOfGallerySwitch = Time.time;
			
			// The old gallery exits before the new one becomes current and enters.
			currentLevelGallery.Exit();
			currentLevelGallery = newGallery;
			currentLevelGallery.Enter();
			
			// Saves the name so InitLevelGalleries can restore this gallery; that method
			// recognises only "normal", "dlc" and "awesome".
			PlayerPrefs.SetString(PrefKeys.previouslySelectedLevelGallery, currentLevelGallery.galleryName);
			
			// At either end of the chain the arrow collider is turned off, so that arrow can't be
			// clicked.
			upArrowCollider.enabled = currentLevelGallery.galleryAbove != null;
			downArrowCollider.enabled = currentLevelGallery.galleryBelow != null;
			
			// Blocks input for 0.3 s after the switch. DisableInput turns input back on only if
			// this screen is still current.
			StartCoroutine(DisableInput(0.3f));
		}
		else if (action == "buyDLCLevelPack")
		{
			if (currentLevelGallery != dlcLevelGallery)
			{
				Debug.LogError("Got button action buyDLCLevelPack in non DLC gallery. This shouldn't happen!");
				return;
			}
			
			if (dlcLevelGallery.selectedDLCLevelPackCard == null)
			{
				Debug.LogError("There's no selected DLC Level Pack Card in DLC gallery. How'd we get the buy action?");
				return;
			}
			
			// On standalone, the pack's appID is converted to uint for the Steam store overlay;
			// Convert.ToUInt32 throws if it is not a valid unsigned number.
			if (Utilities.platform == Platform.Standalone)
			{
				Debug.Log("Going to store page with appID: " + dlcLevelGallery.selectedDLCLevelPackCard.packData.appID);
				SteamLinkHook.Instance.BringUpStorePageWithOverlay(Convert.ToUInt32(dlcLevelGallery.selectedDLCLevelPackCard.packData.appID));
			}
			else if (Utilities.IsiOS)
			{
				Debug.Log("Trying to purchase DLC with product identifier: " + dlcLevelGallery.selectedDLCLevelPackCard.packData.iOSProductIdentifier);
			}
		}
		else if (action == "goToFirstLevelOfDLCLevelPack")
		{
			if (currentLevelGallery != dlcLevelGallery)
			{
				Debug.LogError("Got button action goToFirstLevelOfDLCLevelPack in non DLC gallery. This shouldn't happen!");
				return;
			}
			
			if (dlcLevelGallery.selectedDLCLevelPackCard == null)
			{
				Debug.LogError("There's no selected DLC Level Pack Card in DLC gallery. How'd we get the goToFirstLevel action?");
				return;
			}
			
			// Jumps to the pack's first level button, so the pack's levelButtons must hold at
			// least one entry.
			dlcLevelGallery.SelectLevelButton(dlcLevelGallery.selectedDLCLevelPackCard.levelButtons[0]);
		}
		else if (action == "leaderboardLevel")
		{
			
		}
		else if (action == "restoreTransactions")
		{
			dlcLevelGallery.UnlockSelectedDLCPackViaCheat();
			normalLevelGallery.UnlockAllLevelsViaCheat();
		}
	}
	
	/// <summary>
	/// If the screen changes during the wait, input stays off until Show or TransitionIn turns it
	/// back on.
	/// </summary>
	IEnumerator DisableInput(float duration)
	{
		inputEnabled = false;
		yield return new WaitForSeconds(duration);
		if (GUIController.Instance.currentScreen == this)
		{
			inputEnabled = true;
		}
	}

	/// <summary>
	/// Passes the selected data through static fields. A level goes to GameController.LevelData
	/// with the game scene; a replay or item goes to LevelReplay.ReplayData with the replay scene.
	/// The loading screen's TransitionIn then loads LoadingScreen.levelToLoad.
	/// </summary>
	public void LoadSelectedLevel()
	{
		if (Options.MusicEnabled)
		{
			MenuAudio.instance.FadeMusic();
		}
		LevelButtonData levelData = currentLevelGallery.SelectedLevelButton.Data;
		
		if (levelData.type == LevelButtonData.ButtonType.level)
		{
			GameController.LevelData = levelData;
			LoadingScreen.levelToLoad = SceneNames.gameScene;
		}
		else if (levelData.type == LevelButtonData.ButtonType.replay || levelData.type == LevelButtonData.ButtonType.item)
		{
			LevelReplay.ReplayData = levelData;
			LoadingScreen.levelToLoad = SceneNames.replayScene;
		}
		
		LoadingIndicator.instance.ShowIndicator();
		GUIController.Instance.SetScreen(loadingScreen);
	}

	void Update()
	{
		if (GUIController.Instance.currentScreen != this)
		{
			return;
		}
		
		// Alpha rises by skyboxFadeSpeed per second and stops at 1. Example: a speed of 2 takes it
		// from 0 to 1 in half a second.
		Color skyboxColor = skyboxMat.color;
		skyboxColor.a = Mathf.Min(1f, skyboxColor.a + Time.deltaTime * skyboxFadeSpeed);
		skyboxMat.color = skyboxColor;
		
		// The timer grows every frame and resets only when the cursor moves more than 40 units
		// from the last stable point; DoButton reads it.
		stableMousePositionTimer += Time.deltaTime;
		if (Vector2.Distance(Cursor.Singleton.MousePosition, lastStableMousePosition) > stableMousePositionDeltaThreshold)
		{
			lastStableMousePosition = Cursor.Singleton.MousePosition;
			stableMousePositionTimer = 0f;
		}
		
		if (inputEnabled)
		{
			
			if (currentLevelGallery != null)
			{
				// With either shift key held, vertical input switches galleries instead of moving
				// the selection.
				if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
				{
					if (GameInput.VerticalSlowRepeat > 0f)
					{
						DoButtonAction("switchGalleryUp");
					}
					else if (GameInput.VerticalSlowRepeat < 0f)
					{	
						DoButtonAction("switchGalleryDown");
					}
				}
				else if ((GameInput.VerticalSlowRepeat < 0f && currentLevelGallery.MoveSelectionDown()) ||
				         (GameInput.VerticalSlowRepeat > 0f && currentLevelGallery.MoveSelectionUp()) ||
				         (GameInput.HorizontalSlowRepeat > 0f && currentLevelGallery.MoveSelectionRight()) ||
				         (GameInput.HorizontalSlowRepeat < 0f && currentLevelGallery.MoveSelectionLeft()))
				{
					// Each Move method is called only when its direction is pressed, and checking
					// stops at the first one that returns true; the select sound plays only then.
					AudioManager.Singleton.Play (levelButtonSelectedClip);
				}
			}
			
			if (GameInput.Escape)
			{
				GUIController.Instance.SetScreen(mainScreen);
			}
			// The Okay axis runs the current gallery's play-button action whenever a level is
			// selected.
			if (Input.GetAxisRaw("Okay") > 0f && currentLevelGallery.SelectedLevelButton != null)
			{
				DoButtonAction(currentLevelGallery.playButton.action);
			}
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				DoButtonAction("leave");
			}
		}
	}
	
	/// <summary>
	/// Both demo and full unlock affect only the normal gallery, then refresh the current gallery,
	/// which may be a different one.
	/// </summary>
	public void UnlockDemoLevels()
	{
		normalLevelGallery.UnlockAllLevelsViaCheat();
		
		//Refresh selection just in case..
		currentLevelGallery.RefreshSelection();
	}
	
	public void UnlockAllLevels()
	{
		print ("UNLOCKING");
		normalLevelGallery.UnlockAllLevelsViaCheat();
		
		//Refresh selection just in case..
		currentLevelGallery.RefreshSelection();
	}
	
	/// <summary>
	/// Unlocks the DLC gallery's levels, then refreshes whichever gallery is current.
	/// </summary>
	public void UnlockDLCLevels()
	{
		print ("UNLOCKING DLC");
		dlcLevelGallery.UnlockAllLevelsViaCheat();
		
		//Refresh selection just in case..
		currentLevelGallery.RefreshSelection();
	}
	
	/// <summary>
	/// Unlocks the selected level of the current gallery and refreshes it.
	/// </summary>
	public void UnlockSelectedLevel()
	{
		if (currentLevelGallery != null)
		{
			currentLevelGallery.UnlockSelectedLevelViaCheat();
			currentLevelGallery.RefreshSelection();
		}
	}
	
	/// <summary>
	/// Acts only while the DLC gallery is current.
	/// </summary>
	public void UnlockSelectedDLCPack()
	{
		if (currentLevelGallery != null && IsCurrentGallery_DLC)
		{
			dlcLevelGallery.UnlockSelectedDLCPackViaCheat();
			dlcLevelGallery.RefreshSelection();
		}
	}
	

	
	/// <summary>
	/// Does nothing when returning from the choice screen. Otherwise it counts entries of type
	/// level that are not Locked, per level type, across the shared levelButtonDataDictionary. The
	/// awesome gallery uses the awesome count and its clips; the normal and DLC galleries use the
	/// normal count. At most one clip plays per call.
	/// </summary>
	void HandleNebin()
	{
		if (GUIController.Instance.lastScreen == ChoiceScreen.instance)
		{
			return;
		}
		
		int numNormalLevelsCompleted = 0;
		int numAwesomeLevelsCompleted = 0;
		foreach (LevelButtonData data in LevelGallery.levelButtonDataDictionary.Values)
		{
			if (data.type == LevelButtonData.ButtonType.level && data.levelType == LevelButtonData.LevelType.Normal && !data.Locked)
			{
				numNormalLevelsCompleted += 1;
			}
			if (data.type == LevelButtonData.ButtonType.level && data.levelType == LevelButtonData.LevelType.Awesome &&  !data.Locked )
			{
				numAwesomeLevelsCompleted += 1;
			}
		}
		
		if (instance.IsCurrentGallery_Awesome == true)
		{
			for (int i = 0; i < awesomeNebinClips.Length; i++)
			{
				NebinClip clip = awesomeNebinClips[i];
				
				// The first clip in array order wins. Example: clips numbered 3 and 6, 7 unlocked
				// levels and a saved index of 0 play clip 3 and save 3; the next entry plays clip
				// 6.
				if (numAwesomeLevelsCompleted > clip.number && PlayerData.AwesomeNebinIndex < clip.number)
				{
					StartCoroutine(PlayNebinClip(clip.clip));
					PlayerData.AwesomeNebinIndex = clip.number;
					break;
				}
			}
		}
		else
		{
			for (int i = 0; i < nebinClips.Length; i++)
			{
				NebinClip clip = nebinClips[i];
				
				if (numNormalLevelsCompleted > clip.number && PlayerData.NebinIndex < clip.number)
				{
					StartCoroutine(PlayNebinClip(clip.clip));
					PlayerData.NebinIndex = clip.number;
					break;
				}
			}
		}
	}
				
	/// <summary>
	/// Plays a timed sequence: after 0.5 s it ducks the music to 0.05 and plays the crackle, after
	/// 2.5 s more it starts the noise, and 0.25 s later it plays the clip itself.
	/// </summary>
	IEnumerator PlayNebinClip(AudioClip nebinClip)
	{
		yield return new WaitForSeconds(0.5f);
		if (Options.MusicEnabled)
		{
			MenuAudio.instance.levelSelectMusic.TargetVolume = 0.05f;
		}
		
		AudioManager.Singleton.Play (radioCrackleClip);
		
		yield return new WaitForSeconds(2.5f);
		
		AudioSource radioNoiseSource = AudioManager.Singleton.Play(radioNoiseClip, 0.5f, 1f, true);
		
		yield return new WaitForSeconds(0.25f);
		
		AudioSource nebinSource = AudioManager.Singleton.Play (nebinClip);
		
		// Polled every frame. If the main screen becomes current while the clip plays, both
		// sources stop with the off sound and the music volume is left ducked.
		while (nebinSource.isPlaying)
		{
			if (GUIController.Instance.currentScreen == MainScreen.instance)
			{
				AudioManager.Singleton.Play(radioOffClip);
				radioNoiseSource.Stop();
				nebinSource.Stop();
				yield break;
			}
			yield return null;
		}
		
		yield return new WaitForSeconds(0.5f);
		// Music returns to full volume only if music is on and the main screen is not current.
		if (Options.MusicEnabled && GUIController.Instance.currentScreen != MainScreen.instance)
		{
			MenuAudio.instance.levelSelectMusic.TargetVolume = 1f;
		}
	
		AudioManager.Singleton.Play(radioOffClip);
		radioNoiseSource.Stop();
	}
	
	/// <summary>
	/// Chooses the current gallery only the first time, from the saved name with "normal" as the
	/// default. A name other than the three listed leaves currentLevelGallery null.
	/// </summary>
	public void InitLevelGalleries()
	{
		if (currentLevelGallery == null)
		{
			string previousGalleryName = PlayerPrefs.GetString(PrefKeys.previouslySelectedLevelGallery, "normal");
			if (previousGalleryName == "normal")
			{
				currentLevelGallery = normalLevelGallery;
			}
			else if (previousGalleryName == "dlc")
			{
				currentLevelGallery = dlcLevelGallery;
			}
			else if (previousGalleryName == "awesome")
			{
				currentLevelGallery = awesomeLevelGallery;
			}
		}
		
		// All three galleries are initialised on every entry, before the current one enters.
		normalLevelGallery.Init();
		dlcLevelGallery.Init();
		awesomeLevelGallery.Init();
		
		currentLevelGallery.Enter();
		
		// Alpha is forced to 1, so the skybox shows fully at once.
		Color skyboxColor = skyboxMat.color;
		skyboxColor.a = 1f;
		skyboxMat.color = skyboxColor;
		
		levelSelectCamera.ImmediatelyMoveToCurrentGalleryHeight();
		
		upArrowCollider.enabled = currentLevelGallery.galleryAbove != null;
		downArrowCollider.enabled = currentLevelGallery.galleryBelow != null;
	}

	/// <summary>
	/// Sets up like Show, but switches music with false and fades the plane from 1 to 0 over
	/// transitionTime. Example: 0.2 s in, alpha is 1 - 0.2/0.5 = 0.6. Input turns on only after the
	/// fade.
	/// </summary>
	public override IEnumerator TransitionIn()
	{
		InitLevelGalleries();
		
		if (Options.MusicEnabled)
		{
			MenuAudio.instance.SwitchToLevelSelectMusic(false);
		}
		HandleNebin();
		foreach (Camera cam in cameras)
		{
			cam.enabled = true;
		}
		
		// Restores the camera z and roll that TransitionOut changed.
		Vector3 localPos = camT.localPosition;
		localPos.z = camStartingLocalZPosition;
		camT.localPosition = localPos;
		camT.localRotation = camStartingLocalRotation;
		
		foreach (Light l in lights)
		{
			l.enabled = true;
		}
		
		AudioManager.Singleton.Play(enterClip);
		
		float startTime = Time.time;
		while (Time.time - startTime < transitionTime)
		{
			FadePlane.instance.Alpha = 1f - (Time.time - startTime) / transitionTime;
			yield return null;
		}
		FadePlane.instance.Alpha = 0f;
		
		inputEnabled = true;
	}

	/// <summary>
	/// Input goes off first. Over 0.5 s the plane turns opaque while the camera backs off 16 units
	/// per second and rolls 16 degrees per second, about 8 of each in total; then the cameras and
	/// lights turn off.
	/// </summary>
	public override IEnumerator TransitionOut()
	{
		inputEnabled = false;
		float startTime = Time.time;
		while (Time.time - startTime < transitionTime)
		{
			FadePlane.instance.Alpha = (Time.time - startTime) / transitionTime;
			camT.localPosition -= Vector3.forward * Time.deltaTime * 16f;
			camT.localRotation *= Quaternion.AngleAxis(Time.deltaTime * 16f * -1f, Vector3.forward);
			yield return null;
		}
		FadePlane.instance.Alpha = 1f;
		
		foreach (Camera cam in cameras)
		{
			cam.enabled = false;
		}
		
		foreach (Light l in lights)
		{
			l.enabled = false;
		}
	}
	
	/// <summary>
	/// Instant counterpart of TransitionIn, with no fade and no enter sound.
	/// </summary>
	public override void Show()
	{
		InitLevelGalleries();
		
		if (Options.MusicEnabled)
		{
			MenuAudio.instance.SwitchToLevelSelectMusic(true);
		}
				
		HandleNebin();
		foreach (Camera cam in cameras)
		{
			cam.enabled = true;
		}
		
		Vector3 localPos = camT.localPosition;
		localPos.z = camStartingLocalZPosition;
		camT.localPosition = localPos;
		camT.localRotation = camStartingLocalRotation;
		
		foreach (Light l in lights)
		{
			l.enabled = true;
		}
		
		FadePlane.instance.Alpha = 0f;
		
		inputEnabled = true;
	}
	
	/// <summary>
	/// Instant counterpart of TransitionOut, leaving the fade plane opaque.
	/// </summary>
	public override void Hide()
	{
		inputEnabled = false;
		
		foreach (Camera cam in cameras)
		{
			cam.enabled = false;
		}
		
		foreach (Light l in lights)
		{
			l.enabled = false;
		}
		
		FadePlane.instance.Alpha = 1f;
	}
}
