/*
 * Scrolls the material's texture each frame along the ticked axes, at the set rates per second.
 */
using UnityEngine;

public class UVScroll : MonoBehaviour {
	
	public Vector2 offsetAmount;
	
	Vector2 offset;
	
	public bool x;
	public bool y;
	
	private Material mat;
	
	// Use this for initialization
	void Awake () {
		// renderer.material gives this object its own material instance, so other objects with the
		// same material do not scroll.
		mat = renderer.material;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(x){
			offset.x += offsetAmount.x*Time.deltaTime;
			// The remainder keeps the offset between -1 and 1. For example, 1.25 becomes 0.25, and
			// a negative rate stays negative.
			offset.x %=1;
		}
		
		if(y){
			offset.y += offsetAmount.y*Time.deltaTime;
			offset.y %=1;			
		}
		
		mat.mainTextureOffset = offset;
		
	}
}
