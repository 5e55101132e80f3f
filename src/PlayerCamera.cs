/*
 * Turns look input into an Euler rotation for the camera and keeps the camera one unit above the
 * player. Update builds curRot from the look deltas, a shake offset that grows with falling speed,
 * a yaw spin from BounceTurn and a downward pitch nudge from camera assist. It then clamps curRot
 * and writes it to the transform. ShakeCam and BounceTurn are coroutines that only set fields
 * Update reads each frame. GameController's end and pause events switch the camera to a tumble or
 * turn input off.
 */
using System.Collections;
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
	/// <summary>
	/// Baseline restored into camShakeAmount at the start of every Update, before any scaling.
	/// </summary>
	private float origCamShakeAmount;
	private bool stopBounceTurn;
	private float rotationX;
	private float rotationY;
	private Quaternion originalRotation;
	private float bounceTurnFactor;
	public float sensitivityX = 15f;
	public float sensitivityY = 15f;
	public float minimumX = -360f;
	public float maximumX = 360f;
	public float minimumY = -60f;
	public float maximumY = 60f;
	public float rotationZ;
	public float camShakeAmount = 0.01f;
	private int frameCount = 3;
	public float extraCamShake = 1f;
	private Vector2 lastCamShake = Vector2.zero;
	private Vector2 camShake = Vector2.zero;
	private Vector2 smoothedCamShake = Vector2.zero;
	private Vector2 camDrift = Vector2.zero;
	/// <summary>
	/// Initialized true and not reassigned in this class, so Update rotates by simpleCamShake
	/// rather than smoothedCamShake.
	/// </summary>
	private bool simpleCamShakeMode = true;
	private Vector2 simpleCamShake = Vector2.zero;
	public bool inputEnabled = true;
	public static PlayerCamera singleton;
	public bool randomCameraDeathTumble;
	public bool doingBounce;
	private float playerMouseSensitivity = 1f;
	[System.NonSerialized]
	public Vector3 curRot;
	[System.NonSerialized]
	public Transform t;

	private void Awake()
	{
		if (singleton == null)
		{
			singleton = this;
		}
		// Camera assist is forced on, so the check below raises minimumY from -60 to 0.
		Options.CamAssist = true;
		t = transform;
		playerMouseSensitivity = Options.MouseSensitivity.Value;
		curRot = t.localRotation.eulerAngles;
		origCamShakeAmount = camShakeAmount;
		PostEffectsQualityManager.Singleton.DetermineEffects();
		if (Options.CamAssist)
		{
			minimumY = 0f;
		}
	}

	private void Start()
	{
		GameController.singleton.GameEndEvent += EndGameHandler;
		GameController.singleton.GamePauseEvent += PauseGameHandler;
	}

	public void OverrideStartRot(Vector3 rot)
	{
		curRot = rot;
	}

	private void Update()
	{
		if (randomCameraDeathTumble)
		{
			t.Rotate(Utilities.ConvertViewRotation(new Vector3(5f, 3f, 2f)).eulerAngles * Time.deltaTime * -0.04f);
			return;
		}
		if (!inputEnabled)
		{
			return;
		}
		float xLookFactor = (Parachute.singleton.fullyDeployed ? Parachute.singleton.parachuteXLookSlowdownFactor : 1f);
		float bounceTurn = (doingBounce ? bounceTurnFactor : 0f);
		rotationX = GameInput.MouseX * sensitivityX * playerMouseSensitivity * xLookFactor + bounceTurn;
		rotationY = GameInput.MouseY * sensitivityY * playerMouseSensitivity * Options.MouseLook.Value;
		camShakeAmount = origCamShakeAmount;
		float verticalSpeed = Player.singleton.playerSpeed.y;
		// When falling slower than 10 units per second with no parachute, camShakeAmount becomes
		// 0, which the extraCamShake multiply below cannot undo.
		if (verticalSpeed > -10f && !Parachute.singleton.deployed)
		{
			camShakeAmount = 0f;
			smoothedCamShake = Vector2.zero;
		}
		if (verticalSpeed < -10f || extraCamShake > 1f)
		{
			// At a vertical speed of -15 the range magnitude is 100, so with the default amount
			// 0.01 each axis shakes by up to 1 degree.
			float shakeRange = Mathf.Clamp((verticalSpeed + 10f) * 20f, -200f, 200f);
			if (extraCamShake >= 1f)
			{
				camShakeAmount *= extraCamShake;
			}
			if (GameController.singleton.level.level_flavor == LevelFlavor.CHECKPOINTS)
			{
				camShakeAmount = ((extraCamShake == 1f) ? 0f : camShakeAmount);
			}
			camShake = new Vector2(Random.Range(-shakeRange, shakeRange) * camShakeAmount, Random.Range(-shakeRange, shakeRange) * camShakeAmount);
		}
		if (!Parachute.singleton.fullyDeployed)
		{
			if (!simpleCamShakeMode)
			{
				smoothedCamShake = (camShake + lastCamShake) / 2f;
			}
		}
		else if (simpleCamShakeMode)
		{
			simpleCamShake *= 0.8f;
		}
		else
		{
			smoothedCamShake *= 0.8f;
		}
		camDrift += smoothedCamShake;
		if (simpleCamShakeMode)
		{
			// From its start value of 3 the counter goes to 0, then 1, and stays at 1 until the
			// parachute is fully deployed, so simpleCamShake takes each new camShake; after that
			// it alternates 0 and 1 and the shake only decays.
			if (frameCount == 1 && !Parachute.singleton.fullyDeployed)
			{
				simpleCamShake = camShake;
			}
			else if (frameCount >= 1)
			{
				frameCount = 0;
			}
			else
			{
				frameCount++;
			}
		}
		else if (frameCount > 2 && !Parachute.singleton.deployed)
		{
			frameCount = 0;
			smoothedCamShake = -camDrift;
			lastCamShake = smoothedCamShake;
			camDrift = Vector2.zero;
		}
		else
		{
			frameCount++;
		}
		curRot.y += rotationX + (simpleCamShakeMode ? simpleCamShake.x : smoothedCamShake.x);
		curRot.x -= rotationY + (simpleCamShakeMode ? simpleCamShake.y : smoothedCamShake.y);
		curRot.y = ClampAngle(curRot.y, minimumX, maximumX);
		curRot.z = rotationZ;
		// Tilts the view down while falling at 5 or more units per second with no look finger
		// down: 35 degrees per second, or 4 with the parachute deployed.
		if (Options.CamAssist && !GameInput.singleton.lookControlFingerDown && !Player.singleton.grounded && Player.singleton.rb.velocity.y <= -5f)
		{
			curRot.x += Time.deltaTime * (Parachute.singleton.deployed ? 4 : 35);
		}
		// Angles read back from a quaternion lie in 0 to 360, so 350 becomes -10 and clamps to 0;
		// left unwrapped it would clamp to maximumY.
		if (curRot.x > 180f)
		{
			curRot.x -= 360f;
		}
		if (curRot.x < -180f)
		{
			curRot.x += 360f;
		}
		curRot.x = ClampAngle(curRot.x, minimumY, maximumY);
		lastCamShake = camShake;
		t.localRotation = Quaternion.Euler(curRot);
	}

	private void LateUpdate()
	{
		// LateUpdate follows the player's position after every Update has moved it.
		Vector3 position = Player.singleton.t.position;
		position.y += 1f;
		t.position = position;
	}

	private void EndGameHandler(bool success)
	{
		if (doingBounce)
			stopBounceTurn = true;
		randomCameraDeathTumble = true;
		PostEffectsQualityManager.Singleton.DisableNoiseEffect();
	}

	private void PauseGameHandler(bool paused)
	{
		inputEnabled = !paused;
	}

	public void SpinCamera(float totalTime, float spinSpeed, float rampDownSpeed)
	{
		StartCoroutine(ShakeCam(10f, 0.4f));
		StartCoroutine(BounceTurn(totalTime, spinSpeed, rampDownSpeed));
	}

	public void StopCameraSpin()
	{
		// This zero-length run clears doingBounce on the next frame, so Update stops adding
		// bounceTurnFactor even while an earlier BounceTurn runs.
		StartCoroutine(BounceTurn(0f, 0f, 0f));
		randomCameraDeathTumble = false;
		extraCamShake = 1f;
		StopCamShake();
	}

	private void StopCamShake()
	{
		smoothedCamShake = Vector2.zero;
		camShake = Vector2.zero;
		lastCamShake = Vector2.zero;
		camDrift = Vector2.zero;
	}

	private IEnumerator BounceTurn(float bounceTurnTotalTime, float spinSpeed, float rampDownSpeed)
	{
		doingBounce = true;
		float startTime = Time.time;
		float rampDownValue = 1f;
		bool reversal = Random.Range(0, 2) == 1;
		while (true)
		{
			if (Time.time - startTime > bounceTurnTotalTime || stopBounceTurn)
			{
				stopBounceTurn = false;
				doingBounce = false;
				yield break;
			}
			if (Time.time - startTime > bounceTurnTotalTime && rampDownValue < 0.05f)
			{
				doingBounce = false;
				yield return false;
			}
			// Full speed for the first 5% of the duration, then rampDownValue drops by
			// rampDownSpeed per second toward 0; spinSpeed 100 at 0.02 s per frame gives 2 degrees
			// of yaw per frame at full speed.
			if (Time.time - startTime > 0.05f * bounceTurnTotalTime)
			{
				rampDownValue -= Time.deltaTime * rampDownSpeed;
				rampDownValue = Mathf.Clamp(rampDownValue, 0f, 2f);
				bounceTurnFactor = Time.deltaTime * spinSpeed * rampDownValue * (reversal ? -1 : 1);
			}
			else
			{
				bounceTurnFactor = Time.deltaTime * spinSpeed * (reversal ? -1 : 1);
			}
			yield return null;
		}
	}

	/// <summary>
	/// Wraps by one turn before clamping, so 400 becomes 40 and is then clamped to min and max.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360f)
		{
			angle += 360f;
		}
		if (angle > 360f)
		{
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}

	/// <summary>
	/// Holds extraCamShake at camShakeValue for shakeCamTime seconds, then restores 1; a value of 0
	/// also clears all shake state each frame.
	/// </summary>
	public IEnumerator ShakeCam(float camShakeValue, float shakeCamTime)
	{
		float startTime = Time.time;
		while (true)
		{
			if (!((Time.time - startTime) < shakeCamTime))
			{
				extraCamShake = 1f;
				yield break;
			}
			if (camShakeValue == 0f)
			{
				StopCamShake();
			}
			extraCamShake = camShakeValue;
			yield return null;
		}
	}

	private void OnDestroy()
	{
		if (GameController.singleton != null)
		{
			GameController.singleton.GameEndEvent -= EndGameHandler;
			GameController.singleton.GamePauseEvent -= PauseGameHandler;
		}
	}
}
