/*
 * Draws a three-column debug panel that drives the online store through SteamLinkHook.Instance and
 * SteamLeaderboardsInitializer: leaderboards on the left, achievements in the middle, add-on
 * ownership on the right. Each column picks one entry from an inspector-set array with toggles.
 * Its buttons are enabled only once a selection exists and any initialization they need has
 * finished. Score download is asynchronous: the button subscribes DownloadedScores to an event and
 * sends the request, and the handler turns the reply into label text and then unsubscribes itself.
 */
using UnityEngine;

public class SteamTester : MonoBehaviour
{
    public string[] testLevels;
    /// <summary>
    /// Receives the parsed score from int.TryParse and is passed straight on to
    /// SetLeaderboardScore.
    /// </summary>
    private int scoreToSet = 0;
    public string[] testAchievements;
    public int[] testDLCs;
    /// <summary>
    /// Index into testLevels, or -1 while nothing is picked; every leaderboard action button stays
    /// disabled at -1.
    /// </summary>
    private int selectedLevel = -1;
    private string scoreString = string.Empty;
    private string errorString = string.Empty;
    private string entriesForLeaderboard = "None";
    private string scoreEntries = string.Empty;
    private int selectedAchievement = -1;
    private string currentStatsAndAchievements = string.Empty;
    private int selectedDLC = -1;
    private string dlcStatus = string.Empty;

