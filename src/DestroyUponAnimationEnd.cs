/*
 * Destroys its GameObject on the first frame its Animation stops playing.
 */
using UnityEngine;

public class DestroyUponAnimationEnd : MonoBehaviour
{
	private Animation anim;
	
	void Awake ()
	{
		anim = animation;
	}
	
	void Update ()
	{
		if (!anim.isPlaying)
		{
			Destroy(gameObject);
		}
	}
}
