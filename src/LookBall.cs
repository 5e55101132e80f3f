using UnityEngine;

// The look marker in the middle of the view; it changes look while aimed at a building that can take graffiti
public class LookBall : MonoBehaviour
{
	public static LookBall singleton;

	public Material normalMat;
	public Material graffitiMat;

	void Awake()
	{
		singleton = this;
	}

	public void GraffitiBall(bool graffiti)
	{
		renderer.sharedMaterial = graffiti ? graffitiMat : normalMat;
	}
}
