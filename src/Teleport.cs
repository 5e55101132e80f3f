/*
 * Moves the player from this entrance teleport to the one whose entrance flag is false, with a
 * sound, HUD event and camera shake.
 */
using UnityEngine;

public class Teleport : MonoBehaviour 
{
	public AudioClip teleportClip;
	
	private Teleport exit;
	public bool entrance = true;
	
	/************************************  MONOBEHAVIOUR METHODS  ****************/
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.layer == Layers.playerLayer)
		{
			if(!entrance)
			{
				return;
			}
			
			AudioManager.Singleton.Play(teleportClip);
			
			
			// HUD
			HUD.singleton.ShowHUDEvent(HUDEventType.Teleport);
			
			PlayerCamera.singleton.StartCoroutine(PlayerCamera.singleton.ShakeCam(5, 1));
			PlayerCamera.singleton.StopCameraSpin();
			
			// Reposition the player at the "exit" position
			Teleport[] teleports = FindObjectsOfType(typeof(Teleport)) as Teleport[];
			// Exactly two teleports must exist; otherwise the move is abandoned after the effects
			// have already played.
			if(teleports.Length != 2)
			{
				Debug.LogError("MAJOR ERROR: More than one teleport destination in level. Failing now!");
				return;
			}
			
			foreach(Teleport teleport in teleports)
			{
				if(!teleport.entrance)
				{
					exit = teleport;
				}
			}
			
			Vector3 destination = exit.transform.position;
			
			// Change the player's position
			Player.singleton.t.position = destination;
			Player.singleton.nextScoreHeight = destination.y;
			
			// Removes the entrance one second later.
			Destroy(gameObject, 1);
		}
	}
}
