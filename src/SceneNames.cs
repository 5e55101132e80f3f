/*
 * Keeps the scene names in one place, so other scripts load scenes by these constants instead of
 * repeating the name strings.
 */
using UnityEngine;

/// <summary>
/// Holds the names of the scenes in the game, for access from other scripts
/// </summary>
public class SceneNames
{
	
	public const string menuScene = "MenuScene";
	public const string gameScene = "GameplayScene";
	public const string replayScene = "ReplayScene";
	public const string loaderScene = "LoaderScene";
	public const string loadingScene ="LoadingScene";
}
