/*
 * On Start, scales the object from its width and height settings, but only when its material has a
 * main texture.
 */
using UnityEngine;

public class SetPlaneSize : MonoBehaviour {
	
	public float width=512;
	public float height=512;
	public float scaleModifier=1;
	
	void Start () {
		ScaleToTextureRatio();		
	}
	
	void ScaleToTextureRatio(){
		Transform myGo=transform;
		Texture2D tex=renderer.material.mainTexture as Texture2D;
		
		if(tex==null){
			Debug.LogWarning("You are trying to set a texture sized plane w/ no texture!");
			return;
		}
		
		Transform parent=transform.parent;
		
		// While the parent is detached, localScale is the world scale. Reparenting with the parent
		// property keeps that world scale. For example, width and height of 512 with scaleModifier
		// 1 give a scale of (0.16, 81.92, 81.92).
		myGo.parent=null;
		
		myGo.localScale=new Vector3(1, width, height)*.16f;
		myGo.localScale*=scaleModifier;
		
		myGo.parent=parent;
	}
	
}
