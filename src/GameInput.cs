/*
 * Collects player input once per frame into private fields and serves it through static properties
 * on one live instance. Update resets every value, then reads Unity input axes, or on iOS and
 * Android reads on-screen button flags, touch drags for looking and accelerometer tilt for moving.
 * A static getter called before Update has run that frame triggers the gathering early, and
 * inputGathered keeps it to once per frame. LateUpdate clears that guard and copies each button
 * into its last* field, so button properties report true only on the frame a value turns from
 * false to true. Level loads suspend input briefly through coroutines.
 */
using System.Collections;
using UnityEngine;

public class GameInput : MonoBehaviour
{
	public Texture2D myTexture;

	public bool inputEnabled = true;

	private float horizontal;

	private float vertical;

	public float adFactor = 1f;

	public float wsFactor = 1f;

	private float mousex;

	private float mousey;

	private bool thumbsUp;

	private bool flipOff;

	private bool escape;

	private bool parachute;

	private bool graffiti;

	private bool jump;

	private bool espresso;

	private bool joystickMouseClick;

	/// <summary>
	/// Button values from the previous frame, copied in LateUpdate; the button getters compare
	/// against these to report only new presses.
	/// </summary>
	private bool lastThumbsUp;

	private bool lastFlipOff;

	private bool lastEscape;

	private bool lastParachute;

	private bool lastJump;

	private bool lastGraffiti;

	private bool lastEspresso;

	private bool lastJoystickMouseClick;

	private Vector2 touchDelta = Vector2.zero;

	private bool doGatheriPhoneInput;

	public bool mouseLookEnabled = true;

	/// <summary>
	/// Screen quadrants in GUI coordinates with a top-left origin, built once in Awake; only
	/// leftBottom is read, to stop touches there from taking look control.
	/// </summary>
	private Rect rightBottom;

	private Rect leftBottom;

	private Rect rightTop;

	private Rect leftTop;

	public bool lookControlFingerDown;

	private Vector2 lastLookTouchPos = Vector2.zero;

	/// <summary>
	/// -1 means no finger currently drives looking.
	/// </summary>
	public int lookFingerID = -1;

	public float dualJoystickMoveSensitivity = 1f;

	/// <summary>
	/// Grows by frame time in Update and returns to 0 once past 0.18 s or on any key press; the
	/// SlowRepeat getters pass the axis only while it is 0.
	/// </summary>
	private float repeatTimer;

	public int blockAccelValue = 1;

	/// <summary>
	/// Average reading from Calibrate, subtracted from every tilt sample.
	/// </summary>
	private Vector3 accelerometerCalibrationPoint = Vector3.zero;

	public AnimationCurve accelerometerCurve;

	public Transform accelerationFeedbackPlaneTransform;

	private Vector3 lowpassvalue = Vector3.zero;

	/// <summary>
	/// Set once this frame's input is gathered and cleared in LateUpdate, so Update and the getters
	/// gather at most once per frame.
	/// </summary>
	private bool inputGathered;

	private bool disabledInputAtStartOfLevel;

	/// <summary>
	/// 1 or -1, chosen by Calibrate from the z reading; flips the sideways and z tilt components.
	/// </summary>
	private int bedModeMultiplier = 1;

	public static GameInput singleton;

	/// <summary>
	/// Returns 0 with a log when no instance exists; otherwise gathers first if needed, so the
	/// value is current whatever the script execution order.
	/// </summary>
	public static float Horizontal
	{
		get
		{
			if (singleton == null)
			{
				Debug.Log("No GameInput singleton found. Returning zero.");
				return 0f;
			}
			if (!singleton.inputGathered)
			{
				singleton.Update();
			}
			return singleton.horizontal;
		}
	}

	/// <summary>
	/// Returns the axis only on repeat frames: at 60 fps the timer passes 0.18 on the 11th frame
	/// (11 × 0.0167 ≈ 0.183), so a held direction reports every 11th frame, plus any frame where a
	/// key goes down.
	/// </summary>
	public static float HorizontalSlowRepeat
	{
		get
		{
			if (singleton == null)
			{
				Debug.Log("No GameInput singleton found. Returning zero.");
				return 0f;
			}
			if (!singleton.inputGathered)
			{
				singleton.Update();
			}
			return (singleton.repeatTimer == 0f || Input.anyKeyDown) ? singleton.horizontal : 0f;
		}
	}

