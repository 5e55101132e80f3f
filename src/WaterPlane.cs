/*
 * Follows the player horizontally while keeping its own height.
 */
using UnityEngine;

public class WaterPlane : MonoBehaviour {

	void Update() 
	{
		Vector3 newPosition = Player.singleton.t.position;
		
		newPosition.y = transform.position.y;
		
		transform.position = newPosition;
	}
}
