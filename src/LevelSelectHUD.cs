/*
 * Fills the level-select text panels and the gallery arrows from the selected level button or DLC
 * card and from the player's currency. Awake registers the static instance, copies the four arrow
 * materials, and subscribes to currency changes and, on Standalone, to Steam leaderboard events;
 * OnDestroy removes those handlers. Update picks and fades the arrows each frame. ShowLevelData
 * and ShowDLCLevelPackData rewrite the name, description, currency and action text on selection.
 * On Standalone, ShowLevelData requests the top five global Steam scores, which come back through
 * DownloadedScores. The normal gallery counts teeth, while the awesome and DLC galleries count
 * kneecaps.
 */
using UnityEngine;

public class LevelSelectHUD : MonoBehaviour
{
	public static LevelSelectHUD instance;
	
	private const string teethPrefix = "Teeth: ";
	private const string kneecapsPrefix = "Kneecaps: ";
	private const string zeroTeethString = "Zero!";
	private string lockedLevelString = "Hit UNLOCK to purchase\nthis level for {0:d} {1}.";
	private const string prizeString = "Prize: {0:d} {1} per Star";
	private const string recordString = "Your Record: {0:d} of 5 Stars";
	private const string teethString = "teeth";
	private const string kneecapsString = "kneecaps";
	
	private const string unlockedItemString = "An item! Hit VIEW\nto see how it works.";
	private string lockedItemString = "Hit UNLOCK to purchase\nthis item for {0:d} {1}.";
	
	private const string lockedTutorialString = "Play through the tutorials\nto unlock this cube.";
	private const string unlockedReplayString = "Hit VIEW to play this\namazing video";
	private string lockedReplayString = "Hit UNLOCK to purchase\nthis video for {0:d} {1}.";
	private const string lockedDLCLevelPackString = "You know you want me...";
	private const string unlockedDLCLevelPackString = "You already bought it, so play it!";
	
	private const string unlockAwesomeLevelsString = "Unlock {0} more Aaaaa! level{1} to\nunlock your first Awesome level!";
	
	public TextMesh levelNameTextMesh;
	public TextMesh levelDescriptionTextMesh;
	public TextMesh teethTextMesh;
	public TextMesh actionTextMesh;
	public TextMesh leaderboardTextMesh;
	public TextMesh tooltipTextMesh;
	public Renderer messagePanelBackgroundRenderer;
	public TextMesh messagePanelTextMesh;
	public GameObject restoreTransactionsButton;
	
	public Collider playButtonCollider;

	public GameObject leaderboardButtonGameObject;

	public Renderer upArrowRenderer;
	/// <summary>
	/// Current and target alpha of each arrow; Update moves the current value toward the target.
	/// </summary>
	float upArrowAlpha;
	float upArrowTargetAlpha;
	
	
	float downArrowAlpha;
	float downArrowTargetAlpha;
	
	
	public Renderer downArrowRenderer;
	
	public Material upToDLC;
	public Material downToAwesome;
	
	public Material upToNormal;
	public Material downToNormal;
	
	void Awake()
	{
		instance = this;

		// The arrow alpha that Update writes through sharedMaterial lands on these copies and not
		// on the assigned material assets.
		upToDLC = Instantiate(upToDLC) as Material;
		downToAwesome = Instantiate(downToAwesome) as Material;

		upToNormal = Instantiate(upToNormal) as Material;
		downToNormal = Instantiate(downToNormal) as Material;

		//create the instance of the SteamLinkHook Wrapper for use. 
		if (Utilities.platform == Platform.Standalone)
		{
			SteamLinkHook.Instance.DownloadLeaderboardEntriesEvent += DownloadedScores;
			SteamLeaderboardsInitializer.LeaderboardInitializationCompleteEvent += SteamLeaderboardInitializationComplete;
		}
		
		// Any currency change rewrites the counter without waiting for a new selection.
		PlayerData.TeethOrKneecapsChangedEvent += RefreshTeethAndKneecaps;
	}
	
	void OnDestroy()
	{
		//We need to remove the eventhandler before we jump to different level
		//or the script/object will be destroy
		if (Utilities.platform == Platform.Standalone)
		{
			// The hook is checked for null first in case it has already been torn down.
			if (SteamLinkHook.instance != null) { SteamLinkHook.instance.DownloadLeaderboardEntriesEvent -= DownloadedScores; }
			SteamLeaderboardsInitializer.LeaderboardInitializationCompleteEvent -= SteamLeaderboardInitializationComplete;
		}
		
		PlayerData.TeethOrKneecapsChangedEvent -= RefreshTeethAndKneecaps;
	}
	
