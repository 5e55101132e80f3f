/*
 * Plays queued clips one after another on one AudioSource, starting the oldest queued clip each
 * time the source falls silent.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioQueue : MonoBehaviour
{
	private List<AudioClip> queue = new List<AudioClip>();
	public AudioSource source;
	
	public static AudioQueue singleton;
	
	void Awake ()
	{
		singleton = this;
		source = audio;
	}
	
	public void AddAudio (AudioClip clip)
	{
		queue.Add(clip);
	}
	
	void  Update ()
	{
		if (queue.Count > 0)
		{
			if (!source.isPlaying)
			{
				source.clip = queue[0];
				source.Play();
				queue.RemoveAt(0);
			}
		}
	}
}
