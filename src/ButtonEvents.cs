using UnityEngine;

// Pointer events GUIController sends to a Button; the value indexes Button.audioClips
public enum ButtonEvents
{
	onEnter = 0,
	onHover = 1,
	onExit = 2,
	onDown = 3,
	onPress = 4,
	onUp = 5
}
