/*
 * Moves the level-select camera sideways under a finger or mouse drag and vertically toward the
 * current gallery's height. Each LateUpdate turns the horizontal drag into a clamped velocity that
 * decays over time and adds it to the gallery's cameraXPos target. The camera then smooth-damps
 * toward that target and the gallery's y. A mostly vertical drag past a threshold asks the
 * level-select screen to switch galleries. Unless the gallery wraps around, the target is kept
 * between its edges inset by camRingOffset, and dragging past them meets growing resistance.
 */
using UnityEngine;

public class LevelSelectCamera : MonoBehaviour
{
	public float buttonSelectedOffset = 0;
	public float buttonSelectedOffsetiPhone = 0;
	/// <summary>
	/// Touch platforms (iOS or Android) use the phone offset; every other platform uses the default
	/// one.
	/// </summary>
	public float ButtonSelectedOffset
	{
		get
		{
			if (Utilities.IsiOS || Utilities.IsAndroid) {
				return buttonSelectedOffsetiPhone;	
			}
			return buttonSelectedOffset;
		}
	}
	
	public float scrollSlowDownFactor = 0;
	public float maximumVelocity = 0;
	public float allowedOffLimitDistance = 0;
	
	[System.NonSerialized]
	public Transform t;
	
	[System.NonSerialized]
	public float viewportExtent;
	
	public Transform normalLevelGalleryT;
	
	/// <summary>
	/// swipeStartPosition holds the press point for the whole gesture, while lastFingerPosition
	/// holds the previous frame's point for per-frame deltas.
	/// </summary>
	Vector3 swipeStartPosition = Vector3.zero;
	Vector3 lastFingerPosition = Vector3.zero;
	
	[System.NonSerialized]
	public float velocity;
	public float swipeSpeed = 0;
	public float standaloneSwipeSpeed = 0;
	public float iPadSwipeSpeed = 0;
	public float iPhoneRetinaSwipeSpeed = 0;
	public float iPhoneSwipeSpeed = 0;
	
	/// <summary>
	/// SmoothDamp keeps its running speed in these fields, so they must persist between frames.
	/// </summary>
	float xMovementVelocity = 0;
	float yMovementVelocity = 0;
	private const float movementSmoothTime = 0.15f;
	
	const float swipeAndDeselectThreshold = 50;
	
	const float swipeVerticalThreshold = 150;
	const float verticalSwipeDisabledTime = 0.6f; // disabled after switching gallerys
	/// <summary>
	/// Seconds since the current press began; a vertical gallery switch is only accepted in the
	/// first 0.5 seconds of a gesture.
	/// </summary>
	public float verticalSwipeTime = 0;
	const float verticalSwipeTimeThreshold = 0.5f;
	
	public float camRingOffset = 0;
	
	void Awake()
	{
		t = transform;
		
		// Projects both viewport edges onto the gallery's plane to get half the visible world
		// width; for example, edges at x = -8 and x = 8 give viewportExtent = 8.
		float depth = Mathf.Abs(t.position.z - normalLevelGalleryT.position.z);
		float left = camera.ViewportToWorldPoint(new Vector3(0,0,depth)).x;
		float right = camera.ViewportToWorldPoint(new Vector3(1,0,depth)).x;
		viewportExtent = (right - left) * 0.5f;
	}
	
