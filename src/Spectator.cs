/*
 * A group of spectator figures that is randomly either fans or protesters. Until it is activated,
 * each frame it checks whether the player is close above it. On first entry it joins
 * PlayerProximity.spectatorsInRange, plays a sound and swaps face materials, then flashes its
 * color while in range. It drops out of the list once the player passes half a unit below it.
 * Activate scores 5 when the gesture matches the spectator kind and shows faces that fade in, fade
 * out and are destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spectator : MonoBehaviour
{
	public const int numSpectatorsPerInstance = 5;
	public bool isFan;
	public int overrideRandom;
	public Material spectatorProtesterMat;
	public Material badUpsetFaceMat;
	public Material goodUpsetFaceMat;
	public Material goodHappyFaceMat;
	public Material activatedProtesterCharacterMat;
	public Material activatedFanCharacterMat;
	public bool activated;
	public float activateDistance = 14f;
	public bool withinRange;
	private bool highlighted = true;
	private Color highlightedFanColor = new Color(0.627451f, 0.78431374f, 1f, 1f);
	private Color normalFanColor = new Color(0.27450982f, 0.36862746f, 0.5019608f, 1f);
	private Color highlightedProtesterColor = new Color(1f, 0.5882353f, 0.5882353f, 1f);
	private Color normalProtesterColor = new Color(0.4627451f, 0.2901961f, 0.2901961f, 1f);
	private int flashCount = 8;
	public AudioClip spectatorsTapped_inRangeClip;
	public AudioClip spectatorWrong;
	public AudioClip[] fanSounds;
	private List<Renderer> faces = new List<Renderer>();

	private void Start()
	{
		// 0 picks at random, 1 forces a fan, and any other value a protester.
		if (overrideRandom == 0)
		{
			isFan = Random.Range(0, 2) == 1;
		}
		else
		{
			isFan = overrideRandom == 1;
		}
		if (!isFan)
		{
			renderer.material = spectatorProtesterMat;
		}
		foreach (Transform child in transform)
		{
			// Each child's first child is taken as its face; random animation start times and
			// offsets keep the figures out of step.
			faces.Add(child.GetChild(0).renderer);
			child.animation.Play("jumpUpAndDownAnim");
			child.animation["jumpUpAndDownAnim"].time = Random.Range(0f, child.animation["jumpUpAndDownAnim"].length);
			Vector3 localPosition = child.GetChild(0).localPosition;
			localPosition.x *= Random.Range(0.6f, 1.4f);
			child.GetChild(0).localPosition = localPosition;
		}
	}

	private void Update()
	{
		if (activated)
		{
			return;
		}
		if (Player.singleton == null)
		{
			return;
		}
		float heightAbove = Player.singleton.t.position.y - transform.position.y;
		// Only the height above the spectator is limited, so a player below still passes this
		// check and can reach Deactivate.
		if (heightAbove > activateDistance)
		{
			return;
		}
		Vector2 horizontalDistance = new Vector2(Mathf.Abs(Player.singleton.t.position.x - transform.position.x), Mathf.Abs(Player.singleton.t.position.z - transform.position.z));
		// Within 46 units on both x and z, which makes a square area rather than a radius.
		if (!(horizontalDistance.x > 46f) && !(horizontalDistance.y > 46f))
		{
			NowInRange();
			if (Player.singleton.t.position.y < transform.position.y - 0.5f)
			{
				// Deactivate sets activated, so Update stops checking from the next frame.
				Deactivate();
			}
		}
	}

	private void NowInRange()
	{
		if (!withinRange)
		{
			withinRange = true;
			PlayerProximity.singleton.spectatorsInRange.Add(this);
			AudioManager.Singleton.Play(spectatorsTapped_inRangeClip);
			foreach (Renderer face in faces)
			{
				face.material = (isFan ? activatedFanCharacterMat : activatedProtesterCharacterMat);
			}
		}
		FlashInRange();
	}

	private void FlashInRange()
	{
		flashCount++;
		// flashCount starts at 8, so the first call toggles at once; after that the color toggles
		// every ninth frame, and while highlighted is false the highlighted color is shown.
		if (flashCount > 8)
		{
			flashCount = 0;
			if (isFan)
			{
				highlighted = !highlighted;
				renderer.material.color = (highlighted ? normalFanColor : highlightedFanColor);
			}
			else
			{
				highlighted = !highlighted;
				renderer.material.color = (highlighted ? normalProtesterColor : highlightedProtesterColor);
			}
		}
	}

	public void Activate(bool thumbsUp)
	{
		activated = true;
		// Thumbs up matches fans and thumbs down matches protesters; only a match scores.
		if (thumbsUp && isFan)
		{
			GameController.singleton.levelScore.spectators += 5;
			AudioManager.Singleton.Play(fanSounds[Random.Range(0, fanSounds.Length)]);
			ApplyFaces(goodHappyFaceMat);
		}
		else if (!thumbsUp && !isFan)
		{
			GameController.singleton.levelScore.spectators += 5;
			AudioClip[] protestorClips = GameController.singleton.protestorClips;
			AudioManager.Singleton.Play(protestorClips[Random.Range(0, protestorClips.Length)]);
			ApplyFaces(goodUpsetFaceMat);
		}
		else if ((!thumbsUp && isFan) || (thumbsUp && !isFan))
		{
			ApplyFaces(badUpsetFaceMat);
			AudioManager.Singleton.Play(spectatorWrong);
		}
	}

	public void Deactivate()
	{
		PlayerProximity.singleton.spectatorsInRange.Remove(this);
		activated = true;
	}

	private void ApplyFaces(Material mat)
	{
		foreach (Renderer face in faces)
		{
			face.material = mat;
			face.enabled = true;
			// FadeInFaces raises alpha by 7 per second, reaching 0.99 in about 0.14 seconds.
			StartCoroutine("FadeInFaces", face);
			face.transform.parent.animation.Stop("jumpUpAndDownAnim");
			face.gameObject.animation.Play("faceScaleUpAnim");
		}
		StartCoroutine(RemoveFaces());
	}

	private IEnumerator RemoveFaces()
	{
		yield return new WaitForSeconds(1.5f);
		foreach (Renderer face in faces)
		{
			StartCoroutine(FadeOutFaces(face));
		}
		// Fading out at 1.5 per second would take about 0.67 seconds, so faces are destroyed near
		// alpha 0.25 and FadeOutFaces ends through its null check.
		yield return new WaitForSeconds(0.5f);
		Destroy(GetComponent<Billboarded>());
		foreach (Renderer face in faces)
		{
			// Skips a face that is this object itself so the spectator is not destroyed.
			if (face.gameObject != gameObject)
			{
				Destroy(face.gameObject);
			}
		}
	}

	private IEnumerator FadeInFaces(Renderer r)
	{
		r.material.color = new Color(1f, 1f, 1f, 0f);
		while (true)
		{
			if (!r)
			{
				yield break;
			}
			if (r.material.color.a > 0.99f)
			{
				break;
			}
			Color newColor = r.material.color;
			newColor.a += 7f * Time.deltaTime;
			r.material.color = newColor;
			yield return null;
		}
	}

	private IEnumerator FadeOutFaces(Renderer r)
	{
		r.material.color = new Color(1f, 1f, 1f, 1f);
		while (true)
		{
			if (!r)
			{
				yield break;
			}
			if (r.material.color.a < 0.01f)
			{
				break;
			}
			Color newColor = r.material.color;
			newColor.a -= 1.5f * Time.deltaTime;
			r.material.color = newColor;
			yield return null;
		}
	}
}
