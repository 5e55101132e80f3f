/*
 * Orders Transforms by their name strings, so a list of them can be sorted with this comparer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Helper class defines IComparer to sort game objects by name.
/// </summary>

public class SortTransformsByName: Comparer<Transform> 
{
	public override int Compare(Transform x, Transform y)
	{
		// Compares names as text, not as numbers, so "Child10" sorts before "Child2". A null x
		// throws.
		return x.name.CompareTo(y.name);
	}
}
