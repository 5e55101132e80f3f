/*
 * Moves an object every frame by a velocity that other scripts set through the Velocity property.
 * The velocity starts at zero.
 */
using UnityEngine;

/// <summary>
/// General purpose move script
/// Simply gives you the ability to set the speed from another script
/// </summary>
public class SimpleMove : MonoBehaviour {
	
	private Transform t;
	
	void Awake(){
		// The transform is cached once, so Update does not look it up every frame.
		t = transform;
	}
	
	//move every frame based on velocity
	void Update () {
		// The velocity is in units per second within the parent's space, because localPosition is
		// changed.
		t.localPosition += velocity*Time.deltaTime;
	}
	
	private Vector3 velocity= Vector3.zero;
	
	public Vector3 Velocity{
		
		get{ return velocity;}
		
		set{velocity = value;}
	}
}
