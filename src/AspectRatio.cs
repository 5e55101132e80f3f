/*
 * Screen shapes, in the order AspectRatios.ratios lists their width-over-height values.
 */
using UnityEngine;

public enum AspectRatio
{
	Aspect5by4,
	Aspect4by3,
	Aspect3by2,
	Aspect16by10,
	Aspect16by9,
	Aspect25by15
}
