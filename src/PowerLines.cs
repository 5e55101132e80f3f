/*
 * When the player's collider enters the trigger, plays a clip, shows a HUD event and shakes the
 * camera at strength 13 for half a second.
 */
using UnityEngine;

public class PowerLines : MonoBehaviour
{
	public AudioClip powerLineClip;

	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.layer == Layers.playerLayer)
		{
			AudioManager.Singleton.Play(powerLineClip);
			HUD.singleton.ShowHUDEvent(HUDEventType.PowerLine);
			PlayerCamera.singleton.StartCoroutine(PlayerCamera.singleton.ShakeCam(13f, 0.5f));
		}
	}
}
