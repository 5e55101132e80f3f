/*
 * Creates or finds an online leaderboard for each named board on desktop builds, one at a time.
 * InitializeLeaderboards builds the list from the standard levels in LevelGallery, or
 * InitializeLeaderboardsCustom takes a list directly; both reset the counters and start the
 * routine. The routine subscribes to SteamLinkHook's find-or-create event, issues one request,
 * waits until LeaderboardFound marks it done, and then moves to the next name. The static counters
 * and flags let other code show progress and react to the completion event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SteamLeaderboardsInitializer : MonoBehaviour 
{

	private const string prefabPath = "SteamLeaderboardsInitializer";

	public delegate void LeaderboardInitilizationCompleteDelegate();
	public static event LeaderboardInitilizationCompleteDelegate LeaderboardInitializationCompleteEvent;
	
	public static int numberOfInitializedLeaderboards = 0;
	public static int totalNumberOfLeaderboards = 0;
	/// <summary>
	/// Example: 1 of 3 boards done gives 33; with no boards counted it gives 0, avoiding a division
	/// by zero.
	/// </summary>
	public static int InitializationPercentage 
	{
		get {
			if(totalNumberOfLeaderboards == 0) 
			{
				return 0;
			}
			else 
			{
				return Mathf.RoundToInt((((float)numberOfInitializedLeaderboards) / ((float)totalNumberOfLeaderboards)) * 100.0f);
			}
		}
	}
	public static bool initializingLeaderboards = false;
	public static bool allLeaderboardsInitialized = false;
	
	
	private bool leaderboardFindComplete = false;
	
	
	private static SteamLeaderboardsInitializer instance = null;
	/// <summary>
	/// Finds an existing component in the scene first, and otherwise instantiates the prefab from
	/// Resources.
	/// </summary>
	public static SteamLeaderboardsInitializer Instance 
	{
		get 
		{
			if (instance == null) 
			{
				instance = FindObjectOfType(typeof(SteamLeaderboardsInitializer)) as SteamLeaderboardsInitializer;
		
				if (instance == null) 
				{
					instance = (Instantiate(Resources.Load(prefabPath, typeof(GameObject))) as GameObject).GetComponent<SteamLeaderboardsInitializer>();
				}
			}
			return instance;
		}
	}


	void Awake () 
	{			
		// On iOS and Android the object removes itself, so leaderboards are never set up there.
		if(Utilities.IsiOS || Utilities.IsAndroid) 
		{
			Destroy(gameObject);
			return;
		}
		
		// The first instance persists across scene loads, and any later copy destroys itself.
		if (instance == null) 
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		} 
		else if (instance != this) 
		{
			Destroy(gameObject);
			return;
		}
	}

	void OnDestroy() 
	{
		if(instance == this) 
		{
			instance = null;
		}
	}
	
	public void InitializeLeaderboards()
	{
		numberOfInitializedLeaderboards = 0;
		
		List<string> allLeaderboardNames = new List<string>(100);
		
		totalNumberOfLeaderboards = 0;
		
		// Only StandardLevel entries count, and their button names become the leaderboard names.
		foreach(LevelButtonData buttonData in LevelGallery.levelButtonDataDictionary.Values)
		{
			if(buttonData.type == LevelButtonData.ButtonType.level)
			{
				totalNumberOfLeaderboards++;
				allLeaderboardNames.Add(buttonData.name);
			}
		}
		
		Debug.Log("Steam: Total number of leaderboards is " + totalNumberOfLeaderboards);
		
		StartCoroutine(InitializeLeaderboardsRoutine(allLeaderboardNames.ToArray()));
	}
	
	public void InitializeLeaderboardsCustom(string[] leaderboards)
	{
		numberOfInitializedLeaderboards = 0;
		totalNumberOfLeaderboards = leaderboards.Length;
			
		StartCoroutine(InitializeLeaderboardsRoutine(leaderboards));
	}
	
	private IEnumerator InitializeLeaderboardsRoutine(string[] leaderboards)
	{
		initializingLeaderboards = true;
		
		
		Debug.Log("Steam: Initializing leaderboards");
		// Requests run strictly one after another, polled once per frame; the count rises whether
		// a request succeeded or not.
		SteamLinkHook.Instance.FindOrCreateLeaderboardEvent += LeaderboardFound;
		
		
		foreach(string leaderboardName in leaderboards)
		{
			leaderboardFindComplete = false;
			SteamLinkHook.Instance.FindOrCreateLeaderboard(leaderboardName);

			while(!leaderboardFindComplete) 
			{
				yield return null;
			}

			numberOfInitializedLeaderboards++;
		}
		
		
		// Unsubscribing keeps a later run from attaching a second handler.
		SteamLinkHook.Instance.FindOrCreateLeaderboardEvent -= LeaderboardFound;
		
		 initializingLeaderboards = false;
		allLeaderboardsInitialized = true;
		
		Debug.Log("Steam: Done with leaderboard initialization!");
		
		if(LeaderboardInitializationCompleteEvent != null) 
		{
			LeaderboardInitializationCompleteEvent();
		}
	}
	
	
	/// <summary>
	/// Any reply, successful or not, releases the wait for the current board.
	/// </summary>
	private void LeaderboardFound(string leaderboardName, bool success)
	{
		leaderboardFindComplete = true;
		
		Debug.Log("FindOrCreate for leaderboard " + leaderboardName + " was " +(success ? String.Empty: "NOT ")+ "successful!");
	}
}
