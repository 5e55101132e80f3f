// Stand-in for Steam (the store and sign-in service) as the game reaches it through SteamLinkHook.
// Steam is not rebuilt: this machine has one user (Environment.UserName), and the achievements and
// leaderboards Steam keeps on its servers are kept in a file beside the prefs file (FilePath), so they
// outlive a restart as the prefs do. Board answers and stats come a frame later, as
// Steam's callbacks do. As a billing stand-in it answers every DLC as not owned; only tests may mark
// one owned through ownedForTests. The store overlay is only logged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class SteamLinkHook : MonoBehaviour
{
	public delegate void GameOverlayHandler(bool overlayActive);
	public delegate void DownloadLeaderboardEntriesHandler(string leaderboardName, string leaderboardEntries);
	public delegate void FindOrCreateLeaderboardHandler(string leaderboardName, bool success);

	public event GameOverlayHandler GameOverlayEvent;
	public event DownloadLeaderboardEntriesHandler DownloadLeaderboardEntriesEvent;
	public event FindOrCreateLeaderboardHandler FindOrCreateLeaderboardEvent;

	// Test-only: DLC app ids that IsSubscribedToDLC answers as owned. Only code in tests/ may fill it.
	internal static readonly HashSet<uint> ownedForTests = new HashSet<uint>();

	public static SteamLinkHook instance;
	public static SteamLinkHook Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(SteamLinkHook)) as SteamLinkHook;
				if (instance == null)
				{
					instance = new GameObject("SteamLinkHook").AddComponent<SteamLinkHook>();
				}
			}
			return instance;
		}
	}

	public bool userStatsInitialized;

	readonly HashSet<string> achievements = new HashSet<string>();
	// Board name to each user's best score.
	readonly Dictionary<string, Dictionary<string, int>> leaderboards = new Dictionary<string, Dictionary<string, int>>();

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			Load();
		}
		else if (instance != this)
		{
			Destroy(this);
		}
	}

	public static string FilePath { get { return PlayerPrefs.FilePath + ".steam"; } }

	// A line an achievement ("achievement", name) or a board with a user's best ("board", name[, user, score]); other
	// players' scores may stand in it too.
	void Load()
	{
		foreach (string[] f in File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')) : new string[0][])
		{
			if (f[0] == "achievement") achievements.Add(f[1]);
			else if (!leaderboards.ContainsKey(f[1])) leaderboards[f[1]] = new Dictionary<string, int>();
			if (f.Length == 4) leaderboards[f[1]][f[2]] = int.Parse(f[3]);
		}
	}

	void Save()
	{
		File.WriteAllLines(FilePath, achievements.Select(a => "achievement\t" + a).Concat(leaderboards.SelectMany(b =>
			b.Value.Count == 0 ? new[] { "board\t" + b.Key } : b.Value.Select(e => "board\t" + b.Key + "\t" + e.Key + "\t" + e.Value))));
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void StoreAchievement(string name)
	{
		achievements.Add(name);
		Save();
		Debug.Log("Steam: achievement " + name + " stored");
	}

	public void ClearAchievement(string name)
	{
		achievements.Remove(name);
		Save();
		Debug.Log("Steam: achievement " + name + " cleared");
	}

	public bool GetAchievement(string name)
	{
		return achievements.Contains(name);
	}

	public void RequestCurrentStats()
	{
		StartCoroutine(NextFrame(() => userStatsInitialized = true));
	}

	public bool IsSubscribedToDLC(uint appID)
	{
		return ownedForTests.Contains(appID);
	}

	public void BringUpStorePageWithOverlay(uint appID)
	{
		Debug.Log("Steam: overlay opens the store page of app " + appID + " (nothing is shown here)");
		if (GameOverlayEvent != null)
		{
			GameOverlayEvent(true);
		}
		if (GameOverlayEvent != null)
		{
			GameOverlayEvent(false);
		}
	}

	public void FindOrCreateLeaderboard(string leaderboardName)
	{
		if (!leaderboards.ContainsKey(leaderboardName))
		{
			leaderboards[leaderboardName] = new Dictionary<string, int>();
			Save();
		}
		StartCoroutine(NextFrame(() =>
		{
			if (FindOrCreateLeaderboardEvent != null)
			{
				FindOrCreateLeaderboardEvent(leaderboardName, true);
			}
		}));
	}

	// Keeps the local user's best score on an existing board.
	public void SetLeaderboardScore(string leaderboardName, int score)
	{
		Dictionary<string, int> board;
		if (!leaderboards.TryGetValue(leaderboardName, out board))
		{
			Debug.Log("Steam: no leaderboard " + leaderboardName + ", score " + score + " not set");
			return;
		}
		int best;
		if (!board.TryGetValue(Environment.UserName, out best) || score > best)
		{
			board[Environment.UserName] = score;
			Save();
		}
		Debug.Log("Steam: score " + score + " posted to " + leaderboardName + ", best " + board[Environment.UserName]);
	}

	// Answers a frame later with the top count entries, user and score on alternating lines. With
	// one user on this machine, every request kind gives the same entries.
	public void DownloadLeaderboardEntries(string leaderboardName, int request, int count)
	{
		StartCoroutine(NextFrame(() =>
		{
			string entries = string.Empty;
			Dictionary<string, int> board;
			if (leaderboards.TryGetValue(leaderboardName, out board))
			{
				foreach (KeyValuePair<string, int> entry in board.OrderByDescending(e => e.Value).Take(count))
				{
					entries += entry.Key + "\n" + entry.Value + "\n";
				}
			}
			else
			{
				Debug.Log("Steam: no leaderboard " + leaderboardName + ", no entries");
			}
			if (DownloadLeaderboardEntriesEvent != null)
			{
				DownloadLeaderboardEntriesEvent(leaderboardName, entries);
			}
		}));
	}

	IEnumerator NextFrame(Action action)
	{
		yield return null;
		action();
	}
}
