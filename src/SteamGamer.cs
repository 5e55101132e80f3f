/// <summary>
/// Holds one player's Steam ID as an unsigned 64-bit value.
/// </summary>
public class SteamGamer 
{
	public ulong SteamID;
}
