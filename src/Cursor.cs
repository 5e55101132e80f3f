/*
 * Draws a software cursor as a GUITexture and hides the system cursor; one instance persists
 * across scenes, and a later duplicate removes only its own component. Standalone builds
 * accumulate raw mouse deltas scaled by sensitivity and clamped to the screen, while other
 * platforms copy the system mouse position. An overlay event hides the cursor while the overlay is
 * open and shows it again afterwards, and mobile builds keep it hidden.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GUITexture))]
public class Cursor : MonoBehaviour
{
	private const string prefabPath = "Cursor";
	
	public bool visibleOnAwake;
	private Vector3 mousePosition;
	public Vector3 mousePositionUnclamped;
	private GUITexture gui;
	private Transform t;
	
	private bool updated;
	private bool lateUpdateHappened;
	
	public Vector3 MousePosition
	{
		get
		{
			// Runs this frame's Update first so the drawn cursor is current; the returned x and y
			// still come from Input.mousePosition on every platform.
			if (!updated)
			{
				Update();
			}
			
			mousePosition.x = Input.mousePosition.x;
			mousePosition.y = Input.mousePosition.y;
			return mousePosition;
		}
	}
	
	private static Cursor singleton;
	public static Cursor Singleton
	{
		get
		{
			if (singleton == null)
			{
				// first try to find an existing instance
				singleton = FindObjectOfType(typeof(Cursor)) as Cursor;
				
				// spawn a new one if we couldn't find an existing one
				if (singleton == null)
				{
					singleton = (Instantiate(Resources.Load(prefabPath) as GameObject) as GameObject).GetComponent<Cursor>();
				}
			}
			
			return singleton;
		}
	}

	void Awake ()
	{
		if (singleton == null)
		{
			singleton = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (singleton != this)
		{
			Destroy(this);
			return;
		}
		
		gui = guiTexture;
		t = transform;
		
		gui.enabled = visibleOnAwake;

		Screen.showCursor = false;
		
		mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		t.position = mousePosition;
		
		if (Utilities.platform == Platform.Standalone)
		{
			SteamLinkHook.Instance.GameOverlayEvent += GameOverlay;
		}
		
		if (Utilities.IsiOS || Utilities.IsAndroid)
		{
			Hide();
		}
	}

	void OnDestroy ()
	{
		if (singleton == this)
		{
			singleton = null;
		}

		if (Utilities.platform == Platform.Standalone && SteamLinkHook.instance != null)
		{
			SteamLinkHook.instance.GameOverlayEvent -= GameOverlay;
		}
	}
	
	void GameOverlay (bool overlayActive)
	{
		if (overlayActive)
		{
			Hide();
		}
		else
		{
			Show();
		}
	}

	void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			StartCoroutine(LockCursor());
		}
	}
	
	IEnumerator LockCursor ()
	{
		yield return new WaitForSeconds(0.1f);
	}

	void Update ()
	{
		// The updated flag makes Update do its work once per frame even when MousePosition called
		// it earlier; LateUpdate marks the frame's end so the next frame's first call starts
		// fresh.
		if (lateUpdateHappened)
		{
			updated = false;
			lateUpdateHappened = false;
		}

		if (updated)
		{
			return;
		}

		updated = true;

		if (Utilities.platform == Platform.Standalone)
		{
			// A raw delta of 0.5 at sensitivity 1 moves the cursor 0.5 × 40 = 20 pixels before
			// clamping.
			mousePosition.x += Input.GetAxisRaw("Mouse X") * 40 * Options.MouseSensitivity.Value;
			mousePosition.y += Input.GetAxisRaw("Mouse Y") * 40 * Options.MouseSensitivity.Value;

			mousePosition.x = Mathf.Clamp(mousePosition.x, 0, Screen.width);
			mousePosition.y = Mathf.Clamp(mousePosition.y, 0, Screen.height);
			
			// The unclamped copy keeps adding the same deltas past the screen edges.
			mousePositionUnclamped.x += Input.GetAxisRaw("Mouse X") * 40 * Options.MouseSensitivity.Value;
			mousePositionUnclamped.y += Input.GetAxisRaw("Mouse Y") * 40 * Options.MouseSensitivity.Value;
		}
		else
		{
			mousePosition.x = Input.mousePosition.x;
			mousePosition.y = Input.mousePosition.y;
		}

		if (gui.enabled)
		{
			// GUITexture positions are screen fractions from 0 to 1, so x 960 on a 1920-wide
			// screen becomes 0.5.
			t.position = new Vector3(mousePosition.x / Screen.width, mousePosition.y / Screen.height, 0);
		}
	}
	
	void LateUpdate ()
	{
		lateUpdateHappened = true;
	}
	
	public void Show ()
	{
		if (Utilities.IsiOS || Utilities.IsAndroid)
		{
			return;
		}
		
		gui.enabled = true;
	}
	
	public void Hide ()
	{
		gui.enabled = false;
	}
}
