using UnityEngine;

// The gameplay scene's controller: reads and spawns the level, keeps its score and runs the
// game's state from the tap to jump through pauses to the game over screen.
public class GameController : MonoBehaviour
{
	public enum GAME_STATE
	{
		WAITING_TO_JUMP,
		PLAYING,
		PAUSED,
		GAME_OVER
	}

	public static GameController singleton;

	// The level cube chosen in the level select
	public static LevelButtonData LevelData;
	// A map file's path, played instead when PlayerPrefs useCalnevexLevel is 1
	public static string levelName;

	public delegate void GameEndHandler(bool success);
	public event GameEndHandler GameEndEvent;

	public delegate void GamePauseHandler(bool paused);
	public event GamePauseHandler GamePauseEvent;

	public GameOverScreen gameOverScreen;
	public GamePauseScreen gamePauseScreen;

	public AudioClip[] protestorClips;

	[System.NonSerialized]
	public Level level;
	[System.NonSerialized]
	public LevelScore levelScore;
	[System.NonSerialized]
	public GAME_STATE state = GAME_STATE.WAITING_TO_JUMP;
	[System.NonSerialized]
	public bool endGameSuccess;
	[System.NonSerialized]
	public bool graffitiGUITextureArrived;
	[System.NonSerialized]
	public bool parachuteGUITextureArrived;

	void Awake()
	{
		singleton = this;
		levelScore = gameObject.AddComponent<LevelScore>();

		if (PlayerPrefs.GetInt(PrefKeys.useCalnevexLevel, 0) == 1)
		{
			// A custom map has no level cube to score
			LevelData = null;
			level = LevelReader.Singleton.ReadLevelCalnevex(levelName);
		}
		else
		{
			level = LevelReader.Singleton.ReadLevelFromResources(LevelData.levelFileName);
		}

		LevelSpawner.Singleton.SpawnLevel(level);
	}

	void Start()
	{
		// Time stands still until the tap to jump resumes it
		TimeScaler.Pause();
		Cursor.Singleton.Hide();
		GUIController.Instance.SetScreenImmediate(TapToJumpScreen.singleton);
	}

	void Update()
	{
		if (state == GAME_STATE.WAITING_TO_JUMP && TapToJumpScreen.singleton.jumped)
		{
			state = GAME_STATE.PLAYING;
			// The parachute button is on screen from the jump
			parachuteGUITextureArrived = true;
		}
		else if (GameInput.Escape)
		{
			TogglePauseGame();
		}
	}

	void OnDestroy()
	{
		if (singleton == this)
			singleton = null;
	}

	public void TogglePauseGame()
	{
		if (state == GAME_STATE.PLAYING)
		{
			state = GAME_STATE.PAUSED;
			TimeScaler.Pause();
			Cursor.Singleton.Show();
			GUIController.Instance.SetScreenImmediate(gamePauseScreen);
			if (GamePauseEvent != null)
				GamePauseEvent(true);
		}
		else if (state == GAME_STATE.PAUSED)
		{
			state = GAME_STATE.PLAYING;
			TimeScaler.Resume();
			Cursor.Singleton.Hide();
			GUIController.Instance.SetScreenImmediate(GamePlayScreen.Instance);
			if (GamePauseEvent != null)
				GamePauseEvent(false);
		}
	}

	// Player calls this when it lands or dies; the game over screen scores the jump
	public void EndGame(bool success)
	{
		// A landing can be reported twice by the same collision
		if (state == GAME_STATE.GAME_OVER)
			return;
		state = GAME_STATE.GAME_OVER;
		endGameSuccess = success;
		if (GameEndEvent != null)
			GameEndEvent(success);
		Cursor.Singleton.Show();
		GUIController.Instance.SetScreenImmediate(gameOverScreen);
	}

	public void RestartLevel()
	{
		Application.LoadLevel(SceneNames.gameScene);
	}

	public void BackToMenu()
	{
		PlayerPrefs.SetInt(PrefKeys.useCalnevexLevel, 0);
		MainMenu.jumpToScreen = MainMenu.JumpToScreen.LevelSelect;
		Utilities.LoadLevelViaLoadingScene(SceneNames.menuScene);
	}
}