	public static float Vertical
	{
		get
		{
			if (singleton == null)
			{
				Debug.Log("No GameInput singleton found. Returning zero.");
				return 0f;
			}
			if (!singleton.inputGathered)
			{
				singleton.Update();
			}
			return singleton.vertical;
		}
	}

	/// <summary>
	/// Same repeat rule as HorizontalSlowRepeat, applied to the vertical axis.
	/// </summary>
	public static float VerticalSlowRepeat
	{
		get
		{
			if (singleton == null)
			{
				Debug.Log("No GameInput singleton found. Returning zero.");
				return 0f;
			}
			if (!singleton.inputGathered)
			{
				singleton.Update();
			}
			return (singleton.repeatTimer == 0f || Input.anyKeyDown) ? singleton.vertical : 0f;
		}
	}

	public static float MouseX
	{
		get
		{
			if (singleton == null)
			{
				Debug.Log("No GameInput singleton found. Returning zero.");
				return 0f;
			}
			if (!singleton.inputGathered)
			{
				singleton.Update();
			}
			return singleton.mousex;
		}
	}

	public static float MouseY
	{
		get
		{
			if (singleton == null)
			{
				Debug.Log("No GameInput singleton found. Returning zero.");
				return 0f;
			}
			if (!singleton.inputGathered)
			{
				singleton.Update();
			}
			return singleton.mousey;
		}
	}

	/// <summary>
	/// Edge detection: held for three frames, this gives true, false, false. The other button
	/// properties follow the same rule.
	/// </summary>
	public static bool ThumbsUp
	{
		get
		{
			if (singleton == null)
			{
				Debug.Log("No GameInput singleton found. Returning zero.");
				return false;
			}
			if (!singleton.inputGathered)
			{
				singleton.Update();
			}
			return (singleton.thumbsUp == singleton.lastThumbsUp) ? false : singleton.thumbsUp;
		}
	}

	public static bool FlipOff
	{
		get
		{
			if (singleton == null)
			{
				Debug.Log("No GameInput singleton found. Returning zero.");
				return false;
			}
			if (!singleton.inputGathered)
			{
				singleton.Update();
			}
			return (singleton.flipOff == singleton.lastFlipOff) ? false : singleton.flipOff;
		}
	}

	public static bool Escape
	{
		get
		{
			if (singleton == null)
			{
				Debug.Log("No GameInput singleton found. Returning zero.");
				return false;
			}
			if (!singleton.inputGathered)
			{
				singleton.Update();
			}
			return (singleton.escape == singleton.lastEscape) ? false : singleton.escape;
		}
	}

	public static bool Parachute
	{
		get
		{
			if (singleton == null)
			{
				Debug.Log("No GameInput singleton found. Returning zero.");
				return false;
			}
			if (!singleton.inputGathered)
			{
				singleton.Update();
			}
			return (singleton.parachute == singleton.lastParachute) ? false : singleton.parachute;
		}
	}

	public static bool Graffiti
	{
		get
		{
			if (singleton == null)
			{
				Debug.Log("No GameInput singleton found. Returning zero.");
				return false;
			}
			if (!singleton.inputGathered)
			{
				singleton.Update();
			}
			return (singleton.graffiti == singleton.lastGraffiti) ? false : singleton.graffiti;
		}
	}

	public static bool Jump
	{
		get
		{
			if (singleton == null)
			{
				Debug.Log("No GameInput singleton found. Returning zero.");
				return false;
			}
			if (!singleton.inputGathered)
			{
				singleton.Update();
			}
			return (singleton.jump == singleton.lastJump) ? false : singleton.jump;
		}
	}

	public static bool Espresso
	{
		get
		{
			if (singleton == null)
			{
				Debug.Log("No GameInput singleton found. Returning zero.");
				return false;
			}
			if (!singleton.inputGathered)
			{
				singleton.Update();
			}
			return (singleton.espresso == singleton.lastEspresso) ? false : singleton.espresso;
		}
	}

