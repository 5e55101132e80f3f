using UnityEngine;

// A structure the player can kiss (fly close by) and thread between
public class Obstacle : MonoBehaviour
{
	[System.NonSerialized]
	public bool beenThreaded;
	[System.NonSerialized]
	public bool beenKissed;
	public bool cantBeKissed;
	[System.NonSerialized]
	public float distToPlayer;

	const float knockedAwayAlpha = 0.5f;

	// A counted kiss uses the structure up; a graffiti building coming in range touches it without one
	public void Kiss(bool counted)
	{
		if (counted)
			beenKissed = true;
	}

	// Knocked away by a pinball hit: turn it see-through so it doesn't hide the view as it flies off
	public void Trans()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			Utilities.SetMaterialAlpha(r.material, knockedAwayAlpha);
		}
	}
}
