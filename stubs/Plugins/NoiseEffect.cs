// Stand-in for the NoiseEffect camera image effect (film grain and scratches) of the engine's
// standard image effects. It renders nothing: the game only finds it on a camera and sets enabled.
using UnityEngine;

public class NoiseEffect : MonoBehaviour
{
}
