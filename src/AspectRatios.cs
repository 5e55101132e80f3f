using UnityEngine;

public class AspectRatios
{
	// Width over height of each AspectRatio, in the enum's order
	static readonly float[] ratios = { 5f / 4f, 4f / 3f, 3f / 2f, 16f / 10f, 16f / 9f, 25f / 15f };

	// The ratio nearest to the screen's
	public static AspectRatio GetAspectRatio()
	{
		float aspect = (float)Screen.width / (float)Screen.height;
		int nearest = 0;
		for (int i = 1; i < ratios.Length; i++)
		{
			if (Mathf.Abs(aspect - ratios[i]) < Mathf.Abs(aspect - ratios[nearest]))
				nearest = i;
		}
		return (AspectRatio)nearest;
	}
}
