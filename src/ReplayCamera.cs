/*
 * Plays back a camera path stored as position and rotation samples. Update steps through the
 * samples using scaled time, loops back to the start, and eases the transform toward the current
 * sample. Both arrays must be set and non-empty before the first Update.
 */
using System;
using UnityEngine;

public class ReplayCamera : MonoBehaviour {

	const float updateDelta = 0.0625f;
	[NonSerialized] public Vector3[] 		 	positions;
	[NonSerialized] public Quaternion[]		 	rotations;
	[NonSerialized] public float				replaySpeed = 1f;
	
	int idx = 0;
	float delta = 0.0f;
	Transform t;
	
	void Awake () {
		t = transform;

		//If this is a ReplayLevel - that's the only time where we should keep the original camera
		if( Utilities.IsReplayLevel ) {
			gameObject.AddComponent<AudioListener>();
		}

		PostEffectsQualityManager.Singleton.DetermineEffects();
	}
	
	void Update () {
		// At replaySpeed 1 the accumulator grows by 0.625 times real time, so the 0.0625 step
		// advances one sample about every 0.1 seconds.
		delta += Time.deltaTime * replaySpeed * 0.625f; 
		while ( delta > updateDelta ) {
			delta -= updateDelta;
			// After the last sample the index wraps to 0, and Reset snaps the camera to the first
			// sample.
			if ( idx >= positions.Length - 1 ) {
				idx = 0;
				Reset();
			} else {
				idx += 1;
			}
		}
		
		// Each frame the camera moves 20% of the remaining distance toward the sample, scaled by
		// timeScale.
		t.localPosition = Vector3.Lerp( t.localPosition, positions[idx], ( Time.timeScale ) * 0.2f );
		t.localRotation = Quaternion.Slerp( t.localRotation, rotations[idx], ( Time.timeScale ) * 0.2f );
	}
	
	public void Reset() {
		t.localPosition = positions[0];
		t.localRotation = rotations[0];
	}
}
