using UnityEngine;

// Values of Level.level_flavor
public class LevelFlavor
{
	// Falling to the ground rewinds to the last checkpoint (LevelSpawner sets it for maps with checkpoints)
	public const int CHECKPOINTS = 6;
}