	public static bool JoystickMouseClick
	{
		get
		{
			if (singleton == null)
			{
				Debug.Log("No GameInput singleton found. Returning zero.");
				return false;
			}
			if (!singleton.inputGathered)
			{
				singleton.Update();
			}
			return (singleton.joystickMouseClick == singleton.lastJoystickMouseClick) ? false : singleton.joystickMouseClick;
		}
	}

	/// <summary>
	/// The newest instance becomes the singleton; the touch-or-PC gathering path is chosen once
	/// here from the platform.
	/// </summary>
	private void Awake()
	{
		singleton = this;
		if (Utilities.IsGameLevel)
		{
			accelerationFeedbackPlaneTransform.renderer.enabled = ((Utilities.IsiOS || Utilities.IsAndroid) && Options.UseAccelerometerMove);
		}
		doGatheriPhoneInput = (Utilities.IsiOS || Utilities.IsAndroid);
		CalculateLeftRightRects();
	}

	private void OnDestroy()
	{
		if (singleton == this)
		{
			singleton = null;
		}
	}

	private void OnLevelWasLoaded(int level)
	{
		StartCoroutine(DisableInputAtStartOfLevel());
	}

	/// <summary>
	/// Keeps input at its reset values for one frame, then 0.1 s, then one more frame.
	/// </summary>
	private IEnumerator DisableInputAtStartOfLevel()
	{
		disabledInputAtStartOfLevel = true;
		yield return null;
		yield return new WaitForSeconds(0.1f);
		yield return null;
		disabledInputAtStartOfLevel = false;
	}

	private void Update()
	{
		if (inputGathered)
		{
			return;
		}
		// Resetting first means a skipped or disabled gather reports zero and false, not stale
		// values from the previous frame.
		ResetInputs();
		if (disabledInputAtStartOfLevel)
		{
			inputGathered = true;
			return;
		}
		if (doGatheriPhoneInput) GatheriPhoneInput(); else GatherPCInput();
		inputGathered = true;
		repeatTimer += Time.deltaTime;
		if (repeatTimer > 0.18f || Input.anyKeyDown)
		{
			repeatTimer = 0f;
		}
	}

	/// <summary>
	/// Averages 10 frames of accelerometer readings, remapped the way GatheriPhoneInput remaps
	/// tilt; the point is updated each frame so it is usable mid-calibration. For example, two
	/// readings with y = 0.5 give x = 1.0 / 2 = 0.5. The z of total stays 0.
	/// </summary>
	public IEnumerator Calibrate()
	{
		int count = 0;
		Vector3 total = Vector2.zero;
		while (count < 10)
		{
			total.x += Input.acceleration.y * Options.IsOriginalScreenOrientation;
			total.y += -Input.acceleration.x * Options.IsOriginalScreenOrientation;
			count++;
			accelerometerCalibrationPoint = total / count;
			yield return null;
		}
		// Sets the multiplier to -1 when the final z reading is 0.1 or more.
		bedModeMultiplier = (Input.acceleration.z < 0.1f) ? 1 : -1;
	}

	/// <summary>
	/// Runs after every Update, so consumers have read this frame's values before they become the
	/// last* values used for next frame's edge detection.
	/// </summary>
	private void LateUpdate()
	{
		inputGathered = false;
		lastEscape = escape;
		lastParachute = parachute;
		lastEspresso = espresso;
		lastFlipOff = flipOff;
		lastThumbsUp = thumbsUp;
		lastGraffiti = graffiti;
		lastJump = jump;
		lastJoystickMouseClick = joystickMouseClick;
	}

	private void OnLevelWasLoaded()
	{
		StartCoroutine(DisregardInput(0.05f));
	}

	/// <summary>
	/// Holds inputEnabled false while less than length seconds have passed; with 0.05 s at 60 fps
	/// that is about three frames.
	/// </summary>
	private IEnumerator DisregardInput(float length)
	{
		float startTime = Time.time;
		while (true)
		{
			if (Time.time - startTime < length)
			{
				inputEnabled = false;
				yield return null;
			}
			else
			{
				inputEnabled = true;
				break;
			}
		}
	}

