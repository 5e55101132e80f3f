using UnityEngine;

// The names are the PlayerPrefs keys and the Steam achievement names
public enum AchievementTypes
{
	achievement_points,
	achievement_128,
	achievement_4096,
	achievement_plates,
	achievement_kisses,
	achievement_68kisses,
	achievement_fives,
	achievement_allawesome,
	achievement_keyendurance
}
