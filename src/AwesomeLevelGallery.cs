/*
 * Runs the Awesome level gallery. Init restores the last selected level from PlayerPrefs, falling
 * back first to the default level and then to the first button, and finds or creates the
 * background object. Enter and Exit switch the music, turn the background's cloud emitters on or
 * off, and shake or straighten the camera. Enter also unlocks the default level once enough Normal
 * levels are unlocked, and otherwise shows how many are still needed. While this gallery is on
 * screen, Update spawns a randomly pushed physics object at random intervals. Init has to run
 * before Enter or Exit, because EnableParticleEffects reads the background that Init assigns.
 */
using UnityEngine;

public class AwesomeLevelGallery : LevelGallery {

	/// <summary>
	/// Enter unlocks the default level once at least this many Normal-type levels are unlocked.
	/// </summary>
	const int numberOfRequiredNormalLevelsUnlocked = 11;
	/// <summary>
	/// {0} is the number of levels still needed and {1} is "s" or empty, so the count reads as
	/// singular or plural.
	/// </summary>
	const string unlockAwesomeLevelsString = "Unlock {0} more Aaaaa! level{1} to\nunlock your first Awesome level!";

	public GameObject galleryBackgroundPrefab;
	GameObject galleryBackground;

	/// <summary>
	/// Seconds since the last spawn. It is compared against birdTime, which starts at 10 and is
	/// re-rolled between 12 and 27 after each spawn.
	/// </summary>
	float birdTimer;
	float birdTime = 10f;
	public GameObject dyingBirdPrefab;
	/// <summary>
	/// The base spawn point is scaled by a random 0.8 to 1.2, so spawns vary along the line from
	/// the origin through this point.
	/// </summary>
	Vector3 dyingBirdStartPos = new Vector3( -77, -12, 153 );

	protected override void Awake () {
		base.Awake();

		previouslySelectedLevelButtonPrefKey = PrefKeys.previouslySelectedAwesomeLevelButton;
		defaultLevelSelection = (Options.demoBuild? "Baby Soft Jump for Babies" :
			"An Extreme Jump for BASE Jumping Experts (Don't Say We Didn't Warn You)" );
	}

	public override void Init () {
		// The initialized flag makes repeat calls return at once, so selection and background
		// setup happen only once.
		if ( initialized ) {
			return;
		} else {
			base.Init();
		}

		string levelToStartOn = PlayerPrefs.GetString(previouslySelectedLevelButtonPrefKey, defaultLevelSelection);

		// Both the key and a non-null button are checked, because an entry can exist in the
		// dictionary without a button.
		if ( levelButtonDataDictionary.ContainsKey( levelToStartOn ) && levelButtonDataDictionary[levelToStartOn].button != null ) {
			SelectLevelButton( levelButtonDataDictionary[levelToStartOn].button );
		} else if ( levelButtonDataDictionary.ContainsKey( defaultLevelSelection ) && levelButtonDataDictionary[defaultLevelSelection].button != null ) {
			SelectLevelButton( levelButtonDataDictionary[defaultLevelSelection].button );
		} else {
			Debug.LogError( "Neither previous level nor first level could be selected! Selecting the 0th level" );
			SelectLevelButton( levelButtons[0] );
		}

		// An existing object with this name is reused before a new one is instantiated, so this
		// path never creates a second background.
		galleryBackground = GameObject.Find("awesomeGalleryBG");
		if ( galleryBackground == null ) {
			galleryBackground = Instantiate( galleryBackgroundPrefab, galleryBackgroundPrefab.transform.position, Quaternion.identity ) as GameObject;
			galleryBackground.transform.parent = transform;
			galleryBackground.name = "awesomeGalleryBG";
		}
		cameraXPos = t.position.x;

	}