	private void GatherPCInput()
	{
		if (!inputEnabled)
		{
			return;
		}
		// When inputEnabled is false, the early return leaves everything at the values ResetInputs
		// set.
		horizontal = Input.GetAxisRaw("MoveHorizontal");
		vertical = Input.GetAxisRaw("MoveVertical");
		if (mouseLookEnabled)
		{
			mousex = Input.GetAxisRaw("Mouse X");
			mousey = Input.GetAxisRaw("Mouse Y");
		}
		if (Input.GetAxisRaw("Parachute") > 0f)
		{
			parachute = true;
		}
		// The single "Thumb" axis serves both gestures: positive sets thumbsUp, negative sets
		// flipOff.
		if (Input.GetAxisRaw("ThumbUp") > 0f || Input.GetAxisRaw("Thumb") > 0f)
		{
			thumbsUp = true;
		}
		if (Input.GetAxisRaw("FlipOff") > 0f || Input.GetAxisRaw("Thumb") < 0f)
		{
			flipOff = true;
		}
		if (Input.GetAxisRaw("Escape") > 0f)
		{
			escape = true;
		}
		if (Input.GetAxisRaw("Graffiti") > 0f)
		{
			graffiti = true;
		}
		if (Input.GetAxisRaw("Jump") > 0f)
		{
			jump = true;
		}
		if (Input.GetAxisRaw("Espresso") > 0f)
		{
			espresso = true;
		}
		if (Input.GetAxisRaw("JoystickMouseClick") > 0f)
		{
			joystickMouseClick = true;
		}
	}