	void LateUpdate()
	{
		if (GUIController.Instance.currentScreen != LevelSelectScreen.instance) { return; }
		if (LevelSelectScreen.instance.currentLevelGallery == null) { return; }
		
		// While input is disabled the buttons still refresh, but the camera neither moves nor
		// loses velocity.
		if (!GUIController.Instance.InputEnabled) {
			LevelSelectScreen.instance.currentLevelGallery.UpdateLevelButtons();
			return;
		}
		
		LevelGallery currentGallery = LevelSelectScreen.instance.currentLevelGallery;
		
		float leftLimit = currentGallery.leftEdgeXPos + camRingOffset;
		float rightLimit = currentGallery.rightEdgeXPos - camRingOffset;
		
		if (Input.GetMouseButtonDown(0))
		{
			swipeStartPosition = (Utilities.platform == Platform.Standalone) ? Cursor.Singleton.mousePositionUnclamped : Cursor.Singleton.MousePosition;
			lastFingerPosition = swipeStartPosition;
			
			verticalSwipeTime = 0;
		}
		else if (Input.GetMouseButton(0))
		{
			Vector3 currentFingerPosition = (Utilities.platform == Platform.Standalone) ? Cursor.Singleton.mousePositionUnclamped : Cursor.Singleton.MousePosition;

			// This check repeats on every held frame, so it needs a young gesture, at least 0.6 s
			// since the last gallery switch, and more vertical than horizontal travel.
			if (verticalSwipeTime < verticalSwipeTimeThreshold && Time.time - LevelSelectScreen.instance.timeOfGallerySwitch > verticalSwipeDisabledTime && Mathf.Abs(swipeStartPosition.y - currentFingerPosition.y) > Mathf.Abs(swipeStartPosition.x - currentFingerPosition.x))
			{
				if (swipeStartPosition.y - currentFingerPosition.y > swipeVerticalThreshold) {
					// switch gallery
					LevelSelectScreen.instance.DoButtonAction("switchGalleryUp");
					
				} 
				
				if (swipeStartPosition.y - currentFingerPosition.y < -swipeVerticalThreshold) {
					// switch gallery
					LevelSelectScreen.instance.DoButtonAction("switchGalleryDown");
				}
			}
			
			// Past 50 units of horizontal travel the press counts as a swipe, so the button hit
			// under it is cancelled.
			if (Mathf.Abs(swipeStartPosition.x - currentFingerPosition.x) > swipeAndDeselectThreshold) {
				GUIController.Instance.InvalidateButtonHitOnDown();
			}
			
			swipeSpeed = standaloneSwipeSpeed;
			if (Utilities.platform == Platform.iPhone) swipeSpeed = iPhoneSwipeSpeed;
			else if (Utilities.platform == Platform.iPhoneRetina || Utilities.platform == Platform.iPhone5 || Utilities.platform == Platform.Android) swipeSpeed = iPhoneRetinaSwipeSpeed;
			else if (Utilities.platform == Platform.iPad) {
				// On slower iOS devices the iPad swipe speed is cut to 30%.
				if(Utilities.IsiOSSlower) {
					swipeSpeed = iPadSwipeSpeed*.3f;				
				}
				else {
					swipeSpeed = iPadSwipeSpeed;				
				}
			}
			else if (Utilities.platform == Platform.Android ) swipeSpeed = iPhoneRetinaSwipeSpeed;
			
			bool isLeftOfLeftLimit = currentGallery.cameraXPos < leftLimit;
			bool isRightOfRightLimit = currentGallery.cameraXPos > rightLimit;
				
			// The drag is taken as a fraction of screen width, and a leftward drag gives a
			// positive offset that moves the target right; on a 1000-pixel screen, a move from 600
			// to 500 gives 0.1.
			float posOffset = (lastFingerPosition.x - currentFingerPosition.x) / Screen.width;
			float swipeSpeedThisFrame = swipeSpeed;
			if (!currentGallery.wrapAround) {
				if ((posOffset <= 0 && isLeftOfLeftLimit) || (posOffset >= 0 && isRightOfRightLimit)) {
					
					float howFarBeyondLimit = isLeftOfLeftLimit ? (leftLimit - currentGallery.cameraXPos) : (currentGallery.cameraXPos - rightLimit);
					// Pushing further past a limit scales speed from full down to zero as the
					// overshoot reaches allowedOffLimitDistance; half that distance gives half
					// speed, and Lerp clamps so anything beyond gives zero.
					swipeSpeedThisFrame = Mathf.Lerp(swipeSpeed, 0, howFarBeyondLimit / allowedOffLimitDistance);
				}
			}
			
			// For example, an offset of 0.1 at speed 500 gives 0.1 * 0.02 * 500 = 1 unit per
			// second before the clamp.
			velocity = Mathf.Clamp(posOffset * 0.02f * swipeSpeedThisFrame, -maximumVelocity, maximumVelocity);
			lastFingerPosition = currentFingerPosition;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			if (!currentGallery.wrapAround) {
				// On release the target snaps back inside the limits, and SmoothDamp below eases
				// the camera there.
				currentGallery.cameraXPos = Mathf.Clamp(currentGallery.cameraXPos, leftLimit, rightLimit);
			}
		}
		else if (!currentGallery.wrapAround)
		{
			currentGallery.cameraXPos = Mathf.Clamp(currentGallery.cameraXPos, leftLimit, rightLimit);
		}
		
		// Each frame removes scrollSlowDownFactor * deltaTime of the velocity; a factor of 5 at
		// 0.02 s per frame removes 10%.
		velocity -= scrollSlowDownFactor * velocity * Time.deltaTime;
		verticalSwipeTime += Time.deltaTime;
		
		currentGallery.cameraXPos += velocity * Time.deltaTime;
		
		Vector3 pos = t.position;
		// The camera trails the target over about 0.15 s on both axes instead of jumping to it.
		pos.x = Mathf.SmoothDamp(pos.x, currentGallery.cameraXPos, ref xMovementVelocity, movementSmoothTime);
		pos.y = Mathf.SmoothDamp(pos.y, currentGallery.t.position.y, ref yMovementVelocity, movementSmoothTime);
		
		t.position = pos;
		LevelSelectScreen.instance.currentLevelGallery.UpdateLevelButtons();
	}
	
	/// <summary>
	/// Snaps only the camera's height to the gallery without smoothing, and relies on Awake having
	/// set t.
	/// </summary>
	public void ImmediatelyMoveToCurrentGalleryHeight()
	{
		if (LevelSelectScreen.instance.currentLevelGallery == null) { 
			Debug.LogError("Current level gallery isn't set. Can't move to its height");
			return; 
		}
		
		Vector3 pos = t.position;
		pos.y = LevelSelectScreen.instance.currentLevelGallery.t.position.y;
		t.position = pos;
	}
}
