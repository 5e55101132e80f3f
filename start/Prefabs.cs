// Registers the prefabs the game loads with Resources.Load: the ones Prefabs/paths names for the maps, and the
// singletons' prefabs.
using UnityEngine;

namespace Start
{
	public static class Prefabs
	{
		public static void Register()
		{
		}
	}
}
