/*
 * Handles spray-paint targets. On iOS and Android with the spray can enabled, GraffitiObstacle
 * checks each frame whether the player is at most 75 units above it and within 35 units sideways
 * on both axes. If so, it joins PlayerProximity's in-range list, plays a cue and kisses its
 * Obstacle; the first such target in a level also animates the HUD graffiti icon in. Activate
 * scores a tag, and Deactivate drops the target once the player falls 10 units below it.
 * GraffitiDecal projects a random graffiti material onto a given object's mesh collider.
 */
using UnityEngine;

#pragma warning disable 618
public class GraffitiDecal : MonoBehaviour 
{
	public Material[] graffitiMats;

	public void GenerateDecal(GameObject go)
	{
		Decal.dCount++;
		Decal decal = GetComponent<Decal>();
		
		decal.affectedObjects = new GameObject[1];
		decal.affectedObjects[0] = go;
		
		decal.decalMode = DecalMode.MESH_COLLIDER;
		decal.pushDistance = 0.009f;
		// graffitiMats must hold at least one material, or this index fails.
		decal.decalMaterial = graffitiMats[Random.Range(0, graffitiMats.Length)];
		decal.CalculateDecal();
		// Parenting after the calculation keeps the decal attached to the sprayed object.
		decal.transform.parent = go.transform;
	}
}
#pragma warning restore 618

public class GraffitiObstacle : MonoBehaviour 
{
	public bool beenTagged;

	[System.NonSerialized]
	public Material graffitiMat;
	
	public GameObject graffitiedBuilding;

	
	float activateDistance = 75.0f;
	float lateralActivateDistance = 35.0f;

	
	public bool withinRange;
	
	public AudioClip graffitiInRangeClip;
	public AudioClip graffitiSuccessClip;

	void Update()
	{					
		if (beenTagged)
			return;
		
		if (Player.singleton == null)
			return;

		if (!Utilities.IsiOS && !Utilities.IsAndroid)
			return;

		if (!PlayerData.SprayCanEnabled)
			return;		
		
		float yDiff = Player.singleton.t.position.y - transform.position.y;
		
		if (yDiff > activateDistance)
			return;
			
		Vector2 diffXZ = new Vector2(Mathf.Abs(Player.singleton.t.position.x - transform.position.x), Mathf.Abs(Player.singleton.t.position.z - transform.position.z));
		
		if (diffXZ.x > lateralActivateDistance || diffXZ.y > lateralActivateDistance)
			return;
		
		NowInRange();

		// Deactivate also sets beenTagged, so from then on Update returns at its first check.
		if (Player.singleton.t.position.y < transform.position.y - 10.0f)
		{
			Deactivate();
		}
	}

	void NowInRange()
	{
		// withinRange makes the list entry, the sound and the kiss happen once per target.
		if (!withinRange)
		{
			withinRange = true;
			PlayerProximity.singleton.graffitiInRange.Add(this);
			
			AudioManager.Singleton.Play(graffitiInRangeClip);
			GetComponent<Obstacle>().Kiss(false);
			
			// The flag lives on GameController, so the HUD intro plays only for the first target
			// in range.
			if (!GameController.singleton.graffitiGUITextureArrived)
			{		
				GameController.singleton.graffitiGUITextureArrived = true;

				HUD.singleton.GraffitiObject.SetActive(true);

				// Fades the icon in from transparent while overlapping tweens, started 0.1 s
				// apart, scale its Y and Z to 40, back to 20, and then to 30.
				iTween.ColorFrom(HUD.singleton.GraffitiObject, iTween.Hash("color", new Color(1.0f, 1.0f, 1.0f, 0.0f), "time", 0.3f, "transition", "easeOutCubic"));
                iTween.ScaleTo(HUD.singleton.GraffitiObject, iTween.Hash("scale", new Vector3(1.0f, 40, 40), "time", 0.3f, "transition", "easeOutCubic"));
                iTween.ScaleTo(HUD.singleton.GraffitiObject, iTween.Hash("scale", new Vector3(1.0f, 20, 20), "time", 0.3f, "transition", "easeInCubic", "delay", 0.1f));
                iTween.ScaleTo(HUD.singleton.GraffitiObject, iTween.Hash("scale", new Vector3(1.0f, 30, 30), "time", 0.3f, "transition", "easeOutCubic" , "delay" , 0.2f));
			}
		}
	}
	
	public void Activate()
	{
		beenTagged = true;
		// Each tag adds a flat 5000, which the results screen shows unchanged as graffiti points.
		GameController.singleton.levelScore.graffitis += 5000;

		AudioManager.Singleton.Play(graffitiSuccessClip);

		// Enables every renderer on this object and its children.
		RecursiveShowRenderer(gameObject, true);
    }

    public void Deactivate()
    {
		PlayerProximity.singleton.graffitiInRange.Remove(this);
        beenTagged = true;
    }

    void RecursiveShowRenderer(GameObject go, bool show)
    {
    	Renderer[] rends = go.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rends)
        {
            r.enabled = show;
        }
    }
}
