// Stand-in for the MotionBlur camera image effect of the engine's standard image effects. It
// renders nothing: the game only sets enabled and blurAmount, which is kept.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
	public float blurAmount;
}