	private void GatheriPhoneInput()
	{
		if (!inputEnabled || !Utilities.IsGameLevel)
		{
			return;
		}
		// Flags set by GamePlayScreen are cleared once consumed, so each tap fires once; the
		// else-if chain takes at most one per frame, and a parachute request not yet accepted
		// stays set while graffiti is checked.
		if (GamePlayScreen.Parachute && GameController.singleton.parachuteGUITextureArrived)
		{
			parachute = true;
			GamePlayScreen.Parachute = false;
			HUD.singleton.GraffitiObject.SetActive(false);
		}
		else if (GamePlayScreen.Graffiti && GameController.singleton.graffitiGUITextureArrived)
		{
			graffiti = true;
			GamePlayScreen.Graffiti = false;
			// Scales the HUD graffiti object up to 40 and, starting 0.1 s later, back to 30.
			iTween.ScaleTo(HUD.singleton.GraffitiObject, iTween.Hash("scale", new Vector3(1f, 40f, 40f), "time", 0.3f, "transition", "easeOutCubic"));
			iTween.ScaleTo(HUD.singleton.GraffitiObject, iTween.Hash("scale", new Vector3(1f, 30f, 30f), "time", 0.3f, "transition", "easeInCubic", "delay", 0.1f));
		}
		else if (GamePlayScreen.ThumbUp)
		{
			thumbsUp = true;
			GamePlayScreen.ThumbUp = false;
		}
		else if (GamePlayScreen.ThumbDn)
		{
			flipOff = true;
			GamePlayScreen.ThumbDn = false;
		}
		if (Options.UseDualJoysticks || Options.UseAccelerometerMove)
		{
			for (int i = 0; i < Input.touches.Length; i++)
			{
				Touch touch = Input.touches[i];
				// Flips y so touch positions share the top-left origin of the quadrant rects.
				Vector2 touchPos = new Vector2(touch.position.x, Screen.height - touch.position.y);
				// Any new touch outside the lower-left quadrant takes over looking, provided look
				// sensitivity is not zero.
				if (!leftBottom.Contains(touchPos) && mouseLookEnabled && !Mathf.Approximately(Options.MouseSensitivity.Value, 0f) && touch.phase == TouchPhase.Began)
				{
					lastLookTouchPos = touchPos;
					lookFingerID = touch.fingerId;
					lookControlFingerDown = true;
				}
				if (touch.fingerId == lookFingerID)
				{
					// With a 1000 px wide screen and sensitivity 1, a 50 px drag gives 50 / 1000 ×
					// 2 × 30 = 3; vertical drags scale by 0.75 instead of 2.
					float lookSensitivity = 30f * Options.MouseSensitivity.Value;
					touchDelta.x = (touchPos.x - lastLookTouchPos.x) / Screen.width * 2f * lookSensitivity;
					touchDelta.y = (touchPos.y - lastLookTouchPos.y) / Screen.height * 0.75f * lookSensitivity;
					mousex = touchDelta.x;
					// Negated because the GUI y axis points down.
					mousey = -touchDelta.y;
					lastLookTouchPos = new Vector2(touchPos.x, touchPos.y);
				}
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					if (touch.fingerId == lookFingerID)
					{
						lookFingerID = -1;
						lookControlFingerDown = false;
					}
				}
			}
			// Zeroes look on any frame where mouse button 0 is not reported held, overriding the
			// touch delta.
			if (!Input.GetMouseButton(0))
			{
				mousex = 0f;
				mousey = 0f;
			}
		}
		// Fastest horizontal speed component divided by 20, clamped to 1–1.5; e.g. speed 25 gives
		// 1.25, and anything below 20 gives 1.
		float speedFactor = Mathf.Clamp(Mathf.Max(Mathf.Abs(Player.singleton.playerSpeed.x), Mathf.Abs(Player.singleton.playerSpeed.z)) / 20f, 1f, 1.5f);
		if (!Options.UseAccelerometerMove)
		{
			return;
		}
		Vector3 tilt = new Vector3(Options.IsOriginalScreenOrientation * Input.acceleration.y, Options.IsOriginalScreenOrientation * -Input.acceleration.x * bedModeMultiplier, Input.acceleration.z * bedModeMultiplier);
		tilt -= accelerometerCalibrationPoint;
		// Equals 1 + acceleration.y; when z is not negative it lowers tilt.x by twice that, e.g. y
		// = -0.5 subtracts 1.0, and y = -1 subtracts nothing.
		float uprightOffset = (-1f - Input.acceleration.y) * -1f;
		if (Input.acceleration.z >= 0f)
		{
			tilt.x -= uprightOffset * 2f;
		}
		// The curve sees only the scaled magnitude and the sign is restored afterwards;
		// blockAccelValue 0 makes both axes curve(0).
		tilt.x = Mathf.Sign(tilt.x) * accelerometerCurve.Evaluate(Mathf.Abs(tilt.x) * Options.TiltSensitivity.Value * blockAccelValue * speedFactor);
		tilt.y = Mathf.Sign(tilt.y) * accelerometerCurve.Evaluate(Mathf.Abs(tilt.y) * Options.TiltSensitivity.Value * blockAccelValue * speedFactor);
		// Limits tilt to unit length, e.g. (0.9, 0.9) becomes about (0.707, 0.707); tilt.z, which
		// is not curved, counts toward this length.
		if (tilt.sqrMagnitude > 1f)
		{
			tilt.Normalize();
		}
		vertical = tilt.x;
		horizontal = -tilt.y;
		if (accelerationFeedbackPlaneTransform != null)
		{
			Vector3 localPosition = accelerationFeedbackPlaneTransform.localPosition;
			localPosition.x = horizontal * 3f;
			localPosition.y = vertical * 3f;
			// Works out to 0.61 × (localPosition − lowpassvalue); horizontal 1 gives x = 3, so
			// 1.83 while lowpassvalue is zero. The z component is scaled by 0.61 as well.
			accelerationFeedbackPlaneTransform.localPosition = (localPosition - Vector3.Lerp(localPosition, lowpassvalue, 0.01f)) * 61f;
		}
	}

	private void CalculateLeftRightRects()
	{
		float width = Screen.width;
		float height = Screen.height;
		leftBottom = new Rect(0f, height / 2f, width / 2f, height / 2f);
		leftTop = new Rect(0f, 0f, width / 2f, height / 2f);
		rightBottom = new Rect(width / 2f, height / 2f, width / 2f, height / 2f);
		rightTop = new Rect(width / 2f, 0f, width / 2f, height / 2f);
	}

	/// <summary>
	/// The last* fields are left alone so that edge detection carries across frames.
	/// </summary>
	private void ResetInputs()
	{
		horizontal = 0f;
		vertical = 0f;
		mousex = 0f;
		mousey = 0f;
		flipOff = false;
		thumbsUp = false;
		escape = false;
		parachute = false;
		graffiti = false;
		jump = false;
		espresso = false;
		joystickMouseClick = false;
	}
}
