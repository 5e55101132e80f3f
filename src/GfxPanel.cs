/*
 * Offers graphics debug toggles, each backed by a bool that flips on every call. Turning a
 * scene-wide toggle off searches the scene and remembers the affected objects in a list, so
 * turning it back on restores exactly those objects and then empties the list for the next search.
 * The additive and diffuse shaders are looked up once in Awake and reused for every swap. Changing
 * the quality level also asks PostEffectsQualityManager to choose its effects again.
 */
using UnityEngine;
using System.Collections.Generic;

public class GfxPanel : MonoBehaviour
{
    Shader additiveShader;
    Shader opaqueShader;
    bool additiveShown = true;
    bool obstaclesShown = true;
    bool hudOverlaysShown = true;
    bool musicPlayed = true;
    bool postEffectsShown = true;
    bool allToOpaque = false;
    List<GameObject> additives = new List<GameObject>();
    List<GameObject> obstacles = new List<GameObject>();
    public GameObject[] hudOverlays;
    int qualityLevel = 0;
    List<GameObject> allToOpaqueList = new List<GameObject>();
    List<Shader> allToOpaqueShaders = new List<Shader>();

    bool showPanel = false;

    void Awake()
    {
        // Shader.Find returns null for a shader that is not in the build, which would then be
        // assigned in the swaps below.
        additiveShader = Shader.Find("Particles/Additive");
        opaqueShader = Shader.Find("Diffuse");
        qualityLevel = QualitySettings.GetQualityLevel();
    }

    void Update()
    {
    }

