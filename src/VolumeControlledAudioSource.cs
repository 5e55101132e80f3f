using UnityEngine;

// Fades an AudioSource's volume to TargetVolume over fadeTime seconds, ticked by its owner's Update
public class VolumeControlledAudioSource
{
	const float fadeTime = 1f;

	public AudioSource source;

	// The volume the fade starts from; setting it equal to TargetVolume makes the change immediate
	public float volumeAtChangeTime;

	float targetVolume;
	float changeTime;

	public float TargetVolume
	{
		get { return targetVolume; }
		set
		{
			targetVolume = value;
			volumeAtChangeTime = source.volume;
			changeTime = Time.time;
		}
	}

	public VolumeControlledAudioSource(AudioSource source, AudioClip clip, float volume)
	{
		this.source = source;
		source.clip = clip;
		source.volume = volume;
		targetVolume = volume;
		volumeAtChangeTime = volume;
	}

	public void Update()
	{
		source.volume = Mathf.Lerp(volumeAtChangeTime, targetVolume, (Time.time - changeTime) / fadeTime);
	}
}
