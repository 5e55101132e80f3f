/*
 * Spins its object about local z at a speed fixed randomly at start, between 32 and 33.6 degrees
 * per second.
 */
using UnityEngine;

public class SpinnerRandom : MonoBehaviour
{
	private float randSpeed;
	private float speedFactor = 16f;

	private void Start()
	{
		randSpeed = Random.Range(0f, 0.1f);
	}

	private void Update()
	{
		Vector3 eulerAngles = transform.localRotation.eulerAngles;
		eulerAngles.z += (2f + randSpeed) * Time.deltaTime * speedFactor;
		transform.localRotation = Quaternion.Euler(eulerAngles);
	}
}
