/*
 * Pulses and tilts the title image in time with the menu music. Start grabs the menu music source
 * from MenuAudio, waits waitDurationBeforeFadeIn seconds and then plays the attached animation.
 * Each frame while the main screen is current, Update adds up the music's spectrum, smooths the
 * result and maps it to scale and rotation.
 */
using UnityEngine;
using System.Collections;

public class TitleImageAnimation : MonoBehaviour 
{
	const float spectrumSmoothTime = 0.01f;
	
	public float waitDurationBeforeFadeIn;
		
	#region private member data
	private Transform t;
	private Vector3 initialLocalScale;
	
	private AudioSource musicSource;
	
	private float spectrumTotal;
	private float spectrumVelocity;
	#endregion	
	
	// Use this for initialization
	void Awake() 
	{
		// cache the transform
		t = transform;
		
		// store our initial scale for when we pulse
		initialLocalScale = t.localScale;
	}
	
	IEnumerator Start()
	{
		// MenuAudio's Awake must already have run, or instance is still null here.
		musicSource = MenuAudio.instance.menuMusic.source;
		
		yield return new WaitForSeconds(waitDurationBeforeFadeIn);
		
		animation.Play();
	}
	
	void Update()
	{
		if(musicSource == null)
			return;

		// The image keeps its last pose while any other screen is active.
		if(GUIController.Instance.currentScreen != MainScreen.instance)
		{
			return;
		}
		
		// get the spectrum data from the music source
		float[] spectrum = new float[64];
		// Reads 64 bins, a power of two as GetSpectrumData needs, from channel 1.
		musicSource.GetSpectrumData(spectrum, 1, FFTWindow.Triangle);
		
		// get the average spectrum value
		float rawAverage = 0.0f;
		for(int i = 0; i < spectrum.Length; i++)
		{
			// The bins are summed, not divided by their count.
			rawAverage += spectrum[i];
		}
		
		// smooth the average spectrum value to get rid of jittery visual results
		spectrumTotal = Mathf.SmoothDamp(spectrumTotal, rawAverage, ref spectrumVelocity, spectrumSmoothTime);
		
		// from the smoothed spectrum value derive some visual pulsing and rotating values
		float desiredRotation = (spectrumTotal - 0.5f) * 3.0f;
		// Example: a total of 0.75 gives 0.75 degrees of roll and a scale of 1.02; a total of 0
		// gives -1.5 degrees and 0.96.
		float desiredScale = 1.0f + (spectrumTotal - 0.5f) * 0.08f;
		
		// apply the new transform values
		t.localScale = initialLocalScale * desiredScale;
		t.localRotation = Quaternion.identity * Quaternion.AngleAxis(desiredRotation, Vector3.forward);
	}
}
