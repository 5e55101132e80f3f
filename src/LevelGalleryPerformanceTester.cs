using UnityEngine;
using System.Collections.Generic;

public class LevelGalleryPerformanceTester : MonoBehaviour {

	bool	showGUI;
	/// <summary>
	/// Tracks whether the touch or key is still held, so holding it toggles the bar once instead of
	/// every frame.
	/// </summary>
	bool	touchesEngaged;

	public Shader originalShader;
	public Shader optimizedShader;
	public Shader noReflectionShader;
	public Shader alphaSelfIllumShader;
	public Shader opaqueShader;

	Object[] levelButtons;

	Dictionary<string, Shader> shaderDictionary;
	Shader[] shaders;

	void Awake() {
		shaderDictionary = new Dictionary<string, Shader>();
		shaderDictionary.Add( "Orig.", originalShader );
		shaderDictionary.Add( "Opt.", optimizedShader );
		shaderDictionary.Add( "No-refl.", noReflectionShader );
		shaderDictionary.Add( "Alpha", alphaSelfIllumShader );
		shaderDictionary.Add( "Opaque", opaqueShader );
	}

	void OnGUI() {

		if( !showGUI ) {
			return;
		}

		// don't show this until the user is at level select
		if( GUIController.Instance.currentScreen != LevelSelectScreen.instance ) {
			return;	
		}

		float barHeight = Screen.height / 10f;

		float totalWidth = Screen.width * 0.4f;
		// For example, on a 1000-pixel-wide screen the bar is 400 pixels wide, and with 5 entries
		// each button is 80 pixels.
		float segmentWidth = totalWidth / shaderDictionary.Count;

		GUI.BeginGroup(new Rect(Screen.width - totalWidth, Screen.height - barHeight, totalWidth, barHeight));
		int i = 0;
		foreach( KeyValuePair<string, Shader> keyVal in shaderDictionary ) {

			if (GUI.Button(new Rect(i * segmentWidth, 0, segmentWidth, barHeight), keyVal.Key)) {
				SwapShader( keyVal.Value );
			}

			i++;
		}
		GUI.EndGroup();
	}

	void SwapShader( Shader shader ) {
		if( levelButtons == null ) {
			// The button list is found once on the first swap, so buttons created later are not
			// affected.
			levelButtons = FindObjectsOfType(typeof(LevelButton));
		}

		// Renderer.material gives each renderer its own material instance, so the shared material
		// is left as it was.
		foreach( Object obj in levelButtons ) {
			( obj as LevelButton).rend.material.shader = shader;
		}
	}

	void Update() {

		if( Input.touchCount > 2 || Input.GetKey( KeyCode.I ) ) {
			if( !touchesEngaged ) {
				showGUI = !showGUI;
				touchesEngaged = true;
			}
		} else {
			touchesEngaged = false;
		}

	}

}
