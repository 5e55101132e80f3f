/*
 * Holds tag strings in one place, so code compares against these constants.
 */
using UnityEngine;

/// <summary>
/// Holds the names of the tags in the game, for access from other scripts
/// </summary>
public class Tags
{
	public const string windBlur = "windBlur";
	public const string graffitiParticle = "graffitiParticle";
}
