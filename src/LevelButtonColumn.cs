/*
 * Column of level buttons with a number label and an indicator arrow; setting its Alpha fades
 * every button, the label and the arrow together.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LevelButtonColumn : MonoBehaviour
{
    private const float columnNumberTextMeshHeightOffset = 2.0f;

    public TextMesh columnNumberTextMesh;
    private Material columnNumberMaterial;

    public Renderer columnIndicatorArrowRenderer;
    private Material columnIndicatorArrowMaterial;

    [NonSerialized]
    public List<LevelButton> levelButtons;
    [NonSerialized]
    public Vector3 initialPosition;

    [NonSerialized]
    public Transform t;
    private float alpha = 0.0f;
    public float Alpha
    {
        get { return alpha; }
        set
        {
            alpha = value;
            for (int a = 0; a < levelButtons.Count; a++)
            {
                levelButtons[a].Alpha = alpha;
            }
            // The label and arrow fade to half the buttons' alpha, so they always stay dimmer.
            Utilities.SetMaterialAlpha(columnNumberMaterial, alpha * 0.5f);
            Utilities.SetMaterialAlpha(columnIndicatorArrowMaterial, alpha * 0.5f);
        }
    }

    void Awake()
    {
        t = transform;
        initialPosition = t.position;
        // Alpha needs this list and both materials, so it mustn't be set before Awake has run.
        levelButtons = new List<LevelButton>(5);
        columnNumberMaterial = columnNumberTextMesh.renderer.material;
        columnIndicatorArrowMaterial = columnIndicatorArrowRenderer.material;
    }

    public void SetColumnNumber(int columnNumber)
    {
        columnNumberTextMesh.text = columnNumber.ToString();
        // The label and arrow show only on every fourth column from 1: columns 1, 5 and 9 show,
        // while 6 gives (6 - 1) % 4 = 1 and hides.
        columnNumberTextMesh.renderer.enabled = (columnNumber - 1) % 4 == 0;
        columnIndicatorArrowRenderer.enabled = (columnNumber - 1) % 4 == 0;
    }
}
