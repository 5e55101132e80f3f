/*
 * On the main menu's graphics screen, hides the depth-of-field button at quality Fast or lower and
 * shows it otherwise.
 */
using UnityEngine;

public class DOFSpecialCase : MonoBehaviour {
	
	public GameObject dofButton;
	// Update is called once per frame
	void Update () {
		if(Utilities.IsMainMenu){
			if(GUIController.Instance.currentScreen == SetupScreen.instance.graphicsScreen){
				if(QualitySettings.currentLevel <= QualityLevel.Fast){
					dofButton.active = false;
				}
				else{
					dofButton.active = true;
					}
			}	
		}
	}
}
