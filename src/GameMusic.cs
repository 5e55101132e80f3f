/*
 * Plays the current level's music on this object's AudioSource and reacts to GameController
 * events: it stops when the game ends and drops to a third of full volume while paused. Handlers
 * are attached in Start and removed in OnDestroy.
 */
using UnityEngine;

public class GameMusic : MonoBehaviour
{
	public AudioClip[] gameMusics;

	public static GameMusic singleton;

	private void Awake()
	{
		if (singleton == null)
		{
			singleton = this;
		}
		AudioListener.volume = Options.Volume.Value;
	}

	private void Start()
	{
		GameController.singleton.GameEndEvent += EndGameHandler;
		GameController.singleton.GamePauseEvent += PauseGameHandler;
		if (!Options.MusicEnabled)
		{
			return;
		}
		int level_music_index = GameController.singleton.level.level_music_index;
		if (level_music_index >= gameMusics.Length)
		{
			Debug.LogError("Game music " + GameController.singleton.level.level_music_index + " is out of range!");
		}
		// An out-of-range index logs an error and falls back to the first clip.
		audio.clip = ((level_music_index >= gameMusics.Length) ? gameMusics[0] : gameMusics[level_music_index]);
		audio.Play();
	}

	private void EndGameHandler(bool success)
	{
		audio.Stop();
	}

	private void PauseGameHandler(bool gamePaused)
	{
		audio.volume = (gamePaused ? 0.33f : 1f);
	}

	private void OnDestroy()
	{
		if (GameController.singleton != null)
		{
			GameController.singleton.GameEndEvent -= EndGameHandler;
			GameController.singleton.GamePauseEvent -= PauseGameHandler;
		}
	}
}