	void Update()
	{
		if (GUIController.Instance.currentScreen != LevelSelectScreen.instance) { return; }
		if (LevelSelectScreen.instance.currentLevelGallery == null) { return; }
		
		// check if the level gallery is the DLC gallery
		
		downArrowRenderer.sharedMaterial = LevelSelectScreen.instance.IsCurrentGallery_DLC ? downToNormal : downToAwesome;
		// Together with the line above, this points each arrow at the gallery it leads to: up goes
		// to DLC, or to normal from the awesome gallery; down goes to awesome, or to normal from
		// the DLC gallery.
		upArrowRenderer.sharedMaterial = LevelSelectScreen.instance.IsCurrentGallery_Awesome ? upToNormal : upToDLC;

		// The DLC gallery hides the up arrow and the awesome gallery hides the down arrow; in a
		// normal gallery, an arrow is also hidden when no gallery lies in that direction.
		upArrowTargetAlpha = LevelSelectScreen.instance.IsCurrentGallery_DLC ? 0 : 1;
		downArrowTargetAlpha = LevelSelectScreen.instance.IsCurrentGallery_Awesome ? 0 : 1;
		
		if (LevelSelectScreen.instance.IsCurrentGallery_Normal && LevelSelectScreen.instance.currentLevelGallery.galleryAbove == null) {
			upArrowTargetAlpha = 0;
		}
		
		if (LevelSelectScreen.instance.IsCurrentGallery_Normal && LevelSelectScreen.instance.currentLevelGallery.galleryBelow == null) {
			downArrowTargetAlpha = 0;
		}
		
		// SmoothStep clamps the elapsed time to 0..1 and restarts from the current alpha each
		// frame, so the fade speeds up and lands exactly on the target one second after the
		// switch.
		upArrowAlpha = Mathf.SmoothStep(upArrowAlpha, upArrowTargetAlpha, Time.time - LevelSelectScreen.instance.timeOfGallerySwitch);
		downArrowAlpha = Mathf.SmoothStep(downArrowAlpha, downArrowTargetAlpha, Time.time - LevelSelectScreen.instance.timeOfGallerySwitch);
		
		Color col = upArrowRenderer.sharedMaterial.color;
		col.a = upArrowAlpha;
		
		upArrowRenderer.sharedMaterial.color = col;
		
		col = downArrowRenderer.sharedMaterial.color;
		col.a = downArrowAlpha;
		
		downArrowRenderer.sharedMaterial.color = col;

		if (Utilities.platform == Platform.Standalone) {	
			//Check if we're still initializing leaderboards for this level in steam
			//and update the HUD as needed.
			if (SteamLeaderboardsInitializer.initializingLeaderboards && LevelSelectScreen.instance.currentLevelGallery.SelectedLevelButton != null && LevelSelectScreen.instance.currentLevelGallery.SelectedLevelButton.Data.type == LevelButtonData.ButtonType.level) {
				// While Steam leaderboards are still initializing, the leaderboard text shows
				// progress instead of scores.
				leaderboardTextMesh.text = SteamLeaderboardsInitializer.InitializationPercentage.ToString() + "% eaten so far!";
			}
		}
	}
	public void ShowLevelData(LevelButton selectedLevel)
	{
		// With nothing selected, the play button can't be hit.
		playButtonCollider.enabled = selectedLevel != null;

		// The leaderboard button is hidden on mobile first; further down, the iOS level branch
		// shows it again only when the level has a leaderboard ID.
		if (Utilities.IsiOS || Utilities.IsAndroid) {
			if (leaderboardButtonGameObject != null) {
				leaderboardButtonGameObject.SetActiveRecursively(false);
			}
		}
		if (selectedLevel == null)
		{
			levelNameTextMesh.text = string.Empty;
			levelDescriptionTextMesh.text = string.Empty;
			actionTextMesh.text = string.Empty;
			
			return;	
		}
		
		LevelButtonData data = selectedLevel.Data;
		
		// Names wrap at 36 characters and descriptions at 28, before LineBreak's aspect-ratio
		// cuts.
		levelNameTextMesh.text = LineBreak(data.name, 36);
		levelDescriptionTextMesh.text = LineBreak(data.description, 28);
		leaderboardTextMesh.text = string.Empty;
		
		RefreshTeethAndKneecaps();

		// In demo builds, any selection whose cost isn't 11111 gets the not-available text in
		// place of its details.
		if (Options.demoBuild) {
			if (data.cost != 11111) {
				actionTextMesh.text = string.Empty;
				levelNameTextMesh.text = "Not available in this crazy\ndemo build? Blasphemy!";
				levelDescriptionTextMesh.text = "Not available in this crazy\ndemo build? Blasphemy!";
				leaderboardTextMesh.text = string.Empty;
			}
		}
		else if (data.type == LevelButtonData.ButtonType.level)
		{
			if (data.Locked)
			{
				// A locked entry with zero cost can't be bought and is unlocked through the
				// tutorials.
				if (data.cost == 0)
				{
					actionTextMesh.text = lockedTutorialString;
				}
				else if (LevelSelectScreen.instance.IsCurrentGallery_Normal)
				{
					actionTextMesh.text = string.Format(lockedLevelString, data.cost, teethString);	
				}
				else if (LevelSelectScreen.instance.IsCurrentGallery_Awesome)
				{
					actionTextMesh.text = string.Format(lockedLevelString, data.cost, kneecapsString);	
				}
				else if (LevelSelectScreen.instance.IsCurrentGallery_DLC)
				{
					actionTextMesh.text = string.Format(lockedLevelString, data.cost, kneecapsString);	
				}
			}
			else
			{
				if (LevelSelectScreen.instance.IsCurrentGallery_Normal)
				{
					// The prize is shown per star as prize / 5; a prize of 100 reads as 20 per
					// star.
					actionTextMesh.text = string.Format(prizeString, data.prize / 5, teethString) + "\n" + string.Format(recordString, data.Stars);
				}
				else if (LevelSelectScreen.instance.IsCurrentGallery_Awesome)
				{
					actionTextMesh.text = string.Format(prizeString, data.prize / 5, kneecapsString) + "\n" + string.Format(recordString, data.Stars);
				}
				else if (LevelSelectScreen.instance.IsCurrentGallery_DLC)
				{
					actionTextMesh.text = string.Format(prizeString, data.prize / 5, kneecapsString) + "\n" + string.Format(recordString, data.Stars);
				}
			}

			if (Utilities.platform == Platform.Standalone) {
				// During initialization no request is sent here;
				// SteamLeaderboardInitializationComplete sends it once initialization is done.
				if (!SteamLeaderboardsInitializer.initializingLeaderboards) {
					leaderboardTextMesh.text = "Requesting scores\nfrom Steam now...";
					// Asks for five global entries for this level; the reply reaches
					// DownloadedScores through the event hooked up in Awake.
					SteamLinkHook.Instance.DownloadLeaderboardEntries(selectedLevel.Data.name, (int)LeaderboardDataRequest.LeaderboardDataRequestGlobal, 5);
				}
			} else if (Utilities.IsiOS) {
				leaderboardTextMesh.text = string.Empty;
				if(leaderboardButtonGameObject != null) {
					leaderboardButtonGameObject.SetActiveRecursively(selectedLevel.Data.GCLeaderboardID != string.Empty);
				}
			}
		}
		else if (data.type == LevelButtonData.ButtonType.item)
		{
			if (data.Locked)
			{
				if (LevelSelectScreen.instance.IsCurrentGallery_Normal)
				{
					actionTextMesh.text = string.Format(lockedItemString, data.cost, teethString);	
				}
				else if (LevelSelectScreen.instance.IsCurrentGallery_Awesome)
				{
					actionTextMesh.text = string.Format(lockedItemString, data.cost, kneecapsString);	
				}
				else if (LevelSelectScreen.instance.IsCurrentGallery_DLC)
				{
					actionTextMesh.text = string.Format(lockedItemString, data.cost, kneecapsString);	
				}
			}
			else
			{
				actionTextMesh.text = unlockedItemString;
			}
		}
		else if (data.type == LevelButtonData.ButtonType.replay)
		{
			if (data.Locked)
			{
				if (data.cost == 0)
				{
					actionTextMesh.text = lockedTutorialString;
				}
				else if (LevelSelectScreen.instance.IsCurrentGallery_Normal)
				{
					actionTextMesh.text = string.Format(lockedReplayString, data.cost, teethString);	
				}
				else if (LevelSelectScreen.instance.IsCurrentGallery_Awesome)
				{
					actionTextMesh.text = string.Format(lockedReplayString, data.cost, kneecapsString);	
				}
				else if (LevelSelectScreen.instance.IsCurrentGallery_DLC)
				{
					actionTextMesh.text = string.Format(lockedReplayString, data.cost, kneecapsString);	
				}
			}
			else
			{
				actionTextMesh.text = unlockedReplayString;
			}
		}
		else if (data.type == LevelButtonData.ButtonType.tip)
		{
			actionTextMesh.text = string.Empty;
			// A tipNameIndex of -1 keeps the data's own name; any other value picks a name from
			// LevelGallery.randomTipNames.
			if (data.tipNameIndex != -1) {
				levelNameTextMesh.text = LineBreak(LevelGallery.randomTipNames[data.tipNameIndex],36);
			}
		}
	}
	
