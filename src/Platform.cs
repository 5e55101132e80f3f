/*
 * Devices Utilities.platform tells apart; iOS models are told apart by screen size.
 */
using UnityEngine;

public enum Platform
{
	Standalone,
	iPad,
	iPhone,
	iPhoneRetina,
	iPhone5,
	Android
}
