/*
 * Component that only exposes an inspector-assigned array of audio clips and has no behavior of
 * its own.
 */
using UnityEngine;

public class AudioClips : MonoBehaviour
{
    public AudioClip[] clips;
}