	/// <summary>
	/// Breaks text at the last space within each maxLength-character window. With maxLength 10,
	/// "aaa bbb ccc ddd" becomes "aaa bbb \nccc ddd", and each line keeps its trailing space.
	/// </summary>
	string LineBreak(string inp, int maxLength) {
		if (!Utilities.IsiOS) {
			// Off iOS, narrower aspect ratios get shorter lines: 5 characters fewer at 16:10 and 7
			// fewer at 4:3.
			if (AspectRatios.GetAspectRatio() == AspectRatio.Aspect16by10) {
				maxLength -= 5;	
			}
			else if (AspectRatios.GetAspectRatio() == AspectRatio.Aspect4by3) {
				maxLength -= 7;	
			}
		}

		
		string inputString = inp;
		string finalString = string.Empty;
		
		// Text up to two characters over the limit stays on one line; with a limit of 36, 38
		// characters pass unchanged.
		if (inputString.Length > maxLength+2) {
			while (inputString.Length > maxLength) {
				string nextString = inputString.Substring(0, maxLength);
				int splitIndex = nextString.LastIndexOf(" ") + 1;
				
				// No space in the window means the text can't be split, so the rest is appended
				// whole and wrapping stops.
				if (splitIndex == 0) { 
					Debug.LogWarning("String too long! Cant wrapppppp");
					finalString += inputString;
					break;
				}
				string currentString = inputString.Substring(0, splitIndex);
				finalString += currentString;
				inputString = inputString.Substring(splitIndex, inputString.Length - splitIndex);
				
				// Another newline is added only when more text remains to split; otherwise the
				// remainder becomes the last line.
				if (inputString.Length > maxLength) {
					finalString += "\n";
				} else {
					finalString += "\n" + inputString;
				}
			}
			return finalString;
		} else {
			return inputString;
		}
	}
	
