/*
 * Holds a full-screen GUITexture whose alpha fades the whole view, reached through a static
 * instance that screens set during transitions; zero alpha also disables the texture.
 */
using UnityEngine;

/// <summary>
/// Overall-fade plane.
/// </summary>
public class FadePlane : MonoBehaviour
{
    public static FadePlane instance;
    GUITexture gui;

    public float Alpha
    {
        get { return gui.color.a; }
        set
        {
            Color c = gui.color;
            c.a = value;
            gui.color = c;
            gui.enabled = !Mathf.Approximately(c.a, 0.0f);
        }
    }

    void Awake()
    {
        instance = this;
        gui = guiTexture;
    }

    void Start()
    {
        gui.pixelInset = new Rect(-Screen.width / 2.0f - 1, -Screen.height / 2.0f - 1, Screen.width + 2, Screen.height + 2);	// (Force a couple of extra pixels in case of match-to-width problems.)
    }


    void OnDestroy()
    {
        // Clears the static reference only if it still points here, so a newer instance isn't
        // lost.
        if (instance == this)
            instance = null;
    }
}
