// Stand-in for the BloomAndFlares camera image effect of the engine's standard image effects. It
// renders nothing: the game only finds it on a camera and sets enabled.
using UnityEngine;

public class BloomAndFlares : MonoBehaviour
{
}
