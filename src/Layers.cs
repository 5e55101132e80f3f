using UnityEngine;

// Layer numbers compared with GameObject.layer; the raycasts that skip the player mask out layer 8
public class Layers
{
	public const int playerLayer = 8;
	public const int hudLayer = 9;
}
