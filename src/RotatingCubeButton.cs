/*
 * A menu cube that spins slowly around y, wobbles briefly around x and z, turns faster while
 * hovered and plays its first clip on down.
 */
using UnityEngine;
using System;

public class RotatingCubeButton : Button
{
	protected Vector3 rotateVelocity;
	protected float rotationOffset;
	
	protected virtual void Start()
	{
		// Spin is -16 to -32 degrees per second; the x and z factors fall between 0.9 and 1.1, so
		// cubes drift out of step.
		rotateVelocity = new Vector3(
			0.9f + UnityEngine.Random.value * 0.2f,
			-16.0f * (1.0f + UnityEngine.Random.value),
			0.9f + UnityEngine.Random.value * 0.2f);
		
		rotationOffset = UnityEngine.Random.value * 100.0f;
	}
	
	protected virtual void Update()
	{
		Vector3 eulerAngles = t.localRotation.eulerAngles;
		
		// A cosine raised to the 45th power stays near 0 and spikes to at most 15 degrees near
		// each peak, giving short, occasional tilts.
		eulerAngles.x = Mathf.Pow(Mathf.Cos(Time.time * 0.25f * 5.0f * rotateVelocity.x + rotationOffset), 45.0f) * 15.0f;
		eulerAngles.y += Time.deltaTime * rotateVelocity.y;
		eulerAngles.z = Mathf.Pow(Mathf.Cos(Time.time * 0.25f * 6.0f * rotateVelocity.z + rotationOffset), 45.0f) * 15.0f;
	
		t.localRotation = Quaternion.Euler(eulerAngles);
	}
	
	public override void OnHover()
	{
		t.localRotation *= Quaternion.AngleAxis(Time.deltaTime * 2.0f * -16.0f, Vector3.up);;
	}
	
	public override void OnDown()
	{
		if(audioClips != null && audioClips.Length > 0)
		{
			AudioManager.Singleton.Play(audioClips[0]); 
		}
	}
	
	public override void OnEnter()
	{
	}
	
	public override void OnExit()
	{
	}
	
	public override void OnPress()
	{
	}
	
	public override void OnUp()
	{
	}
}
