/*
 * Plays clips through a growing pool of child AudioSources under one manager that persists across
 * scenes. Play takes the first idle source, or creates and adds a new one if all are busy, applies
 * the clip, volume, pitch and loop settings, and returns the source. The manager is found or
 * created on first access, and a duplicate removes only its own component.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	private List<AudioSource> audioSources;
	public int initialObjectCount;

	private Transform t;

	// Convenience property to return the next audio source that isn't being used to play an audio clip
	private AudioSource NextFree
	{
		get
		{
			AudioSource src = null;

			if (src == null)
			{
				// Scans in list order, so the earliest idle source is reused first; a looping
				// source stays playing and is never handed out again until stopped.
				foreach (AudioSource _src in audioSources)
				{
					if (!_src.isPlaying)
					{
						src = _src;
						break;
					}
				}

				// if all the sources in the list are used, then create a new one for this buffer
				if (src == null)
				{
					src = CreateAudioSource();
				}
			}

			return src;
		}
	}

	private static AudioManager singleton;
	public static AudioManager Singleton
	{
		get
		{
			if (singleton == null)
			{
				singleton = FindObjectOfType(typeof(AudioManager)) as AudioManager;
				if (singleton == null)
				{
					// A manager created here has initialObjectCount 0, so its pool starts empty
					// and gains one source per clip playing at the same time.
					singleton = new GameObject("AudioManager").AddComponent<AudioManager>();
				}
			}
		
			return singleton;
		}
	}

	void Awake ()
	{
		if (singleton == null)
		{
			singleton = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (singleton != this)
		{
			Destroy(this);
			return;
		}

		t = transform;
		
		audioSources = new List<AudioSource>(initialObjectCount);
		for (int i = 0; i < initialObjectCount; i++)
		{
			CreateAudioSource();
		}
	}
	
	void OnLevelWasLoaded (int levelIdx)
	{
		if (audioSources != null)
		{
			for (int i = 0; i < audioSources.Count; i++)
			{
				AudioSource src = audioSources[i];
				src.clip = null;
				src.loop = false;
				src.volume = 1;
				src.pitch = 1;
			}
		}
	}
	
	void OnDestroy ()
	{
		if (singleton == this)
		{
			singleton = null;
		}
	}

	AudioSource CreateAudioSource ()
	{
		GameObject go = new GameObject("audioSrc");
		DontDestroyOnLoad(go);
		
		AudioSource src = go.AddComponent<AudioSource>();
		
		src.playOnAwake = false;
		src.loop = false;
		
		audioSources.Add(src);
		
		src.transform.parent = t;
		
		return src;
	}

	/// <summary>
	/// Returns the source so the caller can later stop or adjust it, which a looping clip needs to
	/// free its source.
	/// </summary>
	public AudioSource Play (AudioClip clip, float volume, float pitch, bool loop)
	{
		AudioSource src = NextFree;

		src.clip = clip;
		src.loop = loop;
		src.volume = volume;
		src.pitch = pitch;
		src.Play();

		return src;
	}

	public AudioSource Play (AudioClip clip)
	{
		return Play(clip, 1, 1, false);
	}

	public AudioSource Play (AudioClip clip, float volume)
	{
		return Play(clip, volume, 1, false);
	}

	public AudioSource Play (AudioClip clip, float volume, float pitch)
	{
		return Play(clip, volume, pitch, false);
	}
}
