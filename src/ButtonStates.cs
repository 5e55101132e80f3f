using UnityEngine;

// A Button's look; the value indexes Button.materials
public enum ButtonStates
{
	normal = 0,
	hover = 1,
	pressed = 2
}
