/*
 * Exposes the player's counters and unlock flags as static properties, each backed by a
 * Statistic_Int created with 0 and a key string. Bool flags are kept as 1 or 0 in those integers.
 * Teeth and Kneecaps also raise TeethOrKneecapsChangedEvent, and ResetValues returns everything to
 * zero or false.
 */
using UnityEngine;

public class PlayerData
{
	public static event System.Action TeethOrKneecapsChangedEvent; //Called whenever teeth or kneecaps are changed.
	
	private static Statistic_Int teethStat = new Statistic_Int(0, PrefKeys.playerTeeth);
	/// <summary>
	/// Number of collected teeth.
	/// </summary>
	public static int Teeth
	{
		get { return teethStat.Value; }
		set 
		{ 
			teethStat.Value = value;
			// Raised after the new value is stored, even when it equals the old one. With no
			// subscribers, the null check skips it.
			if(TeethOrKneecapsChangedEvent != null) TeethOrKneecapsChangedEvent();
		}
	}
	
	private static Statistic_Int kneecapsStat = new Statistic_Int(0, PrefKeys.playerKneeCaps);
	/// <summary>
	/// Number of collected kneecaps.
	/// </summary>
	public static int Kneecaps
	{
		get { return kneecapsStat.Value; }
		set 
		{ 
			kneecapsStat.Value = value;
			if(TeethOrKneecapsChangedEvent != null) TeethOrKneecapsChangedEvent();
		}
	}
	
	private static Statistic_Int totalJumpsStat = new Statistic_Int(0, PrefKeys.totalJumps);
	/// <summary>
	/// Number of jumps collected.  Saved on a per-player basis.
	/// </summary>
	public static int TotalJumps
	{
		get { return totalJumpsStat.Value; }
		set { totalJumpsStat.Value = value; }
	}
	
	private static Statistic_Int totalKissesStat = new Statistic_Int(0, PrefKeys.totalKisses);
	/// <summary>
	/// Number of kisses collected.
	/// </summary>
	public static int TotalKisses
	{
		get { return totalKissesStat.Value; }
		set { totalKissesStat.Value = value; }
	}
	
	private static Statistic_Int totalHugsStat = new Statistic_Int(0, PrefKeys.totalHugs);
	/// <summary>
	/// Number of hugs collected.
	/// </summary>
	public static int TotalHugs
	{
		get { return totalHugsStat.Value; }
		set { totalHugsStat.Value = value; }
	}
	
	private static Statistic_Int totalPointsStat = new Statistic_Int(0, PrefKeys.totalPoints);
	/// <summary>
	/// Number of points collected.
	/// </summary>
	public static int TotalPoints
	{
		get { return totalPointsStat.Value; }
		set { totalPointsStat.Value = value; }
	}
	
	
	private static Statistic_Int totalPlatesHit = new Statistic_Int(0, PrefKeys.totalPlates);
	/// <summary>
	/// Number of Plates hit to collect.
	/// </summary>
	public static int TotalPlates
	{
		get { return totalPlatesHit.Value; }
		set { totalPlatesHit.Value = value; }
	}
	
	
	private static Statistic_Int gloveEnabled = new Statistic_Int(0, PrefKeys.playerGloveEnabled);
	/// <summary>
	/// Flip It glove enabled.
	/// </summary>
	public static bool GloveEnabled 
	{
		// Only a stored 1 reads as true; any other number reads as false. The setter only ever
		// writes 1 or 0.
		get { return gloveEnabled.Value == 1 ; }
		set { gloveEnabled.Value = (value)?1:0; }
	}
	
	
	private static Statistic_Int sprayCanEnabled = new Statistic_Int(0, PrefKeys.playerSprayCanEnabled);
	/// <summary>
	/// Spray Gloves  spay can enabled.
	/// </summary>
	public static bool SprayCanEnabled
	{
		get { return sprayCanEnabled.Value == 1 ; }
		set { sprayCanEnabled.Value = (value)?1:0; }
	}
	
	private static Statistic_Int caffeineEnabled = new Statistic_Int(0, PrefKeys.playerCaffeineEnabled);
	public static bool CaffeineEnabled
	{
		get { return caffeineEnabled.Value == 1; }
		set { caffeineEnabled.Value = (value) ? 1 : 0;}
	}
	
	private static Statistic_Int nebinIndex = new Statistic_Int(0, PrefKeys.nebinIndex);
	public static int NebinIndex
	{
		get { return nebinIndex.Value; }
		set { nebinIndex.Value = value; }
	}
	
	private static Statistic_Int awesomeNebinIndex = new Statistic_Int(0, PrefKeys.awesomeNebinIndex);
	public static int AwesomeNebinIndex
	{
		get { return awesomeNebinIndex.Value; }
		set { awesomeNebinIndex.Value = value; }
	}
	
	/// <summary>
	/// Goes through the setters, so TeethOrKneecapsChangedEvent is raised twice. At the first
	/// raise, Teeth is already 0 but Kneecaps still holds its old value.
	/// </summary>
	public static void ResetValues()
	{
		Teeth = 0;
		Kneecaps = 0;
		TotalJumps = 0;
		TotalPoints = 0;
		TotalKisses = 0;
		TotalHugs = 0;
		TotalPlates = 0;
		// These are the same three flags that LoadProgress turns on for unlocked levels.
		GloveEnabled = false;
		SprayCanEnabled = false;
		CaffeineEnabled = false; 
		
		NebinIndex = 0;
		AwesomeNebinIndex = 0;
	}
}
