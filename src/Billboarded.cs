/*
 * Turns child renderers, but not the object's own renderer, toward the main camera. The first
 * child aims at the camera; with yAxisOnly and a player present, its yaw is kept, pitch fixed and
 * roll cleared, then copied to every child.
 */
using UnityEngine;
using System.Collections.Generic;

public class Billboarded : MonoBehaviour
{
	private Transform camT;
	private List<Renderer> renderers = new List<Renderer>(5);
	private List<Transform> transforms = new List<Transform>(5);
	public bool yAxisOnly = true;
	
	void Awake ()
	{
		camT = Camera.main.transform;

		Renderer mainRenderer = renderer;
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
		{
			if (renderer != mainRenderer)
			{
				renderers.Add(renderer);
				transforms.Add(renderer.transform);
			}
		}
	}
	
	void Update ()
	{
		if (!renderers[0].enabled)
		{
			return;
		}

		transforms[0].LookAt(camT.position);
		if (yAxisOnly && Player.singleton != null)
		{
			Vector3 euler = transforms[0].localRotation.eulerAngles;
			// Pitch is -30 when the player is above the first child, otherwise 30.
			euler.x = Player.singleton.t.position.y > transforms[0].position.y ? -30 : 30;
			euler.z = 0;

			for (int i = 0; i < transforms.Count; i++)
			{
				transforms[i].localRotation = Quaternion.Euler(euler);
			}
		}
	}
}
