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
			Destroy(this);
			return;
		}
		print("User chose quality level " + QualitySettings.currentLevel + " from the launcher. Assigning that to PP!");
		if (QualitySettings.currentLevel == QualityLevel.Fastest)
		{
			QualitySettings.currentLevel = QualityLevel.Fast;
		}
		PlayerPrefs.SetInt("qualityLevel", (int)QualitySettings.currentLevel);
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
			if ((int)QualitySettings.currentLevel < 2 || Utilities.IsiOS || Utilities.IsAndroid)
			{
				GameObject gameObject = GameObject.Find("ReplayCam");
				if (gameObject != null)
				{
					NoiseEffect component = gameObject.GetComponent<NoiseEffect>();
					if (component != null)
					{
						component.enabled = false;
					}
				}
			}
			return;
		}
		Camera main = Camera.main;
		BloomAndFlares component2 = main.GetComponent<BloomAndFlares>();
		if (component2 != null)
		{
			if (Utilities.IsiOSSlower)
			{
				component2.enabled = false;
			}
			else
			{
				component2.enabled = true;
			}
		}
	}

	public void DisableNoiseEffect()
	{
		NoiseEffect component = Camera.main.GetComponent<NoiseEffect>();
		if (component != null)
		{
			component.enabled = false;
		}
	}

	public void EnableMotionBlur(bool state)
	{
		MotionBlur component = Camera.main.GetComponent<MotionBlur>();
		if (component != null)
		{
			component.enabled = state;
		}
	}
}
