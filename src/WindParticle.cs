using UnityEngine;

public class WindParticle : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
	{
		transform.localPosition = Player.singleton.t.position;
		Vector3 offset = transform.forward * -10;
		transform.localPosition += offset;
	}
}
