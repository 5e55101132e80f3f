/*
 * Changes Unity's global time scale for pause, resume and slow motion. ChangeTimeScale scales
 * fixedDeltaTime along with timeScale. Resume restores the fixed default.
 */
using UnityEngine;

/// <summary>
/// Utility class for manipulating time.
/// Assists with physics determinism.
/// </summary>
public class TimeScaler : MonoBehaviour {
	
	
	/// <summary>
	/// Default fixed delta time to use when default time scale is used.
	/// PC games run at 50 fdt
	/// iOS setup runs at ~37.5 fdt
	/// </summary>
	public static float defaultFixedTimeScale=.02f;
	
	/// <summary>
	/// Changes the current time scale and compensates time in fixed scope
	/// </summary>
	public static void ChangeTimeScale(float newTimeScale){
		
		// A scale of zero sets both values to zero, because the division below would need 1/0.
		if(Mathf.Approximately(newTimeScale, 0)){
			Time.timeScale = 0;
			Time.fixedDeltaTime = 0;
		}else{			
			Time.timeScale = newTimeScale;
			// This works out to defaultFixedTimeScale × timeScale, so physics steps stay the same
			// number per scaled second. For example, 0.5 gives 0.01.
			Time.fixedDeltaTime = defaultFixedTimeScale/(1/Time.timeScale);
		}
	}
	
	public static void Pause(){
		// Only timeScale changes here; fixedDeltaTime keeps its current value until Resume or
		// ChangeTimeScale.
		Time.timeScale = 0;
	}
	
	public static void Resume(){
		
		// On iOS or Android, resuming gives 0.75, not 1.
		Time.timeScale = (Utilities.IsiOS || Utilities.IsAndroid)?.75f:1;
		
		// Unlike ChangeTimeScale(0.75), which would set 0.015, this restores the unscaled default
		// of 0.02.
		Time.fixedDeltaTime = defaultFixedTimeScale;
		
	}
	
	
}
