/*
 * Reads and stores one saved integer under a PlayerPrefs key. It loads the value once, the first
 * time it is read, and writes every new value straight back.
 */
using UnityEngine;

/// <summary>
/// For getting and persisting in-game statistics.
/// </summary>
public class Statistic_Int
{
	private string prefKey;
	
	/// <summary>
	/// Indicates whether or not the internal value of this statistic is loaded.
	/// </summary>
	private bool valueSet;
	
	//internal value
	private int _value;
	
	//default value
	private int defaultValue;
	
	public Statistic_Int (int defaultValue, string prefKey)
	{
		this.defaultValue = defaultValue;
		
		// Until the first read, this holds the default; the getter then replaces it with the saved
		// entry if one exists.
		this._value = defaultValue;
		this.prefKey = prefKey;
	}
	
	public int Value
	{
		get
		{
			if (!valueSet) {
				// For example, with defaultValue 0 and 12 saved under the key, the first read
				// returns 12 and later reads return the cached 12.
				_value = PlayerPrefs.GetInt (prefKey, defaultValue);
				valueSet = true;
			}
			return _value;
		}
		
		set
		{
			_value = value;
			valueSet = true;
			
			// Every assignment writes to PlayerPrefs, so a later session reads the newest value
			// even if it is never read in this one.
			PlayerPrefs.SetInt (prefKey, _value);
		}
	}
}
