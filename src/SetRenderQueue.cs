/*
 * In Awake, writes one render queue number onto either this object's shared material or the shared
 * materials of its direct children.
 */
using UnityEngine;

//allows for a per object render queue adjustment
//Set the value in the inspector or via code before starting
public class SetRenderQueue : MonoBehaviour {
	
	public bool applyToChildren= false;
	public int queue=3000;
	
	//Set the renderer queue to our value only once
	void Awake () {
		// The first branch runs when there is no renderer, when the renderer has no shared
		// material, or when applyToChildren is ticked.
		if(!renderer || !renderer.sharedMaterial || applyToChildren){
			if(applyToChildren){
				// Looping over transform visits direct children only, not grandchildren.
				foreach(Transform t in transform){
					if(t.renderer && t.renderer.sharedMaterial) t.renderer.sharedMaterial.renderQueue=queue;
				}
			}else{
				print("No renderer found on this GameObject. Check the applyToChildren box to apply settings to children "+gameObject.name);
			}
		}else{
			// Changing sharedMaterial alters the queue for every object using that material, not
			// just this one.
			renderer.sharedMaterial.renderQueue=queue;
		}
	}
}
