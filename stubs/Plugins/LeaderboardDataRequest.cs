// Stand-in for Steam's leaderboard request kind, passed as an int to
// SteamLinkHook.DownloadLeaderboardEntries. Only the kind the game uses is declared.
public enum LeaderboardDataRequest
{
	LeaderboardDataRequestGlobal = 0
}
