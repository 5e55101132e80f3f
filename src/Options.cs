/*
 * Holds static game settings and the routines that reset and load progress. Most settings are
 * RangedOption tables read through Value; two flags are cached from PlayerPrefs on first read and
 * written through on every set. ResetProgress and LoadProgress change PlayerData and the level
 * data in LevelGallery, then redraw the normal gallery through LevelSelectScreen.instance, which
 * must already exist.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Store/manage configuration options, and perform some other tasks (eg. ResetProgress).
/// </summary>
public class Options
{
	public static bool demoBuild = false;

	public static bool quickBuildForFastLevelTesting = false;
	
	public static RangedOption Volume = new RangedOption(3, new float[] {0f, 0.333f, 0.666f, 1.0f }, PrefKeys.volumeIndex);
	
	public static RangedOption Quality = new RangedOption(0, new float[] { 0, 1, 2, 3, 4, 5 }, PrefKeys.qualityLevel);
	
	public static RangedOption DofSetting = new RangedOption(0, new float[] {0f, 1f }, PrefKeys.dofSetting);
	
	public static RangedOption Music = new RangedOption(1, new float[] {0f, 1f}, PrefKeys.musicIndex);

    public static RangedOption MouseLook = new RangedOption(1, new float[] { -1, 1 }, PrefKeys.mouseLookIndex);
    
    public static RangedOption MouseSensitivity = new RangedOption(0, new float[] { 0.0f, 0.5f, 1.0f, 1.5f, 2.0f }, PrefKeys.mouseSensitivityIndex);
    
    public static RangedOption TiltSensitivity = new RangedOption(2, new float[] { 0.3f, 0.6f, 1.0f, 1.5f, 2.0f }, PrefKeys.tiltSensitivityIndex);
    
    public static RangedOption ControlScheme = new RangedOption(0, new float[] { 0.0f, 1.0f }, PrefKeys.controlSchemeIndex);
    
    private static bool debugEnabled = true;
    private static bool debugEnabledSet = false;
	public static bool DebugEnabled
    {
        get
        {
            // PlayerPrefs is read only on the first get, giving 1 (on) when the key is absent.
            // Later gets use the cached field.
            if (!debugEnabledSet)
            {
                debugEnabled = PlayerPrefs.GetInt(PrefKeys.debugEnabled, 1) == 1 ? true : false;
                debugEnabledSet = true;
            }
            
            return debugEnabled;
        }
        set
        {
            debugEnabled = value;
            // Marking the flag as set stops a later get from rereading PlayerPrefs over the new
            // value.
            debugEnabledSet = true;
            PlayerPrefs.SetInt(PrefKeys.debugEnabled, debugEnabled ? 1 : 0);            
        }
    }
    
    private static bool camAssist = true;
    private static bool camAssistSet = false;
    public static bool CamAssist
    {
        get
        {
            // On platforms other than iOS and Android this always returns false and neither reads
            // nor caches the stored value. The setter still stores it.
            if (!Utilities.IsiOS && !Utilities.IsAndroid)
            {
                return false;
            }
            
            if (!camAssistSet)
            {
                camAssist = PlayerPrefs.GetInt(PrefKeys.camAssist, 1) == 1 ? true : false;
                camAssistSet = true;
            }
            
            return camAssist;
        }
        set
        {
            camAssist = value;
            camAssistSet = true;
            PlayerPrefs.SetInt(PrefKeys.camAssist, camAssist ? 1 : 0);            
        }
    }	
	
	public static bool MusicEnabled
	{
		// Music's table is {0, 1}, so this is true only when the selected value is 1.
		get { return Mathf.Approximately(Music.Value, 1.0f); }
	}
	
	public static int IsOriginalScreenOrientation 
	{
		get { return 1; }
	}
	
	public static bool UseAccelerometerMove 
	{
		// Value is rounded before the compare, so 0 selects accelerometer movement and 1 selects
		// dual joysticks. These are the only two entries in ControlScheme's table.
		get { return Mathf.RoundToInt(ControlScheme.Value) == 0; }
	}
	
	public static bool UseDualJoysticks 
	{
		get { return Mathf.RoundToInt(ControlScheme.Value) == 1; }
	}
	
	
	public static void ResetProgress()
	{
		PlayerData.ResetValues();
		
		// Every level is locked, but only Normal-type levels lose their stars.
		foreach(LevelButtonData levelData in LevelGallery.levelButtonDataDictionary.Values)
		{
			levelData.Locked = true;
			if(levelData.levelType == LevelButtonData.LevelType.Normal) levelData.Stars = 0;
		}

		// This one named level is unlocked again after the loop so that it stays playable. The
		// indexer throws if that key is missing.
		LevelGallery.levelButtonDataDictionary["An Auspicious Start to the Best Summer Ever"].Locked = false;

		PlayerData.NebinIndex = 0;
		PlayerData.AwesomeNebinIndex = 0;
		
		// The buttons are redrawn after the lock and star changes, so they show the reset state
		// before the stored selection is cleared.
		LevelSelectScreen.instance.normalLevelGallery.RefreshLevelButtonAppearances();
		PlayerPrefs.DeleteKey(PrefKeys.previouslySelectedNormalLevelButton);
		LevelSelectScreen.instance.normalLevelGallery.ResetSelection();
		
		PlayerPrefs.DeleteKey(PrefKeys.previouslySelectedAwesomeLevelButton);
		PlayerPrefs.DeleteKey(PrefKeys.previouslySelectedLevelGallery);
		LevelSelectScreen.instance.currentLevelGallery = LevelSelectScreen.instance.normalLevelGallery;
		
		PlayerPrefs.DeleteKey(PrefKeys.lsTutSeen); 
        PlayerPrefs.DeleteKey(PrefKeys.readyToSeeLsTut);
	}
	
	
	// Converts the 2D grid indices of a LevelButtonData into the 1D index used in the save file,
	// where each row holds 25 levels.
	public static int ConvertToSingleDimension(Int2 inputInt)
	{
		// Example: indices (3, 2) give 3 + 2 * 25 = 53.
		return (inputInt.x + inputInt.y * 25);
	}
	
	public static void LoadProgress(string dataFilePath)
	{
        // A missing file leaves all progress untouched, because nothing has been initialized or
        // read yet.
        if (!System.IO.File.Exists(dataFilePath)) // If the save file is not found, cancel the load
        {
            Debug.Log("The save file doesn't exist bro! : " + dataFilePath);
            return;
        }
        
		LevelSelectScreen.instance.InitLevelGalleries ();
		
		// Open the save file
        using System.IO.StreamReader sr = System.IO.File.OpenText(dataFilePath);

		// Read the player totals
		int teeth = 0;
		
		bool levelUnlockStatus = false;
		int levelStars = 0;
		
		int jumps = 0;
		int kisses = 0;
		int plates = 0;
		int score = 0;
		
		// Each value is parsed as a float and then cast, so any fraction is dropped; for example,
		// 7.9 becomes 7. A line that does not parse throws.
		teeth = (int)float.Parse (sr.ReadLine ());  	sr.ReadLine ();
		jumps = (int)float.Parse (sr.ReadLine ()); 	sr.ReadLine ();
		sr.ReadLine ();
		score = (int)float.Parse (sr.ReadLine ());
		kisses = (int)float.Parse (sr.ReadLine ()); 	sr.ReadLine ();
		sr.ReadLine ();
		plates = (int)float.Parse (sr.ReadLine ());
		// Together with the header lines above, 27 lines are consumed before the first level
		// entry.
		for (int i = 0; i < 17; ++i)
		{
			sr.ReadLine ();
		}
		
		// Map the normal levels by their single-dimension index
		Dictionary<int, LevelButtonData> normalLevelSingleDimensionDic = new Dictionary<int, LevelButtonData>(125);
		foreach(LevelButtonData levelButtonData in LevelGallery.levelButtonDataDictionary.Values)
		{
			// Add throws if two normal levels share the same grid indices.
			if(levelButtonData.levelType == LevelButtonData.LevelType.Normal)
				normalLevelSingleDimensionDic.Add(ConvertToSingleDimension(levelButtonData.indices), levelButtonData);
		}
		
		
		// Each entry is ten lines: an unlock flag, a star count and eight skipped lines. The file
		// therefore needs 27 + 125 * 10 = 1277 lines in all.
		for (int levelIndex = 0; levelIndex < 125; ++levelIndex)
		{
			levelUnlockStatus = (int)float.Parse(sr.ReadLine ()) == 1;
			levelStars = (int)float.Parse(sr.ReadLine ());
			
			if(normalLevelSingleDimensionDic.ContainsKey(levelIndex))
			{
				LevelButtonData temp = normalLevelSingleDimensionDic[levelIndex];
				// A flag of 1 only ever unlocks; a 0 leaves the level's current lock state as it
				// is. Three named levels also turn on their PlayerData ability flags.
				if (levelUnlockStatus)
				{
					temp.Locked = false;
					if (temp.name == "Graffiti Spraypaint") PlayerData.SprayCanEnabled = true;
					else if (temp.name == "The Power of Caffeine") PlayerData.CaffeineEnabled = true;
					else if (temp.name == "Flip-It Glove") PlayerData.GloveEnabled = true; 
				}
				// Stars are applied whether or not the level was unlocked.
				if (temp.levelType == LevelButtonData.LevelType.Normal) temp.Stars = levelStars;
			}
			else
			{
				// The entry's lines are still read, so the next index stays aligned.
				Debug.LogError("Normal level with index: " + levelIndex + " not found in dataDictionary!");
			}
			
			// Skip the rest of the current level's entry.
			for(int i = 0; i < 8; ++i)
			{
				sr.ReadLine(); // Current level's hasCollected flags.
			}
			
		}
		
		sr.Close ();
		
		// The totals are written only after the whole file has been read. Setting Teeth raises
		// TeethOrKneecapsChangedEvent.
		PlayerData.TotalJumps = jumps;
		PlayerData.TotalKisses = kisses;
		PlayerData.TotalPlates = plates;
		PlayerData.TotalPoints = score;
		PlayerData.Teeth = teeth;

        Debug.Log("totaljumps: " + jumps + " total kisses: " + kisses + " totalplates: " + plates + " totalpoints: " + score + " teeth: " + teeth);
		
		// Refresh the level gallery button appearance based on which levels were unlocked.
		LevelSelectScreen.instance.normalLevelGallery.RefreshLevelButtonAppearances();
	}
}
