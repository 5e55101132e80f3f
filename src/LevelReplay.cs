/*
 * Plays back a recorded flight as a camera path over a level. Start loads the replay resource
 * named by the static replayName, which is set through ReplayData before the scene loads.
 * ReadReplayFile parses the level and the camera path, and Start then spawns the level with its
 * colliders removed. Start applies camera, blur, time-scale, HUD text, audio and tutorial-unlock
 * settings chosen by the replay's display name, then clears the static replay state, so that state
 * must be set again before every load. Update and DoButtonAction start a single fade coroutine
 * that runs on real time, fades the HUD out and loads the menu scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class LevelReplay : GameScreen
{
    /// <summary>
    /// These unlock messages are written to MainMenu.choiceScreenText when a tutorial replay
    /// unlocks new gallery entries for the first time.
    /// </summary>
    public const string parachuteTutorialUnlockString = "Two new tutorials and a playable level cube\nhave been unlocked. Check them out!";
    public const string hugsTutorialUnlockString = "A new hugs tutorial cube has been\nunlocked. Try it out to practice getting hugs.";
    public const string kissesTutorialUnlockString = "A new kiss tutorial cube has been unlocked.\nTry it out to practice getting kisses.";
	
	/// <summary>
	/// The exit and meditation hints come in pairs: Start picks the touch wording on iOS or Android
	/// and the keyboard wording on other platforms.
	/// </summary>
	private const string standaloneExitMessage = "Depress ESC to exit.";
    private const string iOSExitMessage = "Listen up and learn! Then tap here to exit.";
	private const string standaloneRejectedMeditationMessage = "This meditation will not relax you. Press ESC if you become relaxed.";
    private const string iOSRejectedMeditationMessage = "This meditation will not relax you. Tap here if you become relaxed.";
	private const string standaloneRelaxingMeditationMessage = "This meditation will relax you. Press ESC if you become too relaxed.";
    private const string iOSRelaxingMeditationMessage = "This meditation will relax you. Tap here if you become too relaxed.";
	
	/// <summary>
	/// Resource folder prefix: ReadReplayFile loads replayPath + replayName through Resources.Load.
	/// </summary>
	public const string replayPath = "Replays/";
	
    /// <summary>
    /// Static fields keep their values across scene loads, so data set before the replay scene
    /// loads is still here in Start, which then resets it to null.
    /// </summary>
    private static LevelButtonData replayData;
	public static string replayName = string.Empty;
    
    public static LevelButtonData ReplayData
    {
        get
        {
            return replayData;
        }
        // Setting the data also copies its levelFileName into replayName, which is the resource
        // name Start passes to ReadReplayFile.
        set
        {
                Debug.Log("DATA SET!!! " + (value == null));
                replayData = value;
                replayName = replayData.levelFileName;
        }
    }

    public ReplayCamera replayCam;
    public Camera hudCam;

    public TextMesh popupTextMesh;
    public TextMesh minorTextMesh;
    public TextMesh tooltipTextMesh;
    public Renderer caffeinePlaneRenderer;

    public Renderer lookBallRenderer;
    public Material lookBallNormalMat;
    public Material lookBallGraffitiMat;
    /// <summary>
    /// Set only for the graffiti replay; once set, Update swaps the look ball between its two
    /// materials every frame.
    /// </summary>
    bool lookBallEnabled = false;

    public MotionBlur motionBlur;
    public NoiseEffect noiseEffect;

    public AudioClip[] replayClips;

    /// <summary>
    /// Stops a second fade-and-load coroutine from starting once exit has begun.
    /// </summary>
    private bool exitingReplay = false;

    private Level level;

    void Start()
    {
        // Order matters: ReadReplayFile assigns level, which SpawnLevel uses on the next line, and
        // it also feeds the parsed path to replayCam.
        ReadReplayFile(replayName);
		
        Transform levelTransform = LevelSpawner.Singleton.SpawnLevel(level, false);

        // Every collider in the spawned hierarchy is destroyed, so the level has no physics
        // collision during playback.
        List<Collider> allColliders = new List<Collider>(levelTransform.GetComponentsInChildren<Collider>());
        allColliders.ForEach(x => Destroy(x));

        // Shrinks the far clip plane to 40% of its current value, e.g. 10000 becomes 4000.
        replayCam.camera.far *= 0.4f;
		
		// Replay scenes get the full per-replay setup and the main menu gets neutral defaults; in
		// any other scene, only the level spawn and the cleanup at the end run.
		if (Utilities.IsReplayLevel)
		{
	        // Set first so that leaving returns to level select; a first-time tutorial unlock
	        // below overrides this with the choice screen.
	        MainMenu.jumpToScreen = MainMenu.JumpToScreen.LevelSelect;
	        GUIController.Instance.SetScreenImmediate(this);
	
            Cursor.Singleton.Hide();

            // Defaults for a plain replay; each name branch below overrides only the values that
            // differ.
            bool blur = false;
            float blurAmount = 0.98f;
            float fov = 77f;
            
            float replaySpeed = 1f;
            float timeScale = 1f;

            bool showCaffeinePlane = false;
            string popupString = string.Empty;
            string minorString = string.Empty;
            string tooltipString = Utilities.IsiOS || Utilities.IsAndroid ? iOSExitMessage : standaloneExitMessage;
			
            // Settings are matched on the exact display name, so a name that matches no branch
            // keeps the defaults above.
            if (replayData.name == "Anti-Meditation" || replayData.name == "Relaxing Meditation")
            {
                blur = true;
                fov = 170f;
                // Time.timeScale is global: 0.1 runs scaled time at a tenth of normal speed and
                // stays in effect after this scene until something resets it, as the main menu
                // branch does.
                timeScale = 0.1f;

                if (replayData.name == "Anti-Meditation")
                {
                    tooltipString = Utilities.IsAndroid || Utilities.IsiOS ? iOSRejectedMeditationMessage : standaloneRejectedMeditationMessage;
                }
                else if (replayData.name == "Relaxing Meditation")
                {
                    tooltipString = Utilities.IsAndroid || Utilities.IsiOS ? iOSRelaxingMeditationMessage : standaloneRelaxingMeditationMessage;
                }
            }
            else if (replayData.name == "COOKIES")
            {
                blur = true;
                timeScale = 0.1f;
            }
            else if (replayData.name == "Well, You Got Here, Did You?")
            {
            }
            else if (replayData.name == "Making of the AaaaaAAaaaAAAaaAAAAaAAAAA!!!")
            {
            }
            else if (replayData.name == "How to Deal With Accidental Time Travel")
            {
                blur = true;
            }
            else if (replayData.name == "How to Debristle Debristle Pig")
            {
            }
            else if (replayData.name == "Flip-It Glove")
            {
                popupString = "During a jump, spectators light up when in range.\nHit the correct gesture button in the bottom right for 3,000 points!";
                minorString = "Spectators hide in many maps. Try \"We're moving on Up\".";
            }
            else if (replayData.name == "Graffiti Spraypaint")
            {
                popupString = "Get close to green, flashing municipal buildings, and\nhit the graffiti button on the right to tag them for 5,000 points.";
                lookBallEnabled = true;
            }
            else if (replayData.name == "The Power of Caffeine")
            {
                popupString = "During a jump, hit SHIFT to slam a triple espresso.\nThis will slow time to help with tricky situations.";
                showCaffeinePlane = true;
            }
            else if (replayData.name == "An Auspicious Start to the Best Summer Ever")
            {
                // The value 3 is handed to replayCam.replaySpeed further down; the two tutorial
                // branches below do the same.
                replaySpeed = 3f;
                popupString = "Tilt your device to move and fly. Use the parachute button\non the right to deploy your parachute blades.";
                // The unlock runs only while this level is still locked. It unlocks the landing
                // level and both stunt tutorials, then routes the menu to the choice screen with
                // the parachute message; later viewings skip it and keep LevelSelect.
                if (LevelGallery.levelButtonDataDictionary["This is How You Land Without Dying"].Locked)
                {
                    LevelGallery.levelButtonDataDictionary["This is How You Land Without Dying"].Locked = false;
                    LevelGallery.levelButtonDataDictionary["Tutorial: The HUGS Stunt"].Locked = false;
                    LevelGallery.levelButtonDataDictionary["Tutorial: The KISS Stunt"].Locked = false;
                    MainMenu.jumpToScreen = MainMenu.JumpToScreen.ChoiceScreen;
                    MainMenu.choiceScreenText = parachuteTutorialUnlockString;
                }
            }
            else if (replayData.name == "Tutorial: The HUGS Stunt")
            {
                replaySpeed = 3f;
                popupString = "Stay close to objects to receive multiple hugs. Each\nhug will play a blip and give you 100 points.";
                if (LevelGallery.levelButtonDataDictionary["Do You Hug Your Mother With That Mouth"].Locked)
                {
                    LevelGallery.levelButtonDataDictionary["Do You Hug Your Mother With That Mouth"].Locked = false;
                    MainMenu.jumpToScreen = MainMenu.JumpToScreen.ChoiceScreen;
                    MainMenu.choiceScreenText = hugsTutorialUnlockString;
                }
            }
            else if (replayData.name == "Tutorial: The KISS Stunt")
            {
                replaySpeed = 3f;
                popupString = "Tilt your device to fly close to an object for a\n1,000 point kiss. Fly as close to as many as you can.";
                if (LevelGallery.levelButtonDataDictionary["Kissing Leads to Heavy Petting"].Locked)
                {
                    LevelGallery.levelButtonDataDictionary["Kissing Leads to Heavy Petting"].Locked = false;
                    MainMenu.jumpToScreen = MainMenu.JumpToScreen.ChoiceScreen;
                    MainMenu.choiceScreenText = kissesTutorialUnlockString;
                }
            }
            
            motionBlur.enabled = blur;
            if (blur)
            {
                motionBlur.blurAmount = blurAmount;
            }
            
            // tooltipString is always one of the non-empty hint constants in this branch, so the
            // expression is true here.
            hudCam.enabled = (showCaffeinePlane || popupString != string.Empty || minorString != string.Empty || tooltipString != string.Empty);
            replayCam.camera.fieldOfView = fov;
            replayCam.replaySpeed = replaySpeed;

            Time.timeScale = timeScale;
            caffeinePlaneRenderer.enabled = showCaffeinePlane;

            lookBallRenderer.enabled = lookBallEnabled;
            
            popupTextMesh.text = popupString;
            minorTextMesh.text = minorString;
            tooltipTextMesh.text = tooltipString;

            // "0" means no clip. Otherwise the "sample_" prefix is stripped and the first
            // replayClips entry with that exact name is played, e.g. "sample_x" matches a clip
            // named "x"; if no clip matches, nothing plays.
            if (replayData.specificData != "0")
            {
                string clipSpecialFile = replayData.specificData.Replace("sample_", string.Empty);

                foreach (AudioClip clip in replayClips)
                {
                    if (clip.name == clipSpecialFile)
                    {
                        AudioManager.Singleton.Play (clip, 1f, 1f, true);
                        break;
                    }
                }
            }
            
        }
	    else if (Utilities.IsMainMenu)
	    {
            // Neutral values for the menu background, undoing any blur, field of view, replay
            // speed, time scale and HUD text a previous replay may have left.
            motionBlur.enabled = false;
            hudCam.enabled = false;
            replayCam.camera.fieldOfView = 77f;
            replayCam.replaySpeed = 1f;
            Time.timeScale = 1f;
            caffeinePlaneRenderer.enabled = false;

            popupTextMesh.text = string.Empty;
            minorTextMesh.text = string.Empty;
            tooltipTextMesh.text = string.Empty;
		}

        // Runs after every branch, including scenes that are neither replay nor menu.
        PostEffectsQualityManager.Singleton.DisableNoiseEffect();
        // Once cleared, the next replay load must set ReplayData again before its Start runs.
        replayName = string.Empty;
        replayData = null;
    }

    // Update is called once per frame
    void Update()
    {
        //Special look event for graffiti meditation.
        if (lookBallEnabled)
        {
            // The material swaps with a period of 1/1.5 ≈ 0.67 s. At t = 0.2 s, 0.3 % 1 < 0.5
            // selects the normal material; at t = 0.5 s, 0.75 selects the graffiti one.
            lookBallRenderer.sharedMaterial = Time.timeSinceLevelLoad * 1.5f % 1f < 0.5f ? lookBallNormalMat : lookBallGraffitiMat;
        }

        if(Utilities.IsReplayLevel)
		{
            // Uses the same half-cycle test as the look ball: true during the first half of each
            // 0.67 s cycle.
            bool noControllerButtons = Time.timeSinceLevelLoad * 1.5f % 1f < 0.5f;

            // && binds tighter than ||, so a mouse release counts only in that half-cycle, while
            // Escape exits at any time.
            if (Input.GetMouseButtonUp(0) && noControllerButtons || Input.GetKeyUp(KeyCode.Escape))
            {
                if (!exitingReplay)
                {
                    // The coroutine sets exitingReplay before its first yield, so any press in a
                    // later frame is ignored.
                    StartCoroutine(FadeToLoadingScreenAndLoad(SceneNames.menuScene));
                }
            }
        }
    }
    
    public override void DoButtonAction(string action)
    {
        // Button route to the same exit as Update, with the same replay-scene and single-exit
        // guards.
        if(action == "exit")
		{
			if(Utilities.IsReplayLevel && !exitingReplay)
			{
				StartCoroutine(FadeToLoadingScreenAndLoad(SceneNames.menuScene));
			}
		}

    }

    IEnumerator FadeToLoadingScreenAndLoad(string levelName)
    {
        // StartCoroutine runs this line at once, before any yield, so Update and DoButtonAction
        // see the flag immediately.
        exitingReplay = true;

        LoadingIndicator.instance.ShowIndicator();

        // Uses real time because Time.timeScale may be 0.1 here; with scaled time, the 0.6 s fade
        // would take ten times as long.
        float time = Time.realtimeSinceStartup;
        float fadeSpeed = 0.6f;
        FadePlane.instance.guiTexture.enabled = true;

        // Renderer.material returns a per-renderer instance, so changing these colours affects
        // only these three text meshes.
        Material[] tooltipMaterials = new Material[] { minorTextMesh.renderer.material, popupTextMesh.renderer.material, tooltipTextMesh.renderer.material };
        while (Time.realtimeSinceStartup - time < fadeSpeed)
        {
            // Progress runs from 0 to 1 over 0.6 s. At 0.3 s, currentLerp is 0.5: the fade plane
            // is half opaque and the text is half transparent.
            float currentLerp = (Time.realtimeSinceStartup - time) / fadeSpeed;
            float negCurrentLerp = 1f - currentLerp;

            FadePlane.instance.Alpha = currentLerp;

            Color tooltipColor = new Color(1, 1, 1, negCurrentLerp);
            foreach (Material tooltipMat in tooltipMaterials) tooltipMat.color = tooltipColor;

            // The loading indicator fades in only up to alpha 0.5 and keeps its last value after
            // that.
            if (currentLerp <= 0.5f)
            {
                LoadingIndicator.instance.indicatorTexture.color = new Color(1, 1, 1, currentLerp);
            }
            yield return null;
        }
        
        // The last loop frame usually stops short of 1, so the final alphas are set here before
        // the load.
        FadePlane.instance.Alpha = 1;
        Color noAlphaColor = new Color(1, 1, 1, 0);
        foreach (Material tooltipMat in tooltipMaterials) tooltipMat.color = noAlphaColor;

        Utilities.LoadLevelViaLoadingScene(levelName);
    }

    /// <summary>
    /// The first line of the replay resource names the level. Each later line containing "UPDATE"
    /// is followed by six numeric lines, three for position and three for view rotation. The parsed
    /// path goes to replayCam, and level is set for Start.
    /// </summary>
    public void ReadReplayFile(string textAssetName)
    {
        TextAsset replayTextAsset = Resources.Load(replayPath + textAssetName) as TextAsset;
        
        StringReader dataReader = new StringReader(replayTextAsset.text);

        string parseString = string.Empty;

        string levelFileName = dataReader.ReadLine();
        // Strips the folder prefix and extension, e.g. "maps\\a.cad" becomes "a", which is then
        // loaded through LevelReader.
        levelFileName = levelFileName.Replace("maps\\", string.Empty);
        levelFileName = levelFileName.Replace(".cad", string.Empty);

        
        level = LevelReader.Singleton.ReadLevelFromResources(levelFileName);
        
        // The 200 is only an initial capacity; the lists grow with the number of UPDATE blocks.
        List<Vector3> positions = new List<Vector3>(200);
        List<Quaternion> rotations = new List<Quaternion>(200);

        // Lines without "UPDATE" are skipped. Each match consumes exactly six more lines, so
        // positions and rotations always stay the same length.
        while ((parseString = dataReader.ReadLine()) != null)
        {
            if (parseString.Contains("UPDATE"))
            {
                // InvariantCulture makes "." the decimal separator on every device locale; a
                // missing or malformed line makes float.Parse throw.
                float posx = float.Parse(dataReader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
                float posy = float.Parse(dataReader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
                float posz = float.Parse(dataReader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
                                
                // Y is negated and every axis divided by 32 before ConvertPosition, e.g. (64, 32,
                // 96) becomes (2, -1, 3); Scale then negates Z of the converted result.
                Vector3 replayPosition = Utilities.ConvertPosition(new Vector3(posx, -posy, posz) / 32f);
                
                replayPosition.Scale(new Vector3(1, 1, -1));
                
                positions.Add(replayPosition);

                float rotx = float.Parse(dataReader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
                float roty = float.Parse(dataReader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
                float rotz = float.Parse(dataReader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);

                // Uses ConvertViewRotation, not the ConvertRotation used for map objects.
                Quaternion replayRotation = Utilities.ConvertViewRotation(new Vector3(rotx, roty, rotz));

                rotations.Add(replayRotation);
            }
        }
		
        dataReader.Close();

        // Both arrays are assigned before Reset is called on the camera.
        replayCam.positions = positions.ToArray();
        replayCam.rotations = rotations.ToArray();
        replayCam.Reset();
    }
}