    bool TouchPhaseBegin()
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
                return true;
        }
        return false;
    }

    /// <summary>
    /// A value of 1 raises the level by one; any other value lowers it by one. For example, from
    /// level 2, up 1 gives 3 and up 0 gives 1, and at 0 a decrease does nothing.
    /// </summary>
    void ChangeQualityLevel(int up)
    {
        qualityLevel = QualitySettings.GetQualityLevel();
        //qualityLevel == 0 is lowest, qualityLevel == 5 is highest
        //up == 1 then increment
        //up != 1 then decrement
        if (up == 1)
        {
            if (qualityLevel < 5)
            {
                QualitySettings.SetQualityLevel(QualitySettings.GetQualityLevel() + 1, true);
            }
        }
        else 
        {
            if (qualityLevel > 0)
            {
                QualitySettings.SetQualityLevel(QualitySettings.GetQualityLevel() - 1, true);
            }
        }

        // Reads back the level actually applied, so the cached value matches the engine.
        qualityLevel = QualitySettings.GetQualityLevel();

        PostEffectsQualityManager.Singleton.DetermineEffects();
    }

    void HideAdditive()
    {
        additiveShown = !additiveShown;
        if (!additiveShown)
        {
            GameObject[] objs = FindObjectsOfType(typeof(GameObject)) as GameObject[];
            foreach (GameObject go in objs)
            {
                if (go.GetComponent<Renderer>() != null)
                {
                    if (go.GetComponent<Renderer>().material != null)
                    {
                        // Only renderers whose material uses the additive shader and that are not
                        // on the HUD layer are swapped to diffuse and recorded for the restore
                        // branch.
                        if (go.GetComponent<Renderer>().material.shader == additiveShader && !CheckIfHud(go))
                        {
                            additives.Add(go);
                        }
                    }
                }
            }
            Debug.Log("Number of additive shaders found : " + additives.Count);
            foreach (GameObject go in additives)
            {
                go.GetComponent<Renderer>().material.shader = opaqueShader;
            }
        }
        else
        {
            // Restores only the remembered objects, then clears the list so the next hide searches
            // the scene again.
            foreach (GameObject go in additives)
            {
                go.GetComponent<Renderer>().material.shader = additiveShader;
            }
            additives.Clear();
        }
    }

    void HideObstacles()
    {
        obstaclesShown = !obstaclesShown;
        if (!obstaclesShown)
        {
            GameObject[] objs = FindObjectsOfType(typeof(GameObject)) as GameObject[];
            foreach (GameObject go in objs)
            {
                // Any object with an Obstacle component is hidden by switching off every renderer
                // beneath it. The restore branch switches them all back on, including any that
                // were off before.
                if (go.GetComponent<Obstacle>() != null)
                {
                    obstacles.Add(go);
                }
            }
            Debug.Log("Number of obstacles found : " + obstacles.Count);
            foreach (GameObject go in obstacles)
            {
                RecursiveShowRenderer(go, false);
            }
        }
        else
        {
            foreach (GameObject go in obstacles)
            {
                RecursiveShowRenderer(go, true);
            }
            obstacles.Clear();
        }
    }

    void HideHudOverlays()
    {
        hudOverlaysShown = !hudOverlaysShown;
        if (!hudOverlaysShown)
        {
            // Uses the inspector-assigned hudOverlays array instead of a scene search, so no list
            // is kept between calls.
            foreach (GameObject go in hudOverlays)
            {
                RecursiveShowRenderer(go, false);
            }
        }
        else
        {
            foreach (GameObject go in hudOverlays)
            {
                RecursiveShowRenderer(go, true);
            }
        }
    }

    void DisableMusic()
    {
        musicPlayed = !musicPlayed;
        // Finds the object named gameMusic and turns its AudioSource on or off to match the flag.
        GameObject.Find("gameMusic").GetComponent<AudioSource>().enabled = musicPlayed;
    }

    void HidePostEffects()
    {
        postEffectsShown = !postEffectsShown;
        // Applies to the camera tagged as main, so the effects are expected to sit on that object.
        GameObject playerCamera = Camera.main.gameObject;
        if (!postEffectsShown)
        {
			EnableEffects(playerCamera, false);
        }
        else
        {
			EnableEffects(playerCamera, true);
        }
    }

    void AllToOpaque()
    {
        allToOpaque = !allToOpaque;
        if (allToOpaque)
        {
            // Every renderer with a material, except those on the HUD layer, is switched to the
            // diffuse shader and added to allToOpaqueList.
            GameObject[] objs = FindObjectsOfType(typeof(GameObject)) as GameObject[];
            foreach (GameObject go in objs)
            {
                if (go.GetComponent<Renderer>() != null)
                {
                    if (go.GetComponent<Renderer>().material != null)
                    {
                        if (!CheckIfHud(go))
                        {
                            allToOpaqueList.Add(go);
                            allToOpaqueShaders.Add(go.GetComponent<Renderer>().material.shader);
                        }
                    }
                }
            }
            Debug.Log("Number of things to turn opaque : " + allToOpaqueList.Count);
            foreach (GameObject go in allToOpaqueList)
            {
                go.GetComponent<Renderer>().material.shader = opaqueShader;
            }
        }
        else
        {
            // Gives each remembered object its own shader back, then clears the lists.
            for (int i = 0; i < allToOpaqueList.Count; i++)
            {
                allToOpaqueList[i].GetComponent<Renderer>().material.shader = allToOpaqueShaders[i];
            }
            allToOpaqueList.Clear();
            allToOpaqueShaders.Clear();
        }
    }

    bool CheckIfHud(GameObject go)
    {
        if (go.layer == Layers.hudLayer)
            return true;
        return false;
    }

    void RecursiveShowRenderer(GameObject go, bool show)
    {
        // GetComponentsInChildren includes the object's own renderer as well as active children.
        Renderer[] rends = go.GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in rends)
        {
            rend.enabled = show;
        }
    }

	void EnableEffects(GameObject go, bool show)
	{
		// Noise and motion blur are switched off for both values of show; only bloom and depth of
		// field follow it.
		if (go.GetComponent<NoiseEffect>() != null)  go.GetComponent<NoiseEffect>().enabled = false;
		if (go.GetComponent<MotionBlur>() != null) go.GetComponent<MotionBlur>().enabled = false;
		if (go.GetComponent<BloomAndFlares>() != null) go.GetComponent<BloomAndFlares>().enabled = show;
		if (go.GetComponent<DepthOfField>() != null) go.GetComponent<DepthOfField>().enabled = show;

	}
}
