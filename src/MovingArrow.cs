/*
 * Slides the object back and forth along its local x axis, between 0 and 0.38, every frame.
 */
using UnityEngine;

public class MovingArrow : MonoBehaviour {
	
	public int arrowStep;
	
	public TextMesh tm;
	
	// Update is called once per frame
	void Update () {
		transform.localPosition = new Vector3(Mathf.PingPong(Time.time * 2.0f, .38f), 0 , 0);
	}
}
