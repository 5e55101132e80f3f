/*
 * Spins its object about local x at 80 degrees per second and, on about one frame in six, rescales
 * it to a random size between 70 and 120.
 */
using UnityEngine;

public class Pulser : MonoBehaviour
{
	private void Update()
	{
		transform.Rotate(new Vector3(20f * Time.deltaTime * 4f, 0f, 0f));
		float scale = Random.Range(70f, 120f);
		if (Random.Range(0, 6) == 2)
		{
			transform.localScale = new Vector3(scale, scale, scale);
		}
	}
}
