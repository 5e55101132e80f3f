/*
 * Fades a GUI texture in on request. ShowIndicator sets its alpha to 0 and enables it, then Update
 * raises alpha by fadeInSpeed per second up to a cap of 0.5.
 */
using UnityEngine;

public class LoadingIndicator : MonoBehaviour
{
	const float alphaLimit = 0.5f;
	
	bool show;
	public GUITexture indicatorTexture;
	public float fadeInSpeed;
	
	public static LoadingIndicator instance;
	void Awake()
	{
		instance = this;
	}
	
	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
	
	void Update()
	{
		if (show)
		{
			Color c = indicatorTexture.color;
			c.a = Mathf.Min(c.a + Time.deltaTime * fadeInSpeed, alphaLimit);
			indicatorTexture.color = c;
		}
	}
	
	public void ShowIndicator()
	{
		show = true;
		indicatorTexture.enabled = true;
		Color c = indicatorTexture.color;
		c.a = 0f;
		indicatorTexture.color = c;
	}
}
