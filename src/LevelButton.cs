/*
 * Level-select button that shows one LevelButtonData entry: its texture, a grey locked overlay, a
 * fade alpha set by its column, and a wobble and pulse while selected. Hovering swaps in the
 * gallery's hover reflection map, and exiting restores the map seen on entry; press events do
 * nothing here.
 */
using System;
using UnityEngine;

public class LevelButton : Button
{
    protected LevelButtonData data;
	
	protected const string reflectionTexturePropertyName = "_Cube";
	private const string tutorialName = "tutorial_kisses";
	
    [NonSerialized]
    public Vector3 initialLocalPosition;

    protected bool selected;
    public bool Selected
    {
        get { return selected; }
        set
        {
            // Selecting records the start time for the Update animation and tells the tutorial
            // helper, if one exists, whether this is the tutorial level; deselecting resets the
            // transform the animation changed.
            if (selected != value)
            {
                selected = value;
                if (selected)
                {
                    selectedTime = Time.time;
					if(LSTut.singleton != null){
						if(data.levelFileName == tutorialName){
							LSTut.singleton.hasTappedOnTut = true;	
						}
						else{
							LSTut.singleton.hasTappedOnTut = false;	
						}
					}
                }
                else
                {
                    transform.localPosition = initialLocalPosition;
                    transform.localRotation = Quaternion.identity;
                    transform.localScale = Vector3.one;
                }
            }
        }
    }
    protected float selectedTime;

    [NonSerialized]
    public Int2 indices;

    protected Material mat;
    public float Alpha
    {
        get { return mat.color.a; }
        set
        {
            // Sets the same alpha on the main material and the locked overlay so they fade
            // together.
            Utilities.SetMaterialAlpha(mat, value);
            if (lockedOverlayMat != null)
            {
                Utilities.SetMaterialAlpha(lockedOverlayMat, value);
            }
        }
    }
    public LevelButtonData Data
    {
        get { return data; }
        set
        {
            data = value;
            // Links the data back to this button, so each entry points at the button that shows
            // it.
            data.button = this;
        }
    }

    private Cubemap previousEnvMap;

    [NonSerialized]
    public LevelButtonColumn column;

    protected override void Awake()
    {
        base.Awake();
        if (mat == null)
        {
            // rend.material gives this button its own material instance, so colour and alpha
            // changes don't spread to other buttons sharing the material.
            mat = rend.material;
        }
        if (lockedOverlay != null)
        {
            lockedOverlayMat = lockedOverlay.renderer.material;
        }
    }

    protected virtual void Update()
    {
        if (selected)
        {
            Vector3 euler = t.localRotation.eulerAngles;
            // Yaw swings within 18 degrees and scale pulses within 5%, both timed from
            // selectedTime so each selection starts from rest.
            euler.y = Mathf.Sin((Time.time - selectedTime) * 3.0f) * 18.0f;
            t.localRotation = Quaternion.Euler(euler);
            t.localScale = Vector3.one * (1.0f + Mathf.Sin((Time.time - selectedTime) * 8.0f) * 0.05f);
        }
    }

    public void SetTextureMap(Texture2D texture)
    {
        mat.mainTexture = texture;
    }

    public GameObject lockedOverlay;
    private Material lockedOverlayMat;
    public void ShowLockedOverlay(bool show)
    {
        if (lockedOverlay != null)
        {
            lockedOverlay.active = show;
        }
        // Locked buttons are tinted 40% grey; either way this resets alpha to 1.
        mat.color = show ? new Color(0.4f, 0.4f, 0.4f, 1) : Color.white;
    }

    public virtual void SetEnvMap(Cubemap texture)
    {
        
    }

    public override void OnEnter()
    {
        // Remembers the reflection cubemap from before the hover so OnExit can put it back.
        previousEnvMap = mat.GetTexture(reflectionTexturePropertyName) as Cubemap;
        SetEnvMap(LevelSelectScreen.instance.currentLevelGallery.hoverEnvMap);
    }

    public override void OnHover()
    {
        SetEnvMap(LevelSelectScreen.instance.currentLevelGallery.hoverEnvMap);
    }

    public override void OnDown()
    {
    }

    public override void OnPress()
    {
    }

    public override void OnUp()
    {
    }

    public override void OnExit()
    {
        SetEnvMap(previousEnvMap);
    }
}
