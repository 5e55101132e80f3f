using UnityEngine;
using System.Collections;

// A plate that changes the player's air drag for a while instead of scoring: less drag speeds the
// fall, a decellerator plate's extra drag slows it
public class AcceleratorPlate : Plate
{
	[System.NonSerialized]
	public bool isDecelleratorPlate;

	const float acceleratorDragMultiplier = 0.25f;
	const float decelleratorDragMultiplier = 3f;
	const float effectTime = 1.5f;
	// Player's air drag on iOS and Android, where it reads dragYInAirOverride each fixed step
	const float mobileDragYInAir = 0.024f;

	protected override void HandleTrigger(Collider col)
	{
		if (col.gameObject.layer == Layers.playerLayer)
		{
			Player.singleton.StartCoroutine(ChangeDrag(isDecelleratorPlate ? decelleratorDragMultiplier : acceleratorDragMultiplier));
			Destroy(gameObject);
		}
	}

	// Runs on the player, so it outlives the plate
	static IEnumerator ChangeDrag(float multiplier)
	{
		Player player = Player.singleton;
		player.hasAcceleratorPlate = multiplier < 1f;
		player.dragYInAirOverride = mobileDragYInAir * multiplier;
		yield return player.StartCoroutine(player.DecreaseYDrag(multiplier, effectTime));
		player.dragYInAirOverride = -1;
		player.hasAcceleratorPlate = false;
	}
}
