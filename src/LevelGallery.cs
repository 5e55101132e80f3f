/*
 * Builds and runs one scrollable gallery of level buttons for the level select screen. Awake fills
 * a static name-to-data dictionary the first time any gallery wakes, and all galleries share it.
 * Init then reads this gallery's own newline-separated button order, lays the buttons out in
 * columns of cs rows and restores the saved selection. Each frame UpdateLevelButtons rebuilds
 * every column's pose from its stored initial position, bends the row onto a parabola around the
 * camera and, when enabled, moves columns from end to end so the row wraps. Selection moves
 * between neighbours through a column-major index into levelButtons, and the unlock methods change
 * the shared data and then refresh how buttons look.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

public class LevelGallery : MonoBehaviour {

	protected const float buttonAlphaSmoothTime = 0.2f;
	/// <summary>
	/// Degrees of column yaw per unit of normalized horizontal offset from the camera, chosen in
	/// Awake by screen shape. For example, a column half a viewport extent to the right turns -9.5
	/// degrees with the 16:9 value.
	/// </summary>
	protected const float fiveByFourParabolaRotationFactor = 25f;
	protected const float fourByThreeParabolaRotationFactor = 25f;
	protected const float threeByTwoParabolaRotationFactor = 28f;
	protected const float sixteenByTenParabolaRotationFactor = 21f;
	protected const float sixteenByNineParabolaRotationFactor = 19f;
	protected const float iPadFourByThreeParabolaRotationFactor = 30f;
	/// <summary>
	/// Order files are split on this character, so each line names one button; Init skips blank
	/// lines and lines that start with "&lt;!--".
	/// </summary>
	protected const char levelButtonOrderDelimiter = '\n';
	
	/// <summary>
	/// Resources path of the shared data file, loaded unless Options.demoBuild selects the demo
	/// path.
	/// </summary>
	public const string levelButtonDataPath = "iOSLevelButtonData";
	public const string levelButtonDataDemoPath = "LevelButtonDataDemo";
	/// <summary>
	/// Prefix for per-button textures; Init appends the data name with every ':' and '?' removed.
	/// </summary>
	public const string levelButtonTexturesPath = "Level Button Textures/";
	
	protected const string levelTooltip = "Tap to select this level, then tap UNLOCK or PLAY.";
	protected const string itemTooltip = "Tap to select this here item.";
	protected const string replayTooltip = "Tap to select this video, then hit UNLOCK or VIEW.";
	protected const string tipTooltip = "This is a button we're working on. Right now.";
	
	public string galleryName = null;
	
	/// <summary>
	/// Also the stride of TwoToOneDimensionalIndex and the limit for up and down moves. Awake
	/// lowers it to 3 on mobile, so it must be final before Init lays out buttons.
	/// </summary>
	protected int cs = 5; //number of rows
	
	/// <summary>
	/// Stays 0 unless Awake sees a mobile platform and sets it to 0.25.
	/// </summary>
	protected float buttonMargin;
	public float selectedButtonMoveForwardDistance;
	/// <summary>
	/// Centre-to-centre spacing of both rows and columns: the button prefab's rendered height plus
	/// the margin.
	/// </summary>
	protected float buttonDistance;
	/// <summary>
	/// Half the height of a column. With cs 5 and spacing 1 it is 2, so row 0 sits 2 below the
	/// column origin and row 4 sits 2 above it.
	/// </summary>
	protected float rowZeroHeight;
	
	public AnimationCurve fadeButtonCurve;
	
	public Transform selectedGlowPlane;
	protected Material selectedGlowPlaneMaterial;
	/// <summary>
	/// Restored on each selection, because the glow plane is reparented under a new button every
	/// time.
	/// </summary>
	protected Vector3 selectedGlowPlaneInitialLocalScale;
	
	/// <summary>
	/// Stays 0, which means no column rotation, when Awake matches neither Platform.iPad nor any of
	/// the five listed aspect ratios.
	/// </summary>
	protected float parabolaRotationFactor;
	/// <summary>
	/// Scales parabola depth in UpdateLevelButtons: the depth offset is xRange squared over four
	/// times this value, so a larger value gives a flatter curve.
	/// </summary>
	public float parabolaDepthDivider;
	
	public GameObject levelButtonPrefab;
	public GameObject levelButtonColumnPrefab;
	/// <summary>
	/// When true, UpdateLevelButtons moves columns from one end of the list to the other so the row
	/// appears endless.
	/// </summary>
	public bool wrapAround = false;
	
	public GameObject menuLSMusic;
	
	public Cubemap lockedEnvMap;
	public Cubemap unlockedEnvMap;
	public Cubemap hoverEnvMap;
	
	public GameObject lsTutPrefab;
	
	[System.NonSerialized]
	public Transform t;
	[System.NonSerialized]
	public float cameraXPos;
	[System.NonSerialized]
	public List<LevelButton> levelButtons;
	[System.NonSerialized]
	public LinkedList<LevelButtonColumn> levelButtonColumns;
	[System.NonSerialized]
	public float leftEdgeXPos;
	[System.NonSerialized]
	public float rightEdgeXPos;

	public Texture2D[] skyboxTextures;
	/// <summary>
	/// The two six-slot texture sets of the skybox material. SetupSkybox copies the second set into
	/// the first and loads new textures into the second, pairing entries by index.
	/// </summary>
	protected static readonly string[] skyboxTextureNames1 = new string[] { "_FrontTex", "_BackTex", "_LeftTex", "_RightTex", "_UpTex", "_DownTex" };
	protected static readonly string[] skyboxTextureNames2 = new string[] { "_FrontTex2", "_BackTex2", "_LeftTex2", "_RightTex2", "_UpTex2", "_DownTex2" };

	public AudioClip wooshSound;

	protected bool initialized = false;
	
	protected LevelButton selectedLevelButton;
	public LevelButton SelectedLevelButton {
		get {
			return selectedLevelButton;
		}
	}
	
	/// <summary>
	/// PlayerPrefs key under which the selected button's data name is saved on every non-null
	/// selection, and from which Init reads it back.
	/// </summary>
	protected string previouslySelectedLevelButtonPrefKey;
	
	public LevelSelectPlayButton playButton;

	public TextAsset galleryButtonsTextAsset;
	public TextAsset galleryButtonsDemoTextAsset;
	
	/// <summary>
	/// Static, so it is loaded once and shared by every gallery; a name that appears in several
	/// order files maps to the same data object.
	/// </summary>
	public static Dictionary<string, LevelButtonData> levelButtonDataDictionary;
	protected string defaultLevelSelection;	
	/// <summary>
	/// When the data file is loaded, each tip entry except the one named "Excuse Me" gets a random
	/// index into this array.
	/// </summary>
	public static readonly string[] randomTipNames = new string[] { "Who Knows?", "Error 404 Means Hidden Treasure", "The Number You Have Dialed is Not in Service", "Nobody's Home. Avast You.",
                                                                "This is My Private Area", "Stop Touching Me", "This is a Secret Place", "Exceptional Knowledge", "This is The Best Thing Ever", "We Love Combing Your Luxurious Hair"};
	
	public LevelSelectHUD levelSelectHUD;
	public LevelSelectCamera levelSelectCamera;
	
	public LevelGallery galleryAbove;
	public LevelGallery galleryBelow;

	/// <summary>
	/// True when any of the four neighbours of the selection exists and is unlocked. Left and right
	/// wrap across the ends of the row. With no selection, all four lookups return null and the
	/// result is false.
	/// </summary>
	public bool IsAdjacentUnlocked {
		get {
			LevelButton left = LeftAdjacentButton(SelectedLevelButton);
			LevelButton right = RightAdjacentButton(SelectedLevelButton);
			LevelButton up = UpAdjacentButton(SelectedLevelButton);
			LevelButton down = DownAdjacentButton(SelectedLevelButton);
			return ((left != null && !left.Data.Locked) || (right != null && !right.Data.Locked) || 
					(up != null && !up.Data.Locked) || (down != null && !down.Data.Locked));
		}
	}
	
	/// <summary>
	/// Runs before Init. The platform settings must come first, because cs and buttonMargin feed
	/// buttonDistance and rowZeroHeight.
	/// </summary>
	protected virtual void Awake() {
		t = transform;
		
		// Mobile uses three rows with a margin; other platforms keep the default of five rows and
		// no margin.
		if(Utilities.IsiOS || Utilities.IsAndroid) {
			cs = 3;
			buttonMargin = 0.25f;
		}
			
		// Uses the prefab's renderer bounds, so the spacing follows the button's world height at
		// its prefab scale.
		buttonDistance = levelButtonPrefab.renderer.bounds.size.y + buttonMargin;
		rowZeroHeight = (cs * 0.5f - 0.5f) * buttonDistance;
		
		selectedGlowPlaneMaterial = selectedGlowPlane.renderer.material;
		selectedGlowPlaneInitialLocalScale = selectedGlowPlane.localScale;
		
		// Platform.iPad takes precedence over the aspect ratio check.
		if(Utilities.platform == Platform.iPad) {
			parabolaRotationFactor = iPadFourByThreeParabolaRotationFactor;
		}
		else {
			AspectRatio aspectRatio = AspectRatios.GetAspectRatio();
			if(aspectRatio == AspectRatio.Aspect5by4) {
				parabolaRotationFactor = fiveByFourParabolaRotationFactor;
			}
			else if(aspectRatio == AspectRatio.Aspect4by3) {
				parabolaRotationFactor = fourByThreeParabolaRotationFactor;
			}
			else if(aspectRatio == AspectRatio.Aspect3by2) {
				parabolaRotationFactor = threeByTwoParabolaRotationFactor;
			}
			else if(aspectRatio == AspectRatio.Aspect16by10) {
				parabolaRotationFactor = sixteenByTenParabolaRotationFactor;
			}
			else if(aspectRatio == AspectRatio.Aspect16by9) {
				parabolaRotationFactor = sixteenByNineParabolaRotationFactor;
			}
		}

		// Only the first gallery to wake reads the data file and initializes the leaderboards;
		// later galleries reuse the static dictionary.
		if(levelButtonDataDictionary == null) {
			LoadLevelButtonData(Resources.Load(Options.demoBuild ? levelButtonDataDemoPath : levelButtonDataPath, typeof(TextAsset)) as TextAsset);

            Debug.Log(Utilities.platform);
			if(Utilities.platform == Platform.Standalone) {
				SteamLeaderboardsInitializer.Instance.InitializeLeaderboards();
			}
		}
		
		previouslySelectedLevelButtonPrefKey = PrefKeys.previouslySelectedNormalLevelButton;
		
		defaultLevelSelection = "An Auspicious Start to the Best Summer Ever";
		
		// The default level is unlocked on every Awake, regardless of its Locked value in the
		// loaded data.
		if(levelButtonDataDictionary.ContainsKey(defaultLevelSelection)) {
			levelButtonDataDictionary[defaultLevelSelection].Locked = false;
		}
		else {
			Debug.Log("Default level selection " + defaultLevelSelection + " could not be unlocked!");
		}
	}
	
	/// <summary>
	/// Builds the gallery once; later calls return at once. Expects Awake to have loaded the shared
	/// dictionary and set cs, since the row count, spacing and dictionary lookups are all used
	/// here.
	/// </summary>
	public virtual void Init () {
		if(initialized) {
			return;
		}
		initialized = true;

		//parse data			
		levelButtons = new List<LevelButton>(40);
		levelButtonColumns = new LinkedList<LevelButtonColumn>();
		
		TextAsset buttonsTextAsset = Options.demoBuild ? galleryButtonsDemoTextAsset : galleryButtonsTextAsset;
		string[] buttonNames = buttonsTextAsset.text.Split(levelButtonOrderDelimiter);
		
		int currentColumn = 0; //what col of btns we're on
		int currentRow = 0;     //and what row within that col
		LinkedListNode<LevelButtonColumn> currentColumnNode = null;
		
		foreach (string buttonName in buttonNames) {
			if(buttonName == null || buttonName == string.Empty) {
				continue;
			}
			//it's a comment
			if (buttonName.StartsWith("<!--")) {
				continue;
			}
			//it's a new column
			if(currentRow >= cs) {
				currentRow = 0;
				currentColumn++;
				currentColumnNode = currentColumnNode.Next;
			}
			
			// With cs 3 and spacing 1, rowZeroHeight is 1. Row 0 gets initY 1 and ends one unit
			// below the column origin, row 1 sits at the origin and row 2 one unit above it, so
			// rows fill from bottom to top.
			float initX = currentColumn * buttonDistance;
			float initY = rowZeroHeight - (currentRow * buttonDistance);
			Vector3 nextButtonPosition = t.position;

			//shift right to get to correct column
			nextButtonPosition += Vector3.right * initX;
			
			//new column
			if(currentColumnNode == null) {
				// The column is created at the gallery origin shifted right only, so its origin
				// lies at the vertical middle of its buttons.
				LevelButtonColumn newColumn = ((GameObject)Instantiate(levelButtonColumnPrefab, nextButtonPosition, Quaternion.identity)).GetComponent<LevelButtonColumn>();
				newColumn.gameObject.name = "Column" + currentColumn;
				newColumn.t.parent = t;
				// Displayed column numbers start at 1, while indices start at 0.
				newColumn.SetColumnNumber(currentColumn + 1);
				currentColumnNode = new LinkedListNode<LevelButtonColumn>(newColumn);
				levelButtonColumns.AddLast(currentColumnNode);
			}
			//now go down to correct spot in that column
			nextButtonPosition += Vector3.down * initY;
			//instantiate new level button
			GameObject newButtonGameObject = (GameObject)Instantiate(levelButtonPrefab, nextButtonPosition, Quaternion.identity);
			LevelButton newButton = newButtonGameObject.GetComponent<LevelButton>();
			newButton.column = currentColumnNode.Value;
			currentColumnNode.Value.levelButtons.Add(newButton);
			newButton.t.parent = currentColumnNode.Value.t;
			// Recorded after parenting, so the value is relative to the column.
			newButton.initialLocalPosition = newButton.t.localPosition;
			// A button whose name is missing from the shared dictionary is destroyed without
			// advancing the row, so the next name takes its slot.
			if(levelButtonDataDictionary.ContainsKey(buttonName)) {
				newButton.Data = levelButtonDataDictionary[buttonName];
			} else {
				Debug.Log("Level not contained in dictionary: " + buttonName);
				Destroy(newButtonGameObject);
				continue;
			}
			string truncatedButtonName = Regex.Replace(newButton.Data.name, "[:?]", string.Empty);
			newButton.SetTextureMap(Resources.Load(levelButtonTexturesPath + truncatedButtonName, typeof(Texture2D)) as Texture2D);
			levelButtons.Add(newButton);
			// Stored as (column, row), where row counts vertical slots from the bottom.
			newButton.indices = new Int2(currentColumn, currentRow);
			
			//new row
			currentRow++;
			
			RefreshLevelButtonEnvMapAndTooltip(newButton);
		}

		// The edges use list order, so they are the positions of the first and last buttons that
		// were created successfully.
		CalculateGalleryEdges();
		
		// Tries the saved name first, then the default level, then the first button; a name only
		// counts if its data has a button reference.
		string selectedButtonName = PlayerPrefs.GetString(previouslySelectedLevelButtonPrefKey, defaultLevelSelection);
		if(levelButtonDataDictionary.ContainsKey(selectedButtonName) && levelButtonDataDictionary[selectedButtonName].button != null) {
			SelectLevelButton(levelButtonDataDictionary[selectedButtonName].button);
		} else if(levelButtonDataDictionary.ContainsKey(defaultLevelSelection) && levelButtonDataDictionary[defaultLevelSelection].button != null) {
			SelectLevelButton(levelButtonDataDictionary[defaultLevelSelection].button);
		}
		else {
			Debug.LogWarning("Neither previous level nor first level could be selected! Selecting the 0th level");
			SelectLevelButton(levelButtons[0]);
		}
		//spawn ls tut
		//If the spawn thingy has been activated in sandbox, and the player hasn't seen it before, then show it.
		if(PlayerPrefs.GetInt(PrefKeys.readyToSeeLsTut) == 1 &&
			PlayerPrefs.GetInt(PrefKeys.lsTutSeen) == 0) {
				Debug.Log("LS TUT SPAWNING");
				Instantiate(lsTutPrefab, lsTutPrefab.transform.position, lsTutPrefab.transform.localRotation);
				PlayerPrefs.SetInt(PrefKeys.lsTutSeen, 1);
		}

	}
	
	/// <summary>
	/// Reads the world x of the first and last entries in levelButtons, so at least one button must
	/// exist.
	/// </summary>
	protected virtual void CalculateGalleryEdges() {
		leftEdgeXPos = levelButtons[0].t.position.x;
		rightEdgeXPos = levelButtons[levelButtons.Count - 1].t.position.x;
	}	
	
	/// <summary>
	/// Aligning first matters, because RefreshSelection recomputes cameraXPos from the selected
	/// button's new position.
	/// </summary>
	public virtual void Enter() {
		AlignToCamera();
		//refresh selection to save curve point index changes
		RefreshSelection();
		SetupSkybox();
		
		if(Options.demoBuild && LevelSelectScreen.instance.currentLevelGallery != null) {
			LevelSelectScreen.instance.UnlockDemoLevels();
		}
	}
	
	public virtual void Exit() {	
	}

	/// <summary>
	/// Shifts the whole gallery in x so the selected button lies at camera x minus
	/// ButtonSelectedOffset. Example: camera at 10, offset 2 and button at 3 give a delta of 5,
	/// which puts the button at 8.
	/// </summary>
	protected virtual void AlignToCamera() {
		Vector3 repositionDelta = Vector3.right * (levelSelectCamera.t.position.x - (selectedLevelButton.t.position.x + levelSelectCamera.ButtonSelectedOffset));
		t.position += repositionDelta;
		if(levelButtonColumns != null) {
			foreach(LevelButtonColumn column in levelButtonColumns) {
				// Initial positions move too, because UpdateLevelButtons rebuilds each column's
				// position from initialPosition on every call and would otherwise pull the columns
				// back.
				column.initialPosition += repositionDelta;
			}
		}
		CalculateGalleryEdges();
	}
	
	/// <summary>
	/// SelectLevelButton returns early when passed the button that is already selected. Clearing
	/// the selection first forces a full reselect, which reruns the camera target, HUD, play
	/// button, preference and glow updates.
	/// </summary>
	public virtual void RefreshSelection() {
		if(SelectedLevelButton == null) {
			return;
		}

		LevelButton refreshedLevelButton = SelectedLevelButton;
		SelectLevelButton(null);
		SelectLevelButton(refreshedLevelButton);	
	}
	
	/// <summary>
	/// Requires skyboxTextures to hold at least six textures, matched by index to front, back,
	/// left, right, up and down. The outgoing set is copied into the first slots before the new set
	/// overwrites the second slots, and the colour alpha is reset to 0.
	/// </summary>
	protected void SetupSkybox() {
		for(int i = 0; i < skyboxTextureNames1.Length; i++) {
			LevelSelectScreen.instance.skyboxMat.SetTexture(skyboxTextureNames1[i], LevelSelectScreen.instance.skyboxMat.GetTexture(skyboxTextureNames2[i]));
		}
		for(int i = 0; i < skyboxTextureNames2.Length; i++) {
			LevelSelectScreen.instance.skyboxMat.SetTexture(skyboxTextureNames2[i], skyboxTextures[i]);
		}
		LevelSelectScreen.instance.skyboxMat.color = new Color(1f, 1f, 1f, 0f);
	}
	
	/// <summary>
	/// Expects Init to have built at least one column, since the loop reads the first node without
	/// a check.
	/// </summary>
	public virtual void UpdateLevelButtons() {	
		if(wrapAround) {
			// Caps each direction at ten column moves per call.
			int iterationSafety = 0;
			//wrap around on the left
			while(GetXRange(levelButtonColumns.First.Value.t.position.x) > -1f && iterationSafety < 10) {
				MoveColumnToFirst();
				iterationSafety++;
			}
			iterationSafety = 0;
			//wrap around on the right
			while(GetXRange(levelButtonColumns.Last.Value.t.position.x) < 1f && iterationSafety < 10) {
				MoveColumnToLast();
				iterationSafety++;
			}
		}
		//animate parabola
		LinkedListNode<LevelButtonColumn> columnNode = levelButtonColumns.First;
		LevelButtonColumn column;
		LinkedListNode<LevelButtonColumn> next;
		do {
			column = columnNode.Value;
			float xRange = GetXRange(column.t.position.x);
			Vector3 newPosition = column.initialPosition;
			// Depth grows with the square of the normalized offset. With parabolaDepthDivider 0.5,
			// an xRange of 1 pushes the column 0.5 further along z, and an xRange of 0 leaves it
			// at its initial depth.
			newPosition.z += xRange * xRange / (4f * parabolaDepthDivider);
			column.t.position = newPosition;
			
			// Columns to the right of the camera turn by negative angles about the vertical axis,
			// and columns to the left by positive angles.
			column.t.rotation = Quaternion.AngleAxis(-xRange * parabolaRotationFactor, Vector3.up);
			
			// Opacity is read from the curve at the absolute offset, so fading is the same on the
			// left and the right.
			column.Alpha = fadeButtonCurve.Evaluate(Mathf.Abs(xRange));
			
			next = columnNode.Next;
			columnNode = next;
		}
		while(next != null);

		if(SelectedLevelButton != null) {
			//move selected button forward
			Vector3 newButtonCenteredPosition = SelectedLevelButton.column.t.position;
			float newButtonOffsetFromCenter = rowZeroHeight - SelectedLevelButton.indices.y * buttonDistance;
			newButtonCenteredPosition += Vector3.down * newButtonOffsetFromCenter;
			SelectedLevelButton.t.position = newButtonCenteredPosition - (newButtonCenteredPosition - levelSelectCamera.t.position).normalized * selectedButtonMoveForwardDistance;
			
			//set selected button's selected (glow decal) alpha
			Utilities.SetMaterialAlpha(selectedGlowPlaneMaterial, SelectedLevelButton.Alpha);
		}
		else {
			//set selected button's selected (glow decal) alpha
			Utilities.SetMaterialAlpha(selectedGlowPlaneMaterial, 0f);
		}
	}
	/// <summary>
	/// Horizontal offset from the camera in units of the camera's viewportExtent: -1 and 1 are the
	/// view edges and 0 is the centre.
	/// </summary>
	private float GetXRange(float xPos) {
		return (xPos - levelSelectCamera.t.position.x) / levelSelectCamera.viewportExtent;
	}
	/// <summary>
	/// The recycled column is placed one spacing to the left of the column now after it. Its
	/// initial position is overwritten so that the parabola pass keeps it there.
	/// </summary>
	private void MoveColumnToFirst() {
		LinkedListNode<LevelButtonColumn> removedNode = levelButtonColumns.Last;
		levelButtonColumns.RemoveLast();
		levelButtonColumns.AddFirst(removedNode);
		levelButtonColumns.First.Value.t.position = levelButtonColumns.First.Next.Value.initialPosition - Vector3.right * buttonDistance;
		levelButtonColumns.First.Value.initialPosition = levelButtonColumns.First.Value.t.position;
	}
	/// <summary>
	/// Mirror of MoveColumnToFirst: the old first column goes one spacing to the right of the
	/// previous last column's initial position.
	/// </summary>
	private void MoveColumnToLast() {
		LinkedListNode<LevelButtonColumn> removedNode = levelButtonColumns.First;
		levelButtonColumns.RemoveFirst();
		levelButtonColumns.AddLast(removedNode);
		levelButtonColumns.Last.Value.t.position = levelButtonColumns.Last.Previous.Value.initialPosition + Vector3.right * buttonDistance;
		levelButtonColumns.Last.Value.initialPosition = levelButtonColumns.Last.Value.t.position;
	}
	
	/// <summary>
	/// Ignores null; otherwise unlocks the shared data at no cost and refreshes the button's look.
	/// </summary>
	public void ForceUnlockLevel(LevelButton levelButton) {
		if(levelButton == null) {
			return;
		}
		levelButton.Data.Locked = false;
		RefreshLevelButtonEnvMapAndTooltip(levelButton);
	}

	/// <summary>
	/// Does nothing before Init has built the buttons.
	/// </summary>
	public void RefreshLevelButtonAppearances() {
		if(levelButtons == null) {
			return;
		}
		foreach(LevelButton levelButton in levelButtons) {
			RefreshLevelButtonEnvMapAndTooltip(levelButton);
		}
	}

	/// <summary>
	/// Tip buttons never show the locked env map or overlay, and they keep their current env map;
	/// other types get the locked or unlocked look from Locked. The tooltip is chosen by type and
	/// left unchanged for any other type.
	/// </summary>
	protected void RefreshLevelButtonEnvMapAndTooltip(LevelButton levelButton) {
		if(levelButton.Data.Locked && levelButton.Data.type != LevelButtonData.ButtonType.tip) {
			levelButton.SetEnvMap(lockedEnvMap);
			levelButton.ShowLockedOverlay(true);
		}
		else {
			if(levelButton.Data.type != LevelButtonData.ButtonType.tip) {
				levelButton.SetEnvMap(unlockedEnvMap);
			}
			levelButton.ShowLockedOverlay(false);
		}
		if(levelButton.Data.type == LevelButtonData.ButtonType.level) {
			levelButton.tooltip = levelTooltip;
		}
		else if(levelButton.Data.type == LevelButtonData.ButtonType.item) {
			levelButton.tooltip = itemTooltip;
		}
		else if(levelButton.Data.type == LevelButtonData.ButtonType.replay) {
			levelButton.tooltip = replayTooltip;
		}
		else if(levelButton.Data.type == LevelButtonData.ButtonType.tip) {
			levelButton.tooltip = tipTooltip;
		}		
	}
	
	/// <summary>
	/// Selects the default level's button once buttons exist; the lookup indexes the dictionary
	/// directly, so the default name must be present in the data.
	/// </summary>
	public virtual void ResetSelection() {
		if(levelButtons == null) {
			return;
		}
		LevelButton defaultLevelButton = levelButtonDataDictionary[defaultLevelSelection].button;
		if(defaultLevelButton == null) {
			return;
		}
		SelectLevelButton(defaultLevelButton);
	}
	
	/// <summary>
	/// Requires a selection. Unlocks first, then deducts the data's cost from teeth for a normal
	/// level in a normal gallery, or from kneecaps for an awesome level in an awesome gallery; any
	/// other pairing only logs an error. Three named items also enable their matching player
	/// ability.
	/// </summary>
	public void UnlockSelectedLevelWithTeethOrKneecaps() {
		SelectedLevelButton.Data.Locked = false;
		//spend teeth
		if(LevelSelectScreen.instance.IsCurrentGallery_Normal && SelectedLevelButton.Data.levelType == LevelButtonData.LevelType.Normal) {
			PlayerData.Teeth -= SelectedLevelButton.Data.cost;
		}
		//spend kneecaps
		else if(LevelSelectScreen.instance.IsCurrentGallery_Awesome && SelectedLevelButton.Data.levelType == LevelButtonData.LevelType.Awesome) {
			PlayerData.Kneecaps -= SelectedLevelButton.Data.cost;
		}
		else {
			Debug.LogError("Can't unlock level " + SelectedLevelButton.Data.name + " in " + LevelSelectScreen.instance.currentLevelGallery.name + " level gallery.");
		}

		if(SelectedLevelButton.Data.name == "Flip-It Glove") {
			PlayerData.GloveEnabled = true;
		}
		else if(SelectedLevelButton.Data.name == "Graffiti Spraypaint") {
			PlayerData.SprayCanEnabled = true;
		}
		else if(SelectedLevelButton.Data.name == "The Power of Caffeine") {
			PlayerData.CaffeineEnabled = true;
		}
	}
	
	/// <summary>
	/// Unlocks every button in this gallery at no cost and enables all three abilities; requires
	/// Init to have run.
	/// </summary>
	public void UnlockAllLevelsViaCheat() {
		foreach(LevelButton levelButton in levelButtons) {
			levelButton.Data.Locked = false;
			RefreshLevelButtonEnvMapAndTooltip(levelButton);
		}
		PlayerData.GloveEnabled = true;
		PlayerData.SprayCanEnabled = true;
		PlayerData.CaffeineEnabled = true;
	}
	
	/// <summary>
	/// Unlocks exactly the buttons whose data cost is 11111, locks every other button, then enables
	/// all three abilities.
	/// </summary>
	public void UnlockDemoLevels() {
		foreach(LevelButton levelButton in levelButtons) {			
			if(levelButton.Data.cost == 11111) {
				levelButton.Data.Locked = false;
			}
			else {
					levelButton.Data.Locked = true;
			}
			RefreshLevelButtonEnvMapAndTooltip(levelButton);
		}
		PlayerData.GloveEnabled = true;
		PlayerData.SprayCanEnabled = true;
		PlayerData.CaffeineEnabled = true;
	}
	
	/// <summary>
	/// Same unlock as the paid path, but free and followed by a refresh of the button's look; does
	/// nothing when nothing is selected.
	/// </summary>
	public void UnlockSelectedLevelViaCheat() {
			if(SelectedLevelButton != null) {
				SelectedLevelButton.Data.Locked = false;
				if(SelectedLevelButton.Data.name == "Flip-It Glove") {
					PlayerData.GloveEnabled = true;
				}
				else if(SelectedLevelButton.Data.name == "Graffiti Spraypaint") {
					PlayerData.SprayCanEnabled = true;
				}
				else if(SelectedLevelButton.Data.name == "The Power of Caffeine") {
					PlayerData.CaffeineEnabled = true;
				}
				RefreshLevelButtonEnvMapAndTooltip(SelectedLevelButton);
			}
	}
	
	/// <summary>
	/// Replaces the static dictionary. LevelButtonData reads its fields from the same reader, so
	/// scanning resumes after the lines it consumed. For a repeated name the first entry is kept
	/// and the repeat is logged.
	/// </summary>
	private static void LoadLevelButtonData(TextAsset textAsset) {
		levelButtonDataDictionary = new Dictionary<string, LevelButtonData>(125);
		
		StringReader textAssetReader = new StringReader(textAsset.text);
		string line = string.Empty;
		while ((line = textAssetReader.ReadLine()) != null) {
			if(line.Contains(VerySimpleXml.StartNode("Data"))) {
				LevelButtonData newData = new LevelButtonData(textAssetReader);
				if(levelButtonDataDictionary.ContainsKey(newData.name)) {
					Debug.Log("Dictionary already contains " + newData.name);
				}
				else {
					levelButtonDataDictionary.Add(newData.name, newData);
				}
				if(newData.type == LevelButtonData.ButtonType.tip && newData.name != "Excuse Me") {
					// The random index is chosen once at load, so a tip keeps the same name until
					// the data is reloaded.
					newData.tipNameIndex = Random.Range(0, randomTipNames.Length);
				}
			}
		}
		textAssetReader.Close();
	}
	
	/// <summary>
	/// Returns false only when the button is already selected; passing null clears the selection.
	/// The play button and HUD are told of every change, null included, and only non-null
	/// selections are saved.
	/// </summary>
	public virtual bool SelectLevelButton(LevelButton levelButton) {
		if(selectedLevelButton == levelButton) {
			return false;
		}
		
		if(selectedLevelButton != null) {
			selectedLevelButton.Selected = false;
		}
		selectedLevelButton = levelButton;
		if(selectedLevelButton != null) {
			selectedLevelButton.Selected = true;
			cameraXPos = selectedLevelButton.t.position.x + levelSelectCamera.ButtonSelectedOffset;
			levelSelectCamera.velocity = 0;
		}

		playButton.LevelButtonSelected(selectedLevelButton);
		
		levelSelectHUD.ShowLevelData(selectedLevelButton);
	
		if(selectedLevelButton != null) {
			PlayerPrefs.SetString(previouslySelectedLevelButtonPrefKey, selectedLevelButton.Data.name);
		}
		
		// The glow plane is reparented to the new button, offset 0.001 along local z, and given
		// back its original scale.
		selectedGlowPlane.gameObject.active = selectedLevelButton != null;
		if(selectedLevelButton != null) {
			selectedGlowPlane.parent = selectedLevelButton.t;
			selectedGlowPlane.localPosition = new Vector3(0, 0, 0.001f);
			selectedGlowPlane.localRotation = Quaternion.identity;
			selectedGlowPlane.localScale = selectedGlowPlaneInitialLocalScale;
		}
		
		return true;
	}
	
	/// <summary>
	/// Each move returns false when no neighbour exists; otherwise it returns the result of
	/// SelectLevelButton.
	/// </summary>
	public virtual bool MoveSelectionUp() {
		LevelButton upAdjacent = UpAdjacentButton(SelectedLevelButton);
		if(upAdjacent != null) {
			return SelectLevelButton(upAdjacent);	
		}
		return false;
	}
	
	public virtual bool MoveSelectionDown() {
		LevelButton downAdjacent = DownAdjacentButton(SelectedLevelButton);
		if(downAdjacent != null) {
			return SelectLevelButton(downAdjacent);	
		}
		return false;
	}
	
	public virtual bool MoveSelectionLeft() {
		LevelButton leftAdjacent = LeftAdjacentButton(SelectedLevelButton);
		if(leftAdjacent != null) {
			return SelectLevelButton(leftAdjacent);
		}
		return false;
	}
	
	public virtual bool MoveSelectionRight() {
		LevelButton rightAdjacent = RightAdjacentButton(SelectedLevelButton);
		if(rightAdjacent != null) {
			return SelectLevelButton(rightAdjacent);
		}
		return false;
	}
	
	/// <summary>
	/// Column 0 wraps to the last column. The index x*cs+y matches levelButtons only while every
	/// earlier column is full: with cs 3 and seven buttons, moving left from (0,2) targets index 8
	/// and returns null.
	/// </summary>
	public virtual LevelButton LeftAdjacentButton(LevelButton levelButton) {
		if(levelButton == null) {
			return null;
		}
		int newX = levelButton.indices.x == 0 ? levelButtonColumns.Count - 1 : levelButton.indices.x - 1;
		int newY = levelButton.indices.y;
		int newIndex = TwoToOneDimensionalIndex(newX, newY);
		if(newIndex < 0 || newIndex >= levelButtons.Count) {
			return null;
		}
		return levelButtons[newIndex];
	}
	
	/// <summary>
	/// The last column wraps to column 0; the same range check rejects empty slots in a short final
	/// column.
	/// </summary>
	public virtual LevelButton RightAdjacentButton(LevelButton levelButton) {
		if(levelButton == null) {
			return null;
		}
		int newX = levelButton.indices.x == levelButtonColumns.Count - 1 ? 0 : levelButton.indices.x + 1;
		int newY = levelButton.indices.y;
		int newIndex = TwoToOneDimensionalIndex(newX, newY);
		if(newIndex < 0 || newIndex >= levelButtons.Count) {
			return null;
		}
		return levelButtons[newIndex];
	}
	
	/// <summary>
	/// Up means the next row index, which Init places higher. Rows do not wrap, so the top row
	/// returns null.
	/// </summary>
	public virtual LevelButton UpAdjacentButton(LevelButton levelButton) {
		if(levelButton == null) {
			return null;
		}			
		int newX = levelButton.indices.x;
		int newY = levelButton.indices.y + 1;
		if(newY < 0 || newY >= cs) {
			return null;
		}
		int newIndex = TwoToOneDimensionalIndex(newX, newY);
		if(newIndex < 0 || newIndex >= levelButtons.Count) {
			return null;
		}
		return levelButtons[newIndex];
	}
	
	/// <summary>
	/// Row 0 is the bottom row and has no down neighbour.
	/// </summary>
	public virtual LevelButton DownAdjacentButton(LevelButton levelButton) {
		if(levelButton == null) {
			return null;
		}
		int newX = levelButton.indices.x;
		int newY = levelButton.indices.y - 1;
		if(newY < 0 || newY >= cs) {
			return null;
		}
		int newIndex = TwoToOneDimensionalIndex(newX, newY);
		if(newIndex < 0 || newIndex >= levelButtons.Count) {
			return null;
		}
		return levelButtons[newIndex];
	}
		
	/// <summary>
	/// Column-major: column x starts at x*cs. With cs 5, (2,1) maps to 11.
	/// </summary>
	protected int TwoToOneDimensionalIndex(int x, int y) {
		return x * cs + y;
	}

}
