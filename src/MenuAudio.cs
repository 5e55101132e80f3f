/*
 * Plays the title and level-select music through two VolumeControlledAudioSource wrappers. Awake
 * builds both wrappers and starts whichever one matches MainMenu.jumpToScreen; any other jump
 * target starts no music until a switch call. Update ticks both wrappers every frame, and the
 * public methods only change target volumes or swap the level-select clip. A timed crossfade first
 * drops the current track to zero, waits crossFadeDelay seconds, then raises the new track and
 * starts it if it is idle.
 */
using UnityEngine;
using System.Collections;

public class MenuAudio : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the most recently woken instance wins; SetupScreen and TitleImageAnimation
	/// reach the music through it.
	/// </summary>
	public static MenuAudio instance;
	
	/// <summary>
	/// Seconds between silencing the old track and raising the new one in SwitchMusic.
	/// </summary>
	public const float crossFadeDelay = 0.3f;
	
	public AudioClip menuMusicClip;
	public AudioClip levelSelectMusicClip; 
	public AudioClip DLCLevelSelectMusicClip;
	public AudioClip awesomeLevelSelectMusicClip;
	public AudioClip setupClip;
	
	public GameObject menuLevelSelectMusic;
	
	[System.NonSerialized]
	public VolumeControlledAudioSource menuMusic;
	
	[System.NonSerialized]
	public VolumeControlledAudioSource levelSelectMusic;
	/// <summary>
	/// Level used whenever music is enabled; with Options.MusicEnabled false every target becomes
	/// 0.
	/// </summary>
	public float musicMaxVolume;
	
	public AudioClip calnevexClip;
	
	void Awake()
	{
		instance = this;
		
		AudioListener.volume = Options.Volume.Value;
		
		// The menu track gets its own AudioSource added at runtime and set to loop, while the
		// level-select track reuses the source already on menuLevelSelectMusic, so that object's
		// settings apply to it.
		menuMusic = new VolumeControlledAudioSource(gameObject.AddComponent<AudioSource>(), menuMusicClip, 0.0f);
		menuMusic.source.loop = true;
		
		levelSelectMusic = new VolumeControlledAudioSource(menuLevelSelectMusic.GetComponent<AudioSource>(), levelSelectMusicClip, 0.0f);
		
		VolumeControlledAudioSource newMusic = null;
		
		if(MainMenu.jumpToScreen == MainMenu.JumpToScreen.TitleScreen)
		{
			newMusic = menuMusic;
		}
		else if(MainMenu.jumpToScreen == MainMenu.JumpToScreen.LevelSelect)
		{
			newMusic = levelSelectMusic;
		}
		
		if(newMusic != null)
		{
			// Both the live volume and the target are set, so the first track starts at its level
			// and does not rise from 0.
			newMusic.source.volume = Options.MusicEnabled ? musicMaxVolume : 0.0f;
			newMusic.TargetVolume = Options.MusicEnabled ? musicMaxVolume : 0.0f;
			newMusic.source.Play();
		}
	}
	
	void Update()
	{
		menuMusic.Update();
		levelSelectMusic.Update();
	}
	
	public void ToggleMusic()
	{
		// Only one source is updated; if both are playing, the menu track takes precedence.
		float newTargetVolume = Options.MusicEnabled ? musicMaxVolume : 0.0f;;
		
		if(menuMusic.source.isPlaying)
		{
			menuMusic.TargetVolume = newTargetVolume;
		}
		else if(levelSelectMusic.source.isPlaying)
		{
			levelSelectMusic.TargetVolume = newTargetVolume;
		}
	}
	
	public void FadeMusic()
	{
		if(menuMusic.source.isPlaying)
		{
			menuMusic.TargetVolume = 0.0f;
		}
		
		if(levelSelectMusic.source.isPlaying)
		{
			levelSelectMusic.TargetVolume = 0.0f;
		}
	}
	
	public void SwitchToAwesomeMusic()
	{
		// The three switch methods share this pattern: the clip is swapped and restarted, and the
		// old position is kept only when it is under 28 seconds. For example, 12.5 s carries over
		// to the new clip, while 40 s restarts it from 0.
		float time = levelSelectMusic.source.time;
		
		levelSelectMusic.source.clip = awesomeLevelSelectMusicClip;
		levelSelectMusic.source.Play();
		
		if(time < 28f)
		{
			levelSelectMusic.source.time = time;
		}
	}
	
	public void SwitchToDLCMusic()
	{
		float time = levelSelectMusic.source.time;
		
		levelSelectMusic.source.clip = DLCLevelSelectMusicClip;
		levelSelectMusic.source.Play();
		
		if(time < 28f)
		{
			levelSelectMusic.source.time = time;
		}
	}
	
	public void SwitchToNormalLSMusic()
	{
		float time = levelSelectMusic.source.time;
		
		levelSelectMusic.source.clip = levelSelectMusicClip;
		levelSelectMusic.source.Play();
		
		if(time < 28f)
		{
			levelSelectMusic.source.time = time;
		}
	}
	
	/// <summary>
	/// The immediate path writes 0 and musicMaxVolume into both TargetVolume and volumeAtChangeTime
	/// and does not call Play.
	/// </summary>
	public void SwitchToMainMenuAudio(bool immediately)
	{
		if(immediately)
		{
			levelSelectMusic.TargetVolume = 0f;
			levelSelectMusic.volumeAtChangeTime = 0f;
			menuMusic.TargetVolume = musicMaxVolume;
			menuMusic.volumeAtChangeTime = musicMaxVolume;
		}
		else
		{
			StartCoroutine(SwitchMusic(levelSelectMusic, menuMusic, crossFadeDelay));
		}
	}
	
	public void SwitchToLevelSelectMusic(bool immediately)
	{
		if(immediately)
		{
			levelSelectMusic.TargetVolume = musicMaxVolume;
			levelSelectMusic.volumeAtChangeTime = musicMaxVolume;
			menuMusic.TargetVolume = 0f;
			menuMusic.volumeAtChangeTime = 0f;
		}
		else
		{
			StartCoroutine(SwitchMusic(menuMusic, levelSelectMusic, crossFadeDelay));
		}
	}
	
	private IEnumerator SwitchMusic(VolumeControlledAudioSource currentSource, VolumeControlledAudioSource newSource, float crossfadeDelay)
	{	
		currentSource.TargetVolume = 0;
		yield return new WaitForSeconds(crossfadeDelay);
		
		newSource.TargetVolume = Options.MusicEnabled ? musicMaxVolume : 0.0f;
		
		// Play is skipped for a source that is already playing, so it keeps its position.
		if(!newSource.source.isPlaying)
		{
			newSource.source.Play();
		}
	}
}
