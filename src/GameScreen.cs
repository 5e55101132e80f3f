/*
 * Base for menu screens: holds the cameras and lights that make a screen visible, decides from
 * button events when to run an action, and supplies default transitions. GUIController calls
 * DoButton for each pointer event and Hide/Show or TransitionOut/TransitionIn when switching;
 * subclasses override DoButtonAction to act on action strings.
 */
using System;
using UnityEngine;
using System.Collections;

public class GameScreen : MonoBehaviour
{
    public Camera[] cameras;
    public Light[] lights;
    [NonSerialized]
    public Transform camT;

    /// <summary>
    /// Every screen starts with its cameras and lights off, so only the screen GUIController shows
    /// is rendered; camT is the first camera's transform, which GraphicsScreen moves during
    /// transitions.
    /// </summary>
    protected virtual void Awake()
    {
        if(cameras != null)
        {
            if (cameras.Length > 0 && cameras[0] != null)
                camT = cameras[0].transform;

            foreach (Camera cam in cameras)
            {
                cam.enabled = false;
            }
        }
        if(lights != null)
        {
            foreach (Light l in lights)
            {
                l.enabled = false;
            }
        }
    }

    /// <summary>
    /// Generic button handling notification. The GUIController asks the current screen what to do when a button gets an onDown, onPress, or onUp event.
    /// </summary>
    /// <param name="button">The button that was hit, or null.</param>
    /// <param name="buttonEvent">The event that occurred.</param>
    /// <param name="fromSameButton">Whether the event comes from the button that received the onDown.</param>
    /// <param name="fromCamera">The camera the button was hit through.</param>
    public virtual void DoButton(Button button, ButtonEvents buttonEvent, bool fromSameButton, Camera fromCamera)
    {
        if (button == null) return;
        // Buttons flagged actionOnDown act on press; others act only when released over the same
        // button that took the press, so dragging off a button before release cancels it.
        if (button.actionOnDown && buttonEvent == ButtonEvents.onDown || (!button.actionOnDown && buttonEvent == ButtonEvents.onUp && fromSameButton))
        {
            DoButtonAction(button.action);
        }
    }

    /// <summary>
    /// Take an action based on the string referenced by a Button.
    /// </summary>
    /// <param name="action">A string representing an action to be taken.</param>
    public virtual void DoButtonAction(string action)
    {

    }

    /// <summary>
    /// The default transitions just wait one frame.
    /// </summary>
    public virtual IEnumerator TransitionIn()
    {
        yield return null;
    }

    public virtual IEnumerator TransitionOut()
    {
        yield return null;
    }

    public virtual void Show()
    {
        foreach (Camera cam in cameras)
        {
            cam.enabled = true;
        }
        foreach (Light l in lights)
        {
            l.enabled = true;
        }
        // Clears the fade, while Hide sets it opaque, so FadePlane.instance must exist whenever
        // either runs.
        FadePlane.instance.Alpha = 0.0f;
    }

    public virtual void Hide()
    {
        foreach (Camera cam in cameras)
        {
            cam.enabled = false;
        }
        foreach (Light l in lights)
        {
            l.enabled = false;
        }
        FadePlane.instance.Alpha = 1.0f;
    }
}