	/// <summary>
	/// Same panel update as ShowLevelData for a DLC pack card, with a wider 58-character name and
	/// no leaderboard request.
	/// </summary>
	public void ShowDLCLevelPackData(DLCLevelPackCard selectedDLCLevelPackCard)
	{
		playButtonCollider.enabled = selectedDLCLevelPackCard != null;
		
		if (Utilities.IsiOS || Utilities.IsAndroid) {
			if (leaderboardButtonGameObject != null) {
				leaderboardButtonGameObject.SetActiveRecursively(false);
			}
		}
		
		if (selectedDLCLevelPackCard == null)
		{
			levelNameTextMesh.text = string.Empty;
			levelDescriptionTextMesh.text = string.Empty;
			actionTextMesh.text = string.Empty;
			
			return;	
		}
		
		DLCLevelPack data = selectedDLCLevelPackCard.packData;
		
		levelNameTextMesh.text = LineBreak(data.name,58);
		// Literal backslash-n sequences in the pack description become real line breaks.
		levelDescriptionTextMesh.text = data.description.Replace("\\n", "\n");
		leaderboardTextMesh.text = string.Empty;
		
		RefreshTeethAndKneecaps();
		
		actionTextMesh.text = selectedDLCLevelPackCard.locked ? lockedDLCLevelPackString : unlockedDLCLevelPackString;
	}

