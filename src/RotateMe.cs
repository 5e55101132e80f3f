/*
 * Spins an object around its chosen local axes at a set speed. In transform mode, Update rotates
 * every ticked axis each frame. In rigidbody mode, FixedUpdate eases the body's rotation toward a
 * small step about the first ticked axis.
 */
using UnityEngine;

public class RotateMe : MonoBehaviour {
	
	public bool doRigidbody;
	public bool x, y, z;
	public float speed;
	
	public Vector3 individualSpeeds=new Vector3(0,0,0);
	
	/// <summary>
	/// Set only inside Update, past the doRigidbody check, and never cleared. In rigidbody mode the
	/// per-axis speeds are used, and a nonzero speed still controls how fast the rotation eases.
	/// </summary>
	bool useGlobalSpeed=false;
	
	void Update () {
		if(doRigidbody){ return; }
		
		if(speed!=0){
			useGlobalSpeed=true;
		}
		
		Vector3 v=Vector3.zero;		 
		
		if(x){
			// Degrees per second scaled by frame time. For example, speed 90 at 0.02 s per frame
			// turns the object 1.8 degrees.
			v=new Vector3(((useGlobalSpeed)?speed:individualSpeeds.x)*Time.deltaTime,0,0);
			transform.Rotate(v);
		}
		if(y){
			v=new Vector3(0,((useGlobalSpeed)?speed:individualSpeeds.y)*Time.deltaTime,0);
			transform.Rotate(v);
		}
		if(z){
			v=new Vector3(0,0,((useGlobalSpeed)?speed:individualSpeeds.z)*Time.deltaTime);
			transform.Rotate(v);
		}
	}
	
	void FixedUpdate(){
		if(!doRigidbody){ return; }
		
		Vector3 v=Vector3.zero;
		
		// The else-if chain means only one axis turns in rigidbody mode, checked in x, y, z order.
		if(x){
			v=new Vector3(((useGlobalSpeed)?speed:individualSpeeds.x)*Time.deltaTime,0,0);
		}else if(y){
			v=new Vector3(0,((useGlobalSpeed)?speed:individualSpeeds.y)*Time.deltaTime,0);
		}else if(z){
			v=new Vector3(0,0,((useGlobalSpeed)?speed:individualSpeeds.z)*Time.deltaTime);
		}
		
		// The Slerp fraction is Time.deltaTime times the absolute value of speed, so with speed 0
		// the rotation never changes.
		rigidbody.rotation=Quaternion.Slerp(rigidbody.rotation,rigidbody.rotation*Quaternion.Euler(v),Time.deltaTime*Mathf.Abs(speed));
	}
	
}
