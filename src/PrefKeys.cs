/*
 * Holds the string keys under which settings, progress, counters and upgrade flags are saved and
 * read back, and one separator character. The classes that persist values, such as RangedOption
 * and Statistic_Int, take one of these strings as their key. The stored entry is found by the
 * string value, not by the constant's name, so changing a value leaves anything saved under the
 * old text unreachable. Every value here is distinct, and a new key must not reuse an existing
 * string or two settings would share one stored slot.
 */
using UnityEngine;

/// <summary>
/// Contains a master list of all of the keys we use for saving things to the player prefs.
/// </summary>
public class PrefKeys {
	
	//only used in editor
	public const string debugEnabled = "debugEnabled";
	
	//prefix when setting saving a level pref
	public const string levelPrefPrefix = "_level";
	/// <summary>
	/// Like levelPrefPrefix, this is a fragment to be joined with other text into a full key rather
	/// than a complete key on its own.
	/// </summary>
	public const string custLevelPrefix = "_custom";
	
	//last contract saved
	public const string lastPlayedLevel = "LastPlayedLevel";
	
	//if this is set, don't go to level select first time when the player is ready to start a new game at the bottom portion of the main menu
	public const string tutorialCompleted = "tutorialCompleted";
	
	//if this is set, jump directly to the level select after a successful level completion
	public const string jumpToLevelSelect = "jumpToLevelSelect";
	
	//the max number of times we go into the menu scene before the player is prompted to review the game
	public  const string numTimesUntilShowRating = "numTimesUntilShowRating";
	
	//used to know if the first load of the game has happened yet
	public const string firstLoadHappened = "firstLoadHappened";
	
	//number of times the menu has been loaded, we use this to show the review when we need to.
	public const string numTimesLaunched = "numTimesLaunched";
	
	//behavior script access these to know when the player has seen these notifications
	public const string versionOhNineNumTimesLaunched = "versionOhNineNumTimesLaunched";
	/// <summary>
	/// Each version gets its own launch counter key, so the counters for different notifications
	/// are counted independently.
	/// </summary>
	public const string versionOneNumTimesLaunched = "versionOneNumTimesLaunched";
	
	//slider values for the volume and music in the options menu
	public const string volumeIndex = "volumeIndex";
	/// <summary>
	/// These keys hold slider positions as indexes, not the volume levels themselves.
	/// </summary>
	public const string musicIndex = "musicIndex";
	
	//which mouse look we're using (gentle, normal, extreme)
	public const string mouseLookIndex = "mouseLookIndex";
	
	//sensitivity of the mouse (slow, normal, fast)
	public const string mouseSensitivityIndex = "mouseSensitivityIndex";
	
	//sensitivity of the tilting (tilt gentle, normal, extreme
	public const string tiltSensitivityIndex = "tiltSensitivityIndex";
	
	//Which method we're using for controlling the player
	public const string controlSchemeIndex = "controlSchemeIndex";
	
	//which quality settings we have (handled by unity)
	public const string qualityLevel = "qualityLevel";
	
	//whether or not the depth of field setting is enabled
	public const string dofSetting = "dofSetting";

	//new upgrade prefs
	public const string playerTeeth = "playerTeeth";
	/// <summary>
	/// The stored key is the value's spelling, "playerKneecaps" with a lowercase c, not the
	/// constant's name.
	/// </summary>
	public const string playerKneeCaps = "playerKneecaps";
	
	//persist counters
	public const string totalJumps = "totalJumps";
	/// <summary>
	/// The total counters below are each a separate stored integer, so each can be read and written
	/// on its own.
	/// </summary>
	public const string totalKisses = "totalKisses";
	public const string totalHugs = "totalHugs";
	public const string totalPoints = "totalPoints";
	public const string totalPlates = "totalPlates";
	
	/// <summary>
	/// Each enabled flag is a separate key, so any mix of the three items can be on at once.
	/// </summary>
	public const string playerGloveEnabled = "playerGloveEnabled";
	public const string playerSprayCanEnabled = "playerSprayCanEnabled";
	public const string playerCaffeineEnabled = "playerCaffeineEnabled";
	
	//remember both indexes
	public const string nebinIndex = "nebinIndex";
	/// <summary>
	/// The two indexes use separate keys, so choosing one does not overwrite the other.
	/// </summary>
	public const string awesomeNebinIndex = "awesomeNebinIndex";
	
	//which level panel is selected in the menu scene
	public const string mapSelectionIndex = "mapSelectionIndex";
	
	//which map we choose from the randomize screen
	public const string mapFilename = "mapFilename";

	//remembering which levels you've played (used for grid selection)
	public const string unlockedPrefix = "unlocked";
	
	//remembering the how many stars you have per level
	public const string starsPrefix = "stars";
	
	//For the editor, so it can pretend to be on a different platform
	public const string editorPlatformOverride = "editorPlatformOverride";
	
	
	//Stuff for map select screen
	public const string previouslySelectedNormalLevelButton = "previouslySelectedNormalLevelButton";
	/// <summary>
	/// Each level category remembers its last selected button under its own key.
	/// </summary>
	public const string previouslySelectedAwesomeLevelButton = "previouslySelectedAwesomeLevelButton";
	public const string previouslySelectedDLCLevelButton = "previouslySelectedDLCLevelButton";
	/// <summary>
	/// This key is kept separate from the button key above, so the two values can be written and
	/// read independently.
	/// </summary>
	public const string previouslySelectedDLCLevelButtonWasDLCPack = "previouslySelectedDLCLevelButtonWasDLCPack";
	
	//remembering which gallery the map is in, so it's not manually based on level
	public const string previouslySelectedLevelGallery = "previouslySelectedLevelGallery";
		
	/// <summary>
	/// The only char here, unlike the string keys around it; it is a separator character, not a
	/// key.
	/// </summary>
	public const char prefDelimiter = '%';
		
	//ANDROID ONLY:

	//Dual Joysticks take control layout.
	public const string useDualJoysticks = "useDualJoysticks";
	//Use accelerometer to move.
	public const string useAccelerometerMove = "useAccelerometerMove";
	//For camera-assisted controls.
	public const string camAssist = "camAssist";
	
	//show tap to jump adFor when playing in tilt-tap mode and jumping WITHOUT a wallride.
	public const string tapToJumpSeenBefore= "tapToJumpSeenBefore";
	
	//whether or not the Level Select tutorial has been watched. Setting this to 0 forces it to watch again.
	public const string lsTutSeen = "lsTutSeen";
	
	//Tracks whether the player has seen various tutorial popup prompts. These are triggered on the next level after they are set, affecting any levels they play, not any restarts.
	public const string readyToSeeLsTut = "readyToSeeLsTut";
	
	/// <summary>
	/// As a string key like the others, it only needs to stay unique among the values in this
	/// class.
	/// </summary>
	public const string useCalnevexLevel = "useCalnevexLevel";
}
