/*
 * Wraps a fixed list of float choices and a saved index into it, so other code can read the float
 * for the option currently picked. Both the index and the value load lazily: the first read of
 * Index fetches the saved index from PlayerPrefs, and the first read of Value goes through Index.
 * Assigning Index updates the cached value and writes the new index straight back to PlayerPrefs.
 */
using System;
using UnityEngine;

/// <summary>
/// Utility class for holding values that have 2 or more options
/// For instance, an element that has 3 choices (Low, Medium, High), would have one of these.
/// </summary>
public class RangedOption {
	
	/// <summary>
	/// This is always the same length as the number of indicies available on this element
	/// </summary>
	float[]values;
	
	/// <summary>
	/// The index of the element (Low = 0), Medium = 1, High = 2
	/// </summary>
	int index;
	/// <summary>
	/// Becomes true once the index has been loaded from PlayerPrefs or assigned.
	/// </summary>
	bool indexSet = false;
	/// <summary>
	/// Used both as the starting index and as the fallback when nothing is saved under prefKey.
	/// </summary>
	int defaultIndex = 1;
	
	/// <summary>
	/// The PlayerPrefs key under which the index is stored.
	/// </summary>
	string prefKey;
	
	/// <summary>
	/// This value is queried by other scripts to fetch it's current value.
	/// </summary>
	float currentValue;
	/// <summary>
	/// Becomes true once currentValue has been filled, either on first read or through the private
	/// setter.
	/// </summary>
	bool valueSet = false;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="RangedOption"/> class.
	/// </summary>
	/// <param name='defaultIndex'>
	/// Optional, the value you would like this to be at first load. By default, low is 0. So you may want to start on a high index.
	/// </param>
	public RangedOption(int defaultIndex, float[] values, string prefKey){
		this.defaultIndex = defaultIndex;
		this.index = defaultIndex;
		
		// Cloning means later changes to the caller's array do not alter the choices held here.
		this.values = values.Clone() as float[];
		this.prefKey = prefKey;
	}
	
	//get the index, lazy calls it on access rather than at object instantiation time
	public int Index{
		get{
			if(!indexSet){
				//check the preferences again after we know they've been set
				index = PlayerPrefs.GetInt(prefKey,defaultIndex);
				indexSet = true;
			}
			
			return index;
			
		}
		set{
			index = value;
			indexSet = true;
			// An index outside values throws here, after index has been assigned but before
			// anything is written to PlayerPrefs.
			Value = values[index];
			PlayerPrefs.SetInt(prefKey, index);
		}
	}
	
	/// <summary>
	/// Gets the value. Note: the get value for this is different than the set value.
	/// because the set value is purely informational, and we trust that it's in the byte code.
	/// the value is based on preference settings, which is why there's a lazy get mechanism
	/// This ensures that prefs have been saved and there are no race conditions (mostly a problem when
	/// we go from the editor to the device)
	/// </summary>
	/// <value>
	/// The value.
	/// </value>
	public float Value{
		
		get{
			if(!valueSet){
				
				//ensure index set takes priority, even if it was set after the value was access the 1st time
				currentValue = values[Index];
				
				valueSet = true;
			}
			
			return currentValue;
		}
		// The only caller is the Index setter, which keeps the cached value matched to the chosen
		// index.
		private set{
			currentValue = value;
			valueSet = true;
		}
	}
	
}
