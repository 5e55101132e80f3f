// Stand-in for the DepthOfField camera image effect of the engine's standard image effects. It
// renders nothing: the game only finds it on a camera and sets enabled.
using UnityEngine;

public class DepthOfField : MonoBehaviour
{
}
