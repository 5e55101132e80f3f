/*
 * Detects obstacles around a falling player for scoring and finds the graffiti target at the
 * screen center. ProcessScore clears the per-pass state and casts eight downward-angled rays. It
 * awards kisses for newly met obstacles, a hug when one is within 10 units, and a threading bonus
 * when all rays hit at least four close obstacles. On desktop, FixedUpdate casts a center ray that
 * sets targetedGraffitiBuilding and the LookBall indicator.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerProximity : MonoBehaviour
{
	private int numKissAudioPlayed;
	private float lastThreadNeedleTime;
	public AudioClip collect_1_kissClip;
	public AudioClip dangerUp_hugClip;
	public AudioClip bearhugClip;
	public AudioClip threadNeedleClip;
	private float rayRadius = 15f;
	private float graffitiRayRadius = 24f;
	private float threadNeedleCooldownTime = 3f;
	private Vector2 screenCenter;
	private int fixedUpdateFrames;
	public float closestObstacle = float.MaxValue;
	public float farthestObstacle = float.MinValue;
	public float hugScalar = 0.05f;
	public List<Spectator> spectatorsInRange = new List<Spectator>();
	public List<Obstacle> obstaclesInRange = new List<Obstacle>();
	public int numberOfRaysHit;
	[System.NonSerialized]
	public GameObject targetedGraffitiBuilding;
	public List<GraffitiObstacle> graffitiInRange = new List<GraffitiObstacle>();
	public static PlayerProximity singleton;

	public void Awake()
	{
		if (singleton == null)
		{
			singleton = this;
		}
		screenCenter = new Vector2(Screen.width / 2, Screen.height / 2);
	}

	private void FixedUpdate()
	{
		if (!Utilities.IsiOS && !Utilities.IsAndroid)
		{
			// Only the first step is skipped: the counter is reset to 0 and raised back to 1 in
			// the same step, so every later step while playing casts the ray.
			if (fixedUpdateFrames > 0 && GameController.singleton.state == GameController.GAME_STATE.PLAYING)
			{
				CastMouseRay();
				fixedUpdateFrames = 0;
			}
			fixedUpdateFrames++;
		}
	}

	public void ProcessScore()
	{
		Player.singleton.nextScoreHeight -= 4f;
		ResetProximityVals();
		CastRadialRays(8);
		CheckForHug();
		// numberOfRaysHit above 7 means all eight rays hit something; together with at least four
		// obstacles all nearer than 12.5 units this scores the threading stunt.
		if (obstaclesInRange.Count >= 4 && GameController.singleton.level.level_flavor != LevelFlavor.CHECKPOINTS && numberOfRaysHit > 7 && farthestObstacle < 12.5f)
		{
			foreach (Obstacle obstacle in obstaclesInRange)
			{
				// One already threaded obstacle blocks the bonus for the whole group, and a
				// 3-second cooldown stops repeats.
				if (obstacle.beenThreaded)
				{
					return;
				}
			}
			if (Time.time - lastThreadNeedleTime > threadNeedleCooldownTime)
			{
				GameController.singleton.levelScore.stunts += 5500;
				HUD.singleton.ShowHUDEvent(HUDEventType.StuntThreading);
				AudioManager.Singleton.Play(threadNeedleClip);
				foreach (Obstacle obstacle in obstaclesInRange)
				{
					obstacle.beenThreaded = true;
				}
				lastThreadNeedleTime = Time.time;
			}
		}
	}

	private void CastRadialRays(int numRays)
	{
		// Rays are only cast when falling at 10 or more units per second; otherwise the list stays
		// empty and neither a hug nor threading can score.
		if (!(Player.singleton.playerSpeed.y > -10f))
		{
			for (int i = 1; i <= numRays; i++)
			{
				RaycastHit[] hits = CastRay(i);
				if (hits.Length > 0)
				{
					numberOfRaysHit++;
				}
				for (int j = 0; j < hits.Length; j++)
				{
					RaycastHit hit = hits[j];
					Obstacle obstacle = GetObstacle(hit.collider.transform);
					if (obstacle != null)
					{
						// Each obstacle is kissed and measured only on its first hit in a pass;
						// RaycastAll does not sort hits, so the recorded distance is whichever hit
						// comes first in the array.
						if (!obstaclesInRange.Contains(obstacle))
						{
							obstaclesInRange.Add(obstacle);
							Kiss(obstacle);
							obstacle.distToPlayer = hit.distance;
							if (obstacle.distToPlayer < closestObstacle)
							{
								closestObstacle = obstacle.distToPlayer;
							}
							if (obstacle.distToPlayer > farthestObstacle)
							{
								farthestObstacle = obstacle.distToPlayer;
							}
						}
					}
					else
					{
						print("No obstacle class found on collider: " + hit.collider.name + "==" + ((hit.collider.transform.parent != null) ? hit.collider.transform.parent.name : string.Empty));
					}
				}
			}
		}
	}

	private void CastMouseRay()
	{
		Ray ray = Camera.main.ScreenPointToRay(screenCenter);
		RaycastHit hitInfo;
		// Inverts the player layer bit so the ray ignores the player's own colliders.
		int layerMask = 1 << Layers.playerLayer;
		layerMask = ~layerMask;
		if (Physics.Raycast(ray, out hitInfo, graffitiRayRadius, layerMask))
		{
			LookAtObstacle(hitInfo);
		}
		else
		{
			LookBall.singleton.GraffitiBall(false);
			targetedGraffitiBuilding = null;
		}
		if (Options.DebugEnabled)
		{
			Debug.DrawRay(ray.origin, ray.direction * rayRadius, Color.yellow);
		}
	}

	private void LookAtObstacle(RaycastHit hit)
	{
		// targetedGraffitiBuilding is set for any untagged graffiti obstacle, but the LookBall
		// indicator only appears when the spray can is enabled.
		if (hit.collider.GetComponent<GraffitiObstacle>() != null && !hit.collider.GetComponent<GraffitiObstacle>().beenTagged)
		{
			targetedGraffitiBuilding = hit.collider.gameObject;
			if (PlayerData.SprayCanEnabled)
			{
				LookBall.singleton.GraffitiBall(true);
			}
		}
		else
		{
			LookBall.singleton.GraffitiBall(false);
			targetedGraffitiBuilding = null;
		}
	}

	private void ResetProximityVals()
	{
		obstaclesInRange.Clear();
		closestObstacle = float.MaxValue;
		farthestObstacle = float.MinValue;
		numberOfRaysHit = 0;
	}

	public Obstacle GetObstacle(Transform t)
	{
		// Looks on the collider's object and then its direct parent only; deeper nesting returns
		// null and is logged by CastRadialRays.
		if (t.GetComponent<Obstacle>() != null)
		{
			return t.GetComponent<Obstacle>();
		}
		if (t.parent != null && t.parent.GetComponent<Obstacle>() != null)
		{
			return t.parent.GetComponent<Obstacle>();
		}
		return null;
	}

	private RaycastHit[] CastRay(int rayNum)
	{
		Vector3 direction;
		switch (rayNum)
		{
		case 1:
			direction = new Vector3(0f, -0.45f, -1f);
			break;
		case 2:
			direction = new Vector3(1f, -0.45f, 0f);
			break;
		case 3:
			direction = new Vector3(0f, -0.45f, 1f);
			break;
		case 4:
			direction = new Vector3(-1f, -0.45f, 0f);
			break;
		case 5:
			// Ray normalizes its direction, so the 0.7 scale only shortens the debug line; every
			// cast reaches rayRadius.
			direction = new Vector3(-1f, -0.45f, -1f) * 0.7f;
			break;
		case 6:
			direction = new Vector3(1f, -0.45f, -1f) * 0.7f;
			break;
		case 7:
			direction = new Vector3(1f, -0.45f, 1f) * 0.7f;
			break;
		default:
			direction = new Vector3(-1f, -0.45f, 1f) * 0.7f;
			break;
		}
		Vector3 position = Player.singleton.t.position;
		// Casts from one unit below the player's position, while the debug line starts at the
		// position itself.
		position.y--;
		Ray ray = new Ray(position, direction);
		if (Options.DebugEnabled)
		{
			Vector3 origin = Player.singleton.t.position;
			Debug.DrawRay(origin, direction * rayRadius);
		}
		return Physics.RaycastAll(ray, rayRadius);
	}

	private void Kiss(Obstacle ob)
	{
		if (!Player.singleton.isPinball && !Parachute.singleton.deployed && GameController.singleton.level.level_flavor != 3 && GameController.singleton.level.level_flavor != 2 && !(Player.singleton.t.position.y > Player.singleton.heightAboveWhichNoHugsOrKisses) && !ob.beenKissed && !ob.cantBeKissed)
		{
			GameController.singleton.levelScore.kisses++;
			ob.Kiss(true);
			// Several kisses in one frame still play the clip once; LateUpdate resets the counter.
			if (numKissAudioPlayed == 0)
			{
				if (GameController.singleton.level.level_flavor == LevelFlavor.CHECKPOINTS)
				{
					AudioManager.Singleton.Play(collect_1_kissClip, 0.15f);
				}
				else
				{
					AudioManager.Singleton.Play(collect_1_kissClip, 0.56f);
				}
			}
			numKissAudioPlayed++;
		}
	}

	private void LateUpdate()
	{
		numKissAudioPlayed = 0;
	}

	private void CheckForHug()
	{
		// If no ray hit, closestObstacle stays at float.MaxValue and no hug scores; a bearhug
		// plate doubles the hug count and swaps the clip.
		if (!Player.singleton.isPinball && !Parachute.singleton.deployed && GameController.singleton.level.level_flavor != 4 && GameController.singleton.level.level_flavor != 2 && !(Player.singleton.t.position.y > Player.singleton.heightAboveWhichNoHugsOrKisses) && !(closestObstacle > 10f))
		{
			if (Player.singleton.hasBearhugPlate)
			{
				GameController.singleton.levelScore.hugs += 2;
			}
			else
			{
				GameController.singleton.levelScore.hugs++;
			}
			if (Player.singleton.hasBearhugPlate)
			{
				AudioManager.Singleton.Play(bearhugClip);
			}
			else
			{
				AudioManager.Singleton.Play(dangerUp_hugClip);
			}
		}
	}
}
