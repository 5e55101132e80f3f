/*
 * A button that jumps to hoverScale on enter and plays its first clip, returns to its starting
 * scale on exit, and plays its second clip on down.
 */
using UnityEngine;

public class ScaleOnHoverButton : Button
{
	public Vector3 hoverScale;
	
	protected Vector3 initialScale;
	
	private void Start()
	{
		// Captured once in Start. hoverScale is an absolute scale, not a multiplier.
		initialScale = t.localScale;
	}
	
	public override void OnEnter()
	{
		if(audioClips != null && audioClips.Length > 0)
		{
			AudioManager.Singleton.Play(audioClips[0]); 
		}
		
		t.localScale = hoverScale;
	}
	
	public override void OnExit()
	{
		t.localScale = initialScale;
	}
	
	public override void OnDown()
	{
		if(audioClips != null && audioClips.Length > 1)
		{
			AudioManager.Singleton.Play(audioClips[1]); 
		}
	}
	
	public override void OnPress()
	{
	}
	
	public override void OnUp()
	{
	}
	
	public override void OnHover()
	{
	}
}
