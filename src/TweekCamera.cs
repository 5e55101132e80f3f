/*
 * At Start, widens or narrows the camera's field of view by an offset chosen for the screen's
 * aspect ratio.
 */
using UnityEngine;

/// <summary>
/// Utility class for adjusting the FOV per screen resolution
/// </summary>
public class TweekCamera : MonoBehaviour
{
	public float FOVOffset16_9;
	public float FOVOffset16_10;
	public float FOVOffset25_15;
	
	private void Start ()
	{
		// The offset is added to whatever field of view the camera already has, once. Any other
		// aspect ratio leaves the field of view unchanged.
		if (AspectRatios.GetAspectRatio () == AspectRatio.Aspect16by9) {
			camera.fieldOfView += FOVOffset16_9;
		}else if(AspectRatios.GetAspectRatio () == AspectRatio.Aspect16by10){
			camera.fieldOfView += FOVOffset16_10;
		}else if(AspectRatios.GetAspectRatio () == AspectRatio.Aspect25by15){
			camera.fieldOfView += FOVOffset25_15;
		}
	}
}
