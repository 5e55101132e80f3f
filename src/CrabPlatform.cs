using UnityEngine;

// Moves round a circle of radius, at speed radians a second, starting where it was placed
public class CrabPlatform : MonoBehaviour
{
	public float speed = 1f;
	public float radius = 1f;

	Vector3 center;
	float angle;

	void Start()
	{
		center = transform.position - new Vector3(radius, 0f, 0f);
	}

	void Update()
	{
		angle += speed * Time.deltaTime;
		transform.position = center + new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * radius;
	}
}