	public override void Enter () {
		base.Enter ();

		SetupMusic( true );
		EnableParticleEffects( true );
		iTween.PunchRotation( levelSelectCamera.gameObject, new Vector3( 9, 9, 9 ), 2f );

		if ( levelButtonDataDictionary.ContainsKey( defaultLevelSelection ) ) {
			// Unlocking is only checked while the default level is still locked.
			if ( levelButtonDataDictionary[defaultLevelSelection].Locked ) {

				int numUnlockedLevels = 0;
				foreach ( LevelButtonData data in levelButtonDataDictionary.Values) {
					// Only unlocked Normal levels count. For example, 9 of them gives 11 - 9 = 2
					// and "2 more Aaaaa! levels", while 10 gives "1 more Aaaaa! level".
					if ( data.levelType != LevelButtonData.LevelType.Normal || data.Locked ) {
						continue;
					}
					numUnlockedLevels++;
				}

				if ( numUnlockedLevels >= numberOfRequiredNormalLevelsUnlocked ) {
					levelButtonDataDictionary[defaultLevelSelection].Locked = false;
					RefreshLevelButtonEnvMapAndTooltip( levelButtonDataDictionary[defaultLevelSelection].button );
					levelSelectHUD.HideMessagePanel( false );
					// The current selection is cleared before the newly unlocked default button is
					// selected.
					SelectLevelButton( null );
					SelectLevelButton( levelButtonDataDictionary[defaultLevelSelection].button );
				} else {
					int levelsLeftToUnlock = numberOfRequiredNormalLevelsUnlocked - numUnlockedLevels;
					string message = string.Format( unlockAwesomeLevelsString, levelsLeftToUnlock, levelsLeftToUnlock > 1 ? "s" : string.Empty );
					levelSelectHUD.ShowMessagePanel( message, false );
				}
			}
		} else {
			Debug.Log ("Default level selection " + defaultLevelSelection + " could not be found!");
		}
	}

	public override void Exit() {
		base.Exit();
		
		SetupMusic( false );
		EnableParticleEffects( false );
		// The punch tween is stopped, then the camera keeps only its yaw, so any pitch or roll
		// left by the punch is dropped.
		iTween.Stop (levelSelectCamera.gameObject);
		levelSelectCamera.transform.localRotation = Quaternion.Euler(0,levelSelectCamera.transform.localRotation.eulerAngles.y, 0);
		levelSelectHUD.HideMessagePanel( false );
	}

	protected void Update() {

		// bail if the user isn't currently see this gallery in action
		if ( GUIController.Instance.currentScreen != LevelSelectScreen.instance ) {
			return;
		}
		if ( LevelSelectScreen.instance.currentLevelGallery != this ) {
			return;
		}

		// start birds
		birdTimer += Time.deltaTime;
		// For example, the first spawn comes after 10 seconds and each later one after a fresh
		// random 12 to 27 seconds.
		if ( birdTimer >= birdTime ) {
			birdTime = Random.Range( 12f, 27f );
			birdTimer = 0;
			GameObject dbc = Instantiate( dyingBirdPrefab, dyingBirdStartPos * Random.Range( 0.8f, 1.2f ), Quaternion.identity ) as GameObject;
			float min = 500;
			// Each force component lies in ±500 and is applied at world point (100, 0, 0), so it
			// pushes and spins the body at once.
			dbc.rigidbody.AddForceAtPosition( new Vector3( Random.Range( -min, min ), Random.Range( -min, min ), Random.Range( -min, min ) ), Vector3.right * 100 );
			dbc.rigidbody.MoveRotation( Quaternion.Euler( new Vector3( Random.Range( -min, min ), Random.Range( -min, min ), Random.Range( -min, min ) ) ) );					            	
		}

	}

	public override void ResetSelection() {
		if ( levelButtons == null ) {
			return;
		}
		// This indexer assumes defaultLevelSelection is a key in the dictionary.
		LevelButton defaultButton = levelButtonDataDictionary[defaultLevelSelection].button;
		if ( defaultButton == null ) {
			return;
		}
		SelectLevelButton( defaultButton );
	}

	void SetupMusic( bool enter ) {
		if( enter ) {
			MenuAudio.instance.SwitchToAwesomeMusic();
		} else {
			MenuAudio.instance.SwitchToNormalLSMusic();
		}
		
		// whoosh sound
		AudioManager.Singleton.Play( wooshSound );
	}

	void EnableParticleEffects( bool enable ) {
		// turn the clouds on or off
		ParticleEmitter[] particleEmitters = galleryBackground.GetComponentsInChildren<ParticleEmitter>();
		foreach( ParticleEmitter pEmitter in particleEmitters ) {
			pEmitter.emit = enable;
		}
	}

}
