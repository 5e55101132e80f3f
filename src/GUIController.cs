/*
 * Routes pointer input to on-screen buttons and switches between menu screens. Each frame Update
 * casts a ray under the cursor from each of the current screen's cameras. For each camera it
 * tracks which button is hovered and which took the press. It calls the button's own enter, hover,
 * down, press, up and exit hooks and sends each event to the current screen's DoButton. SetScreen
 * runs TransitionOut then TransitionIn with input off, while SetScreenImmediate calls Hide and
 * Show at once; both clear the hover and press records. One instance persists across scene loads
 * and resets its state on each load.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIController : MonoBehaviour
{
    /// <summary>
    /// The screen whose cameras are raycast and which receives button events; while it is null,
    /// Update handles no input.
    /// </summary>
    [NonSerialized]
    public GameScreen currentScreen;
    [NonSerialized]
    public GameScreen lastScreen;

    /// <summary>
    /// Shown immediately in Start if assigned.
    /// </summary>
    public GameScreen firstScreen;

    /// <summary>
    /// The button last hovered through each camera, indexed like the current screen's cameras; used
    /// to detect enter and exit.
    /// </summary>
    private List<Button> buttonHit_last_list;
    /// <summary>
    /// The button that took the down event through each camera, so a later press or up can be
    /// checked against it.
    /// </summary>
    private List<Button> buttonHit_onDown_list;
    private static GUIController instance;

    private bool inputEnabled = true;
    public bool InputEnabled
    {
        get { return inputEnabled; }
        set
        {
            inputEnabled = value;
            // Turning input off sends OnExit to every still-hovered button so its hover look ends;
            // the records themselves are left in place.
            if (!inputEnabled)
            {
                if (buttonHit_last_list == null) return;
                for (int a = 0; a < buttonHit_last_list.Count; a++)
                {
                    Button button = buttonHit_last_list[a];
                    if (button != null)
                    {
                        button.OnExit();
                        button = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Limits the raycast length; OnLevelWasLoaded restores it to unlimited.
    /// </summary>
    private float rayDistance = float.MaxValue;
    public float RayDistance
    {
        get { return rayDistance; }
        set { rayDistance = value; }
    }

    public static GUIController Instance
    {
        get
        {
            // Lazily finds an existing controller in the scene, or creates one on a new GameObject
            // if there is none.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GUIController)) as GUIController;
                if (instance == null)
                    instance = new GameObject("GUIController").AddComponent<GUIController>();
            }
            return instance;
        }
    }

    void Awake()
    {
        // Keeps the first instance alive across scene loads; a later duplicate removes only its
        // own component and skips the setup below.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(this);
            return;
        }
        // Two null slots are added so slots 0 and 1 can be indexed directly by camera number.
        buttonHit_last_list = new List<Button>(2);
        buttonHit_last_list.AddRange(new Button[2]);
        buttonHit_onDown_list = new List<Button>(2);
        buttonHit_onDown_list.AddRange(new Button[2]);
    }

    void Start()
    {
        if (firstScreen != null)
            SetScreenImmediate(firstScreen);
    }

    void OnLevelWasLoaded(int levelNum)
    {
        // A new scene starts with no screen and no recorded buttons, so nothing is raycast or sent
        // events until a screen is set.
        currentScreen = null;
        lastScreen = null;
        if (buttonHit_last_list != null)
        {
            for (int a = 0; a < buttonHit_last_list.Count; a++)
            {
                buttonHit_last_list[a] = null;
            }
        }
        if (buttonHit_onDown_list != null)
        {
            for (int b = 0; b < buttonHit_onDown_list.Count; b++)
            {
                buttonHit_onDown_list[b] = null;
            }
        }
        InputEnabled = true;
        RayDistance = float.MaxValue;
    }

    void Update()
    {
        if (!InputEnabled) return;
        if (currentScreen == null) return;
        // A joystick click counts as both down and up in one frame: the down stores the button, so
        // the up sees the same button and the click completes at once.
        bool mouseDown = Input.GetMouseButtonDown(0) || GameInput.JoystickMouseClick;
        bool mouseHeld = Input.GetMouseButton(0);
        bool mouseUp = Input.GetMouseButtonUp(0) || GameInput.JoystickMouseClick;
        for (int a = 0; a < currentScreen.cameras.Length; a++)
        {
            if (currentScreen == null) break;
            Camera cam = currentScreen.cameras[a];
            if (cam == null) break;
            Button button_hit = null;
            // On desktop, hover is tracked every frame; on iPhone and Android the raycast runs
            // only while the button is going down, held or released.
            if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
            {
                button_hit = GetHitButton(cam);
                // Hover events fire only while no mouse button is active and the hit button's
                // component is enabled.
                if (button_hit != null && button_hit.enabled && !mouseDown && !mouseHeld && !mouseUp)
                {
                    // Hover
                    if (buttonHit_last_list[a] != button_hit)
                    {
                        // Moving straight from one button to another exits the old one before
                        // entering the new one.
                        if (buttonHit_last_list[a] != null)
                        {
                            buttonHit_last_list[a].OnExit();
                            if (currentScreen != null)
                                currentScreen.DoButton(buttonHit_last_list[a], ButtonEvents.onExit, true, cam);
                        }
                        button_hit.OnEnter();
                        if (currentScreen != null)
                            currentScreen.DoButton(button_hit, ButtonEvents.onEnter, false, cam);
                        buttonHit_last_list[a] = button_hit;
                    }
                    else
                    {
                        // The same button as last frame gets a hover event each frame.
                        button_hit.OnHover();
                        if (currentScreen != null)
                            currentScreen.DoButton(button_hit, ButtonEvents.onHover, true, cam);
                        buttonHit_last_list[a] = button_hit;
                    }
                }
                else if ((button_hit == null || !button_hit.enabled) && buttonHit_last_list[a] != null)
                {
                    // The pointer has left every enabled button for this camera, so the old one is
                    // exited and forgotten.
                    buttonHit_last_list[a].OnExit();
                    if (currentScreen != null)
                        currentScreen.DoButton(buttonHit_last_list[a], ButtonEvents.onExit, true, cam);
                    buttonHit_last_list[a] = null;
                }
            }
            else
            {
                if (mouseDown || mouseHeld || mouseUp)
                    button_hit = GetHitButton(cam);
            }
            // A null hit is still stored, so a press that started off any button never counts as
            // from the same button when it is released over one.
            if (mouseDown)
            {
                buttonHit_onDown_list[a] = button_hit;
                if (button_hit != null)
                {
                    button_hit.OnDown();
                    if (currentScreen != null)
                        currentScreen.DoButton(button_hit, ButtonEvents.onDown, false, cam);
                }
                else
                {
                    if (currentScreen != null)
                        currentScreen.DoButton(null, ButtonEvents.onDown, false, cam);
                }
            }
            // Held fires on every frame the button is down, including the down frame, which has
            // already stored the down button above. fromSameButton tells the screen whether the
            // pointer is still on the button that took the down.
            if (mouseHeld)
            {
                if (button_hit != null)
                {
                    button_hit.OnPress();
                    if (currentScreen != null)
                        currentScreen.DoButton(button_hit, ButtonEvents.onPress, button_hit == buttonHit_onDown_list[a], cam);
                }
                else
                {
                    if (currentScreen != null)
                        currentScreen.DoButton(null, ButtonEvents.onPress, false, cam);
                }
            }
            // Releasing over the button that took the down passes fromSameButton true, which is
            // what lets GameScreen.DoButton run release actions.
            if (mouseUp)
            {
                if (button_hit != null)
                {
                    button_hit.OnUp();
                    if (currentScreen != null)
                        currentScreen.DoButton(button_hit, ButtonEvents.onUp, button_hit == buttonHit_onDown_list[a], cam);
                }
                else
                {
                    if (currentScreen != null)
                        currentScreen.DoButton(null, ButtonEvents.onUp, false, cam);
                }
            }
            // The first camera whose ray hits a button takes the event, so later cameras aren't
            // checked that frame; a null camera also ends the loop above.
            if (button_hit != null) break;
        }
    }

    private Button GetHitButton(Camera cam)
    {
        // Uses the camera's culling mask as the layer mask, so only layers that camera renders can
        // be hit; returns null on a miss or when the hit object has no Button.
        Ray ray = cam.ScreenPointToRay(Cursor.Singleton.MousePosition);
        RaycastHit hit = new RaycastHit();
        return Physics.Raycast(ray, out hit, rayDistance, cam.cullingMask) ? hit.transform.GetComponent<Button>() : null;
    }

    /// <summary>
    /// Forgetting the down buttons means the coming release won't count as from the same button, so
    /// release-triggered actions won't fire.
    /// </summary>
    public void InvalidateButtonHitOnDown()
    {
        for (int a = 0; a < buttonHit_onDown_list.Count; a++)
        {
            buttonHit_onDown_list[a] = null;
        }
    }

    /// <summary>
    /// Have the GUI move to another screen with an animated transition.
    /// </summary>
    public void SetScreen(GameScreen newScreen)
    {
        // Runs as a coroutine on this controller, so the call returns at once and the transition
        // continues over later frames.
        StartCoroutine(AnimateGoToScreen(newScreen));
    }

    /// <summary>
    /// An immediate command to jump to a new screen, without pausing or animating.
    /// </summary>
    public void SetScreenImmediate(GameScreen newScreen)
    {
        // Hide turns off the old screen's cameras and lights and, in the base GameScreen, makes
        // the fade opaque; Show below turns the new screen on and clears it.
        if (currentScreen != null)
        {
            if (newScreen != null)
                Debug.Log( "set screen immediate, current screen: " + currentScreen.name + " newscreen: " + newScreen.name);

            currentScreen.Hide();
        }
        else
        {
            if (newScreen != null)
            Debug.Log("set screen immediate from null to: " + newScreen.name);
        }
        // Hover and down records would still point at the old screen's buttons, so they are
        // cleared before switching.
        for (int a = 0; a < buttonHit_last_list.Count; a++)
        {
            buttonHit_last_list[a] = null;
        }
        for (int a = 0; a < buttonHit_onDown_list.Count; a++)
        {
            buttonHit_onDown_list[a] = null;
        }
        lastScreen = currentScreen;
        currentScreen = newScreen;
        if (currentScreen != null)
        {
            if (buttonHit_last_list.Count < currentScreen.cameras.Length)
                buttonHit_last_list.AddRange(new Button[currentScreen.cameras.Length - buttonHit_last_list.Count]);
            if (buttonHit_onDown_list.Count < currentScreen.cameras.Length)
                buttonHit_onDown_list.AddRange(new Button[currentScreen.cameras.Length - buttonHit_onDown_list.Count]);
            currentScreen.Show();
        }
    }

    /// <summary>
    /// Transition from the current screen to another.
    /// </summary>
    /// <param name="newScreen">The new screen to view.</param>
    private IEnumerator AnimateGoToScreen(GameScreen newScreen)
    {
        // Disabling input first sends OnExit to hovered buttons and makes Update and
        // SimulateButtonAction ignore input for the whole transition.
        InputEnabled = false;
        for (int a = 0; a < buttonHit_last_list.Count; a++)
        {
            buttonHit_last_list[a] = null;
        }
        for (int a = 0; a < buttonHit_onDown_list.Count; a++)
        {
            buttonHit_onDown_list[a] = null;
        }
        if (currentScreen != null)
        {
            // currentScreen stays the old screen until its TransitionOut has finished.
            yield return StartCoroutine(currentScreen.TransitionOut());
        }
        lastScreen = currentScreen;
        currentScreen = newScreen;
        if (currentScreen != null)
        {
            if (buttonHit_last_list.Count < currentScreen.cameras.Length)
                buttonHit_last_list.AddRange(new Button[currentScreen.cameras.Length - buttonHit_last_list.Count]);
            if (buttonHit_onDown_list.Count < currentScreen.cameras.Length)
                buttonHit_onDown_list.AddRange(new Button[currentScreen.cameras.Length - buttonHit_onDown_list.Count]);
            // Input returns only after the new screen's TransitionIn completes; with a null
            // newScreen it returns right after the old screen leaves.
            yield return StartCoroutine(currentScreen.TransitionIn());
        }
        if (newScreen != null)
            Debug.Log("animated transition to " + newScreen.name);
        else
            Debug.Log("newscreen is null");
        InputEnabled = true;
    }

    public void SimulateButtonAction(string action)
    {
        // Ignored during transitions. Otherwise it calls the current screen's DoButtonAction
        // directly, skipping hit tests and DoButton, so a current screen must be set.
        if (!inputEnabled)
            return;

        currentScreen.DoButtonAction(action);
    }
}
