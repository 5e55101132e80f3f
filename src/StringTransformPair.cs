/*
 * Pairs a name with a Transform; being serializable, lists of these can be edited in the
 * inspector.
 */
using UnityEngine;

/// <summary>
/// simply for storing relationship between strings and transforms in the inspector
/// </summary>
[System.Serializable]
public class StringTransformPair {
	public string name;
	public Transform t;
	
	public StringTransformPair(string _name, Transform transform){
		name = _name;
		t = transform;
		
	}
}
