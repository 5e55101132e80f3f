/*
 * Events HUD.ShowHUDEvent shows; each value indexes HUD.eventMessages in order.
 */
using UnityEngine;

public enum HUDEventType
{
	ParachuteDeployed,
	GestureThumbsUp,
	GestureFlip,
	GestureGraffiti,
	GestureGraffitiFailed,
	CheckpointRewind,
	Checkpoint,
	StuntThreading,
	PowerLine,
	Teleport,
	DeployParachute
}