	/// <summary>
	/// Scores arrive asynchronously, so replies for a level that is no longer selected are dropped.
	/// Entries alternate a name line and a score line; "a\n10\nb\n7" becomes "a - 10 pts\nb - 7
	/// pts\n".
	/// </summary>
	void DownloadedScores(string leaderboardName, string leaderboardEntries)
	{
		if (GUIController.Instance.currentScreen != LevelSelectScreen.instance) { return; }
		if (LevelSelectScreen.instance.currentLevelGallery == null) { return; }
		if (LevelSelectScreen.instance.currentLevelGallery.SelectedLevelButton == null) { return; }
		
		if (LevelSelectScreen.instance.currentLevelGallery.SelectedLevelButton.Data.name != leaderboardName) {
			return;
		}
		
		string[] entries = leaderboardEntries.Split('\n');
		string totalEntryString = string.Empty;
		
		for (int i = 0; i < entries.Length; i+=2)
		{
			string userString = entries[i];
			
			// An empty name, such as the one after a trailing newline, ends the list.
			if (userString == string.Empty) {
				Debug.Log("Empty user in userScoreEntries array");
				break;
			}
					
			if (i+1 >= entries.Length) {
				Debug.Log("Abrupt ending to userScoreEntries array");
				break;
			}
					
			string scoreString = entries[i+1];
					
			totalEntryString += userString + " - " + scoreString + " pts\n";
		}
		
		leaderboardTextMesh.text = totalEntryString;
	}
	
	/// <summary>
	/// Sends the score request that ShowLevelData skipped while leaderboards were still
	/// initializing, but only for a selected button of level type.
	/// </summary>
	void SteamLeaderboardInitializationComplete()
	{
		if (GUIController.Instance.currentScreen != LevelSelectScreen.instance) { return; }
		if (LevelSelectScreen.instance.currentLevelGallery == null) { return; }
		if (LevelSelectScreen.instance.currentLevelGallery.SelectedLevelButton == null) { return; }
		if (LevelSelectScreen.instance.currentLevelGallery.SelectedLevelButton.Data.type != LevelButtonData.ButtonType.level) { return; }
		
		SteamLinkHook.Instance.DownloadLeaderboardEntries(LevelSelectScreen.instance.currentLevelGallery.SelectedLevelButton.Data.name, (int)LeaderboardDataRequest.LeaderboardDataRequestGlobal, 5);
	}
	
	public void ShowTooltip(string tooltip)
	{
		tooltipTextMesh.text = tooltip;
	}
	
	/// <summary>
	/// A zero balance is shown as "Zero!". The prefix follows the gallery type, and if no gallery
	/// type matches, the text mesh is left unchanged.
	/// </summary>
	void RefreshTeethAndKneecaps()
	{
		string text = zeroTeethString;
		
		if (LevelSelectScreen.instance.IsCurrentGallery_Normal && PlayerData.Teeth != 0) {
			text = PlayerData.Teeth.ToString();
		}
		else if (LevelSelectScreen.instance.IsCurrentGallery_Awesome && PlayerData.Kneecaps != 0) {
			text = PlayerData.Kneecaps.ToString();
		}
		else if (LevelSelectScreen.instance.IsCurrentGallery_DLC && PlayerData.Kneecaps != 0) {
			text = PlayerData.Kneecaps.ToString();
		}
		
		if (LevelSelectScreen.instance.IsCurrentGallery_Normal) {
			teethTextMesh.text = teethPrefix + text;
		} else if (LevelSelectScreen.instance.IsCurrentGallery_Awesome) {
			teethTextMesh.text = kneecapsPrefix + text;
		} else if (LevelSelectScreen.instance.IsCurrentGallery_DLC) {
			teethTextMesh.text = kneecapsPrefix + text;
		}

	}
	
	/// <summary>
	/// Disabling input also stops the camera from scrolling; HideMessagePanel restores input only
	/// when asked to.
	/// </summary>
	public void ShowMessagePanel(string message, bool disableInput)
	{
		messagePanelBackgroundRenderer.enabled = true;
		messagePanelTextMesh.renderer.enabled = true;
		messagePanelTextMesh.text = message;
		
		if (disableInput)
		{
			GUIController.Instance.InputEnabled = false;
		}
	}
	
	
	public void HideMessagePanel(bool reEnableInput)
	{
		messagePanelBackgroundRenderer.enabled = false;
		messagePanelTextMesh.renderer.enabled = false;
		
		if (reEnableInput)
		{
			GUIController.Instance.InputEnabled = true;	
		}
	}
	
	public void ToggleRestoreTransactionsButton(bool enableButton)
	{
		// Skipped when no restore-transactions button is assigned.
		if (restoreTransactionsButton != null)
		{
			restoreTransactionsButton.active = enableButton;
		}
	}
}
