using UnityEngine;

public class Pulser : MonoBehaviour
{
	private void Update()
	{
		transform.Rotate(new Vector3(20f * Time.deltaTime * 4f, 0f, 0f));
		float num = Random.Range(70f, 120f);
		bool flag = Random.Range(0, 6) == 2;
		if (flag)
		{
			transform.localScale = new Vector3(num, num, num);
		}
	}
}