    private void OnGUI()
    {
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();
        GUILayout.Label("Leaderboard stuff!");
        GUILayout.Label("Levels:");
        for (int i = 0; i < testLevels.Length; ++i)
        {
            // Each toggle is drawn from the current selection, so only the picked row shows as on.
            // Clicking a row on stores its index, while clicking the picked row off returns false
            // and leaves the selection unchanged.
            bool setTo = GUILayout.Toggle(selectedLevel == i, testLevels[i]);
            if (GUI.changed && setTo) 
            { 
                selectedLevel = i;
            }
        }
        
        // The button can be clicked only while initialization has neither finished nor started, so
        // a second click cannot begin another pass over testLevels.
        GUI.enabled = false == SteamLeaderboardsInitializer.allLeaderboardsInitialized &&
                        false == SteamLeaderboardsInitializer.initializingLeaderboards;
        if (GUILayout.Button("Initialize Leaderboards"))
        {
            SteamLeaderboardsInitializer.Instance.InitializeLeaderboardsCustom(testLevels);
        }
        GUI.enabled = true;
        string textForLabel = string.Empty;
        if (SteamLeaderboardsInitializer.allLeaderboardsInitialized)
        {
            textForLabel = "All leaderboards initialized.";
        }
        else if (SteamLeaderboardsInitializer.initializingLeaderboards)
        {
            // With two of five boards ready the label reads "Initializing leaderboards - 2 / 5".
            textForLabel = "Initializing leaderboards - " + SteamLeaderboardsInitializer.numberOfInitializedLeaderboards +
                                " / " + SteamLeaderboardsInitializer.totalNumberOfLeaderboards;
        }
        else
        {
            textForLabel = "Leaderboards not yet initialized.";
        }
        GUILayout.Label(textForLabel);

        GUI.enabled = SteamLeaderboardsInitializer.allLeaderboardsInitialized;
        GUILayout.BeginHorizontal();
        GUILayout.Label("Score: ");
        scoreString = GUILayout.TextField(scoreString, GUILayout.MaxWidth(200f));
        GUILayout.EndHorizontal();

        // Narrows the state set above, so Set Score needs both finished initialization and a
        // picked level.
        GUI.enabled = GUI.enabled && selectedLevel != -1;
        if (GUILayout.Button("Set Score"))
        {
            if (int.TryParse(scoreString, out scoreToSet))
            {
                SteamLinkHook.Instance.SetLeaderboardScore(testLevels[selectedLevel], scoreToSet);
            }
            else
            {
                errorString = "Score cannot be parsed to int.";
            }
        }

        GUI.enabled = SteamLeaderboardsInitializer.allLeaderboardsInitialized && selectedLevel != -1;
        if (GUILayout.Button("Get Scores"))
        {
            // The handler is attached before the request is sent so the reply cannot arrive
            // unheard; DownloadedScores detaches it again.
            SteamLinkHook.Instance.DownloadLeaderboardEntriesEvent += DownloadedScores;
            SteamLinkHook.Instance.DownloadLeaderboardEntries(testLevels[selectedLevel], (int)LeaderboardDataRequest.LeaderboardDataRequestGlobal, 10);
        }
        GUILayout.Label("Leaderboard: " + entriesForLeaderboard);
        GUILayout.Label("Score Entries:\n" + scoreEntries);
        GUI.enabled = true;

        GUI.enabled = true;
        GUI.color = Color.red;
        GUILayout.Label(errorString);
        GUI.color = Color.white;

        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.Label("Achievement stuff!");
        for (int i = 0; i < testAchievements.Length; ++i)
        {
            bool setTo = GUILayout.Toggle(selectedAchievement == i, testAchievements[i]);
            if (GUI.changed && setTo)
            {
                selectedAchievement = i;
            }
        }

        GUI.enabled = selectedAchievement != -1;
        if (GUILayout.Button("Earn Achievement"))
        {
            SteamLinkHook.Instance.StoreAchievement(testAchievements[selectedAchievement]);
        }
        if (GUILayout.Button("Clear Achivement"))
        {
            SteamLinkHook.Instance.ClearAchievement(testAchievements[selectedAchievement]);
        }
        GUI.enabled = true;

        if (GUILayout.Button("Get Current Stats"))
        {
            // The first click only requests stats and asks for another click; the achievement
            // values are read on a later click, once userStatsInitialized has become true.
            if (false == SteamLinkHook.Instance.userStatsInitialized)
            {
                currentStatsAndAchievements = "User stats weren't initialized.\nRequesting them now.\nClick again in a bit.";
                SteamLinkHook.Instance.RequestCurrentStats();
            }
            else
            {
                currentStatsAndAchievements = string.Empty;
                for (int i = 0; i < testAchievements.Length; ++i)
                {
                    currentStatsAndAchievements += testAchievements[i] + ": " + 
                                                    SteamLinkHook.Instance.GetAchievement(testAchievements[i]).ToString() + '\n';
                }
            }
        }
        GUILayout.Label(currentStatsAndAchievements);
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.Label("DLC");
        for (int i = 0; i < testDLCs.Length; ++i)
        {
            bool setTo = GUILayout.Toggle(selectedDLC == i, testDLCs[i].ToString());
            if (GUI.changed && setTo)
            {
                selectedDLC = i;
            }
        }

        GUI.enabled = selectedDLC != -1;
        if (GUILayout.Button("Is Subscribed?"))
        {
            // Convert.ToUInt32 throws an OverflowException for a negative inspector value, so IDs
            // here must be zero or positive.
            dlcStatus = SteamLinkHook.Instance.IsSubscribedToDLC(System.Convert.ToUInt32(testDLCs[selectedDLC])).ToString();
        }
        GUI.enabled = true;
        GUILayout.Label(dlcStatus);
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Expects alternating name and score lines. For example "P1\n120\nP2\n95\n" splits into P1,
    /// 120, P2, 95 and a trailing empty string, which gives "P1 - 120 pts" and "P2 - 95 pts", and
    /// the loop stops at the empty entry.
    /// </summary>
    private void DownloadedScores(string leaderboardName, string leaderboardEntries)
    {
        entriesForLeaderboard = leaderboardName;
        string[] userScoreEntries = leaderboardEntries.Split(new char[] { '\n' });
        scoreEntries = string.Empty;
        for (int i = 0; i < userScoreEntries.Length; i += 2)
        {
            string userString = userScoreEntries[i];
            if (userString == string.Empty)
            {
                Debug.Log("Empty user in userScoreEntries array");
                break;
            }
            // An odd number of lines leaves a name with no score; that name is dropped and the
            // loop ends.
            if (i + 1 >= userScoreEntries.Length)
            {
                Debug.Log("Abrupt ending to userScoreEntries array");
                break;
            }
            string scoreString = userScoreEntries[i + 1];
            scoreEntries += userString + " - " + scoreString + " pts\n";
        }
        // Detaching here means each click on Get Scores receives exactly one reply, and later
        // downloads made elsewhere do not overwrite this panel.
        SteamLinkHook.Instance.DownloadLeaderboardEntriesEvent -= DownloadedScores;
    }
}
