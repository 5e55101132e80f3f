/*
 * A one-member enum of save styles; IfHigher is its only value.
 */
using UnityEngine;

public enum AchievementSaveStyles
{
	IfHigher
}
