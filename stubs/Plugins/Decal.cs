// Stand-in for the free decal script that projects a material onto the meshes of chosen objects
// (src/DecalPolygon.cs is its clipping helper). Nothing is drawn: CalculateDecal builds no mesh and
// only logs what it would project onto; the fields keep what the game sets.
using UnityEngine;

public class Decal : MonoBehaviour
{
	// Decals generated so far; the game counts them itself before each CalculateDecal.
	public static int dCount;

	public GameObject[] affectedObjects;
	public DecalMode decalMode;
	public float pushDistance;
	public Material decalMaterial;

	public void CalculateDecal()
	{
		string targets = string.Empty;
		if (affectedObjects != null)
		{
			foreach (GameObject go in affectedObjects)
			{
				if (go != null)
				{
					targets += (targets == string.Empty ? string.Empty : ", ") + go.name;
				}
			}
		}
		Debug.Log("Decal: no mesh built; would project " + (decalMaterial != null ? decalMaterial.name : "no material") +
			" onto " + (targets == string.Empty ? "nothing" : targets) + " (" + decalMode + ", push " + pushDistance + ")");
	}
}
