/*
 * Keeps one persistent manager for post-processing settings on the main camera. The Singleton
 * getter finds a scene instance or instantiates the prefab from Resources. Awake keeps the first
 * instance across scene loads, removes this component from duplicates, and raises the Fastest
 * quality level to Fast before saving the level to PlayerPrefs. The other methods switch effect
 * components on Camera.main, or on ReplayCam in menu and replay scenes.
 */
using UnityEngine;

public class PostEffectsQualityManager : MonoBehaviour
{
	private const string prefabPath = "PostEffectsQualityManager";
	private static PostEffectsQualityManager singleton;

	public static PostEffectsQualityManager Singleton
	{
		get
		{
			if (singleton == null)
			{
				singleton = FindObjectOfType(typeof(PostEffectsQualityManager)) as PostEffectsQualityManager;
				if (singleton == null)
				{
					// Instantiate runs Awake, which already assigns the new instance to singleton.
					singleton = (Instantiate(Resources.Load(prefabPath) as GameObject) as GameObject).GetComponent<PostEffectsQualityManager>();
				}
			}
			return singleton;
		}
	}

	private void Awake()
	{
		if (singleton == null)
		{
			singleton = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (singleton != this)
		{
			// Destroy(this) removes only this component, leaving the duplicate's GameObject in
			// place.
			Destroy(this);
			return;
		}
		print("User chose quality level " + QualitySettings.currentLevel + " from the launcher. Assigning that to PP!");
		if (QualitySettings.currentLevel == QualityLevel.Fastest)
		{
			QualitySettings.currentLevel = QualityLevel.Fast;
		}
		PlayerPrefs.SetInt(PrefKeys.qualityLevel, (int)QualitySettings.currentLevel);
	}

	private void OnDestroy()
	{
		if (singleton == this)
		{
			singleton = null;
		}
	}

	public void DetermineEffects()
	{
		if (Utilities.IsMainMenu || Utilities.IsReplayLevel)
		{
			// On low quality or mobile the replay camera's noise effect is turned off; in these
			// scenes the method returns without touching bloom.
			if (QualitySettings.currentLevel < QualityLevel.Simple || Utilities.IsiOS || Utilities.IsAndroid)
			{
				GameObject replayCam = GameObject.Find("ReplayCam");
				if (replayCam != null)
				{
					NoiseEffect noiseEffect = replayCam.GetComponent<NoiseEffect>();
					if (noiseEffect != null)
					{
						noiseEffect.enabled = false;
					}
				}
			}
			return;
		}
		BloomAndFlares bloomAndFlares = Camera.main.GetComponent<BloomAndFlares>();
		if (bloomAndFlares != null)
		{
			if (Utilities.IsiOSSlower)
			{
				bloomAndFlares.enabled = false;
			}
			else
			{
				bloomAndFlares.enabled = true;
			}
		}
	}

	public void DisableNoiseEffect()
	{
		NoiseEffect noiseEffect = Camera.main.GetComponent<NoiseEffect>();
		if (noiseEffect != null)
		{
			noiseEffect.enabled = false;
		}
	}

	public void EnableMotionBlur(bool state)
	{
		MotionBlur motionBlur = Camera.main.GetComponent<MotionBlur>();
		if (motionBlur != null)
		{
			motionBlur.enabled = state;
		}
	}
}
