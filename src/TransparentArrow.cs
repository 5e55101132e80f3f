using UnityEngine;

public class TransparentArrow : MonoBehaviour {

	private Material mat;
	public float  speed;
	private float timeVal;
	private Vector3 myPos;

	void Start ()
	{
		mat = renderer.material;
		myPos = transform.position;
	}
	
	void Update ()
	{
		// Set the alpha with a cos value to smooth it
		SetMaterialAlpha(CosValue());
	}
	
	// Sets the alpha of the object
	void SetMaterialAlpha(float alphaVal)
	{
		Color temp = mat.color;
		temp.a = alphaVal;
		mat.color = temp;
	}
	
	// Uses cosine
	float CosValue() {
		timeVal += Time.deltaTime * speed;
		return (Mathf.Cos(timeVal*20+myPos.x+myPos.y+myPos.z)*50+50)/100;
	}
	
}
