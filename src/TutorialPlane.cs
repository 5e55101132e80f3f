/*
 * Within 125 units above this plane, repeats a deploy-parachute HUD alert and sound every 0.6 s
 * until the parachute opens, then shows a deployed event once; if the player dies it hides HUD
 * events.
 */
using UnityEngine;

public class TutorialPlane : MonoBehaviour 
{
	public AudioClip sample_altitude_alert;
	
	private float startTime;
	private bool showHud = true;
	
	private float timeDelay = 0.6f;
    void Update()
	{
		if(Player.singleton == null)
			return;
		
		if(Player.singleton.t.position.y > transform.position.y + 125)
		{
			return;
		}
		
		// Check to see if the player is alive.
		if(!Player.singleton.alive)
		{
			HUD.singleton.HideHUDEvents();
			return;
		}
		
		if(!Parachute.singleton.deployed)
		{
			// Make the parachute icon for the HUD display.
			if(Time.time - startTime > timeDelay)
			{
				HUD.singleton.ShowHUDEvent(HUDEventType.DeployParachute);
				AudioManager.Singleton.Play(sample_altitude_alert);
				// Restarting the timer spaces alerts 0.6 s apart.
				startTime = Time.time;
			}
		}
		
		else
		{
			if(showHud)
			{
				HUD.singleton.ShowHUDEvent(HUDEventType.ParachuteDeployed);
				showHud = false;
			}
		}
    }
}
