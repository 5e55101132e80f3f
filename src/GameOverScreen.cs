/*
 * Builds and drives the end-of-level results screen. Show activates the screen's objects and calls
 * CalculateAndDisplayScore. That method reads the run's score from GameController, fills each
 * TextMesh with counts and points, and sums a total. It turns the total into a star rating against
 * the level's thresholds, then pays teeth or kneecaps and updates lifetime totals and achievements
 * through PlayerData and Achievement. ShowStatLines then reveals the stat rows one at a time and
 * hands off to an endless blink of the score line. The visible flag limits the keyboard shortcuts
 * in Update to the time the screen is shown.
 */
using UnityEngine;
using System.Collections;

public class GameOverScreen : GameScreen
{
	public GameObject gameOverScreenParent;
	
	public TextMesh header, kisses, kissesPoints, hugs, hugsPoints, plates, platesPoints, stunts, stuntsPoints, graffitis, graffitisPoints, landing, landingPoints, spectators, spectatorsPoints, bones, bonesPoints, score, scoreDetails, stars;
	
	public GameObject continueButton, playAgainButton, selectAnotherButton;
	
	public AudioClip[] starRatingAudioClips;
	
	
	/// <summary>
	/// One row of the results table; ShowStatLines toggles all of a row's renderers together so the
	/// whole row appears at once.
	/// </summary>
	[System.Serializable]
	public class StatLine
	{
		public string name;
		public Renderer[] renderers;
	}
	public StatLine[] statLines;

	bool visible;

	public Renderer scoreLineRenderer;
	
	
	public AudioClip lineClickClip;

	bool inputEnabled = true;
	
	/// <summary>
	/// Set in Awake and not cleared afterwards. It lowers the kiss and hug multipliers and swaps
	/// the broken-bones bonus for a rewind penalty.
	/// </summary>
	bool checkpointLevelFlavor;

	/// <summary>
	/// {0} is filled with teethString or kneecapsString. beatYourBestStarsString takes the previous
	/// star count first and the currency word second.
	/// </summary>
	const string matchedStarRecordString = "+250 {0} for matching your stars record.";
	const string achieveMoreStarsString = "Achieve one or more stars to gain {0}.";
	const string beatYourBestStarsString = "Beat your best ({0}-star) ranking to gain {1}.";
	const string newStarsRecordString = "New stars record! You gain {0} {1}!";
	
	const string teethString = "teeth";
	const string kneecapsString = "kneecaps";

	/// <summary>
	/// On success one of these lines is picked at random for the header; on failure one from
	/// loseTexts is picked.
	/// </summary>
	readonly string[] winTexts = {
		"What's your value as a human being?",
		"Congratulations on being awesome!",
		"You aren't dead! That's grand!",
		"You are an imaginary winner!",
		"Today you are beloved!",
		"You are the sexiest little thing.",
		"You winner is yourself!",
		"We receive you warmly with open arms.",
		"Drinks are on you!",
		"Mmm. Kiss your personal places.",
	};

	readonly string[] loseTexts = {
		"You fractured your puny head!",
		"You fractured all two of your legs!",
		"You snapped your pelvis in twain!",
		"You broke ten of your fingers!",
		"Your femurs are now femur paste!",
		"Your bones are sticking out of you.",
		"You are a sack of broken calcium.",
		"Medical insurance ahoy!",
		"I'll save you! Come back!",
		"You're not quite dead.",
	};


	protected override void Awake()
	{
		// Reads the level type at wake time, so GameController.singleton and its level must
		// already exist by then.
		if (GameController.singleton.level.level_flavor == LevelFlavor.CHECKPOINTS)
		{
			checkpointLevelFlavor = true;
		}
	}

	void Update()
	{
		if (!visible)
			return;

		// Escape returns to the menu and R restarts. Both work only while the screen is visible,
		// because of the check above.
		if (GameInput.Escape || Input.GetKeyUp(KeyCode.Escape))
		{
			GameController.singleton.BackToMenu();
		}

		if (Input.GetKeyDown(KeyCode.R))
		{
			GameController.singleton.RestartLevel();
		}
	}

	public override void DoButtonAction(string action)
	{
		// When inputEnabled is false, every action is only logged. Unknown action names are also
		// only logged.
		if (inputEnabled)
		{
			if (action == "PlayAgain")
			{
				Debug.Log("Retry");
				GameController.singleton.RestartLevel();
			}
			else if (action == "SelectAnother")
			{
				Debug.Log("Selecting another level");
				GameController.singleton.BackToMenu();
			}
			else
			{
				Debug.Log("MAJOR ISSUE :P");
			}
		}
		else
		{
			Debug.Log("input was not enabled");
		}
	}

	public override void Show()
	{
		gameOverScreenParent.SetActiveRecursively(true);
		
		// Scoring runs before the reveal coroutine starts, so each TextMesh already holds its
		// final text when its row appears.
		CalculateAndDisplayScore(GameController.singleton.endGameSuccess);

		StartCoroutine(ShowStatLines());

		visible = true;
		
	}
	public override void Hide()
	{
		gameOverScreenParent.SetActiveRecursively(false);
		visible = false;
	}

	const float showNextStatLineDelay = 0.08f;

	/// <summary>
	/// First hides every row, then enables one row per 0.08 s step with a click. With 10 rows the
	/// reveal takes about 0.8 s before blinking starts.
	/// </summary>
	IEnumerator ShowStatLines()
	{
		foreach (var line in statLines)
			foreach (var r in line.renderers)
				r.enabled = false;

		foreach (var line in statLines)
		{
			foreach (var r in line.renderers)
				r.enabled = true;

			// Play when we show the line
			AudioManager.Singleton.Play(lineClickClip);

			yield return new WaitForSeconds(showNextStatLineDelay);
		}

		StartCoroutine(BlinkScoreLine());
	}

	const float blinkScoreLineShowDuration = 0.8f;
	const float blinkScoreLineHideDuration = 0.4f;
	/// <summary>
	/// Flips the score line on each pass. After turning it on it waits 0.8 s, after turning it off
	/// 0.4 s, which gives a 1.2 s cycle.
	/// </summary>
	IEnumerator BlinkScoreLine()
	{
		while (true)
		{
			scoreLineRenderer.enabled = !scoreLineRenderer.enabled;
			yield return new WaitForSeconds(scoreLineRenderer.enabled ? blinkScoreLineShowDuration : blinkScoreLineHideDuration);
		}
	}

	void CalculateAndDisplayScore(bool success)
	{
		HUD.singleton.HideHUDEvents();
		
		header.text = success ? winTexts[Random.Range(0, winTexts.Length)] : loseTexts[Random.Range(0, loseTexts.Length)];

		// KISSES
		var numKisses = GameController.singleton.levelScore.kisses;
		// Kisses pay 1000 each, or only 50 on checkpoint levels; 3 kisses give 3000 or 150.
		var numKissesPoints = numKisses * (checkpointLevelFlavor ? 50 : 1000);
		kisses.text = numKisses + (Player.singleton.isPinball ? " Structures Smacked:" : " Structures Kissed:");
		kissesPoints.text = "+" + numKissesPoints;
		
		// HUGS
		var numHugs = Mathf.FloorToInt(GameController.singleton.levelScore.hugs);
		var numHugsPoints = numHugs * (checkpointLevelFlavor ? 5 : 100);
		hugs.text = numHugs + (numHugs == 1? " Hug:" : " Hugs:");
		hugsPoints.text = "+" + numHugsPoints;
		
		// SPECTATORS
		var numSpectators = GameController.singleton.levelScore.spectators;
		// Spectators pay 600 each regardless of level flavor.
		var numSpectatorsPoints = numSpectators * 600;
		spectators.text = numSpectators + "/" + GameController.singleton.level.numTotalSpectators +
			(numSpectators == 1 ? " Spectator Engaged:" : " Spectators Engaged:");
		spectatorsPoints.text = "+" + numSpectatorsPoints;
		
		
		//OPTIONAL STUFF
		
		// PLATES
		var numPlatesPoints = GameController.singleton.levelScore.plateScore;
		var numPlates = GameController.singleton.levelScore.plateCount;
		
		plates.text = "Plates Hit:";
		platesPoints.text = "+" + numPlatesPoints;
		
		// STUNTS
		var numStuntsPoints = GameController.singleton.levelScore.stunts;
		
		stunts.text = "Stunts Hit:";
		stuntsPoints.text = "+" + numStuntsPoints;
		
		// GRAFFITI		
		var numGraffitisPoints = GameController.singleton.levelScore.graffitis;
		
		graffitis.text = "Graffiti Sprayed:";
		graffitisPoints.text = "+" + numGraffitisPoints;
		
		// PERFECT LANDING
		var perfectLandingReward = 0;
		landing.text = "Normal Landing:";
		// Red is checked first, so if both flags are set the 8000 red bonus wins over the 4000
		// orange one. With neither flag set the bonus is 0.
		if (GameController.singleton.levelScore.redLanding)
		{
			perfectLandingReward = 8000;
			landing.text = "Landed in Red";
		}
		else if (GameController.singleton.levelScore.orangeLanding)
		{
			perfectLandingReward = 4000;
			landing.text = "Landed in Orange";
		}
		landingPoints.text = "+" + perfectLandingReward + " Bonus";
		
		
		// BONES
		var numRewindsPoints = GameController.singleton.levelScore.numRewinds * 250;
		
		if (checkpointLevelFlavor)
		{
			bones.text = "Rewinds (-250 each):";
			bonesPoints.text = "-" + numRewindsPoints;
		}
		else
		{
			bones.text = success ? "No Broken Bones:" : "All Bones Broken:";
			bonesPoints.text = success ? "+1000" : "100% PENALTY!";
		}
		
		// TOTAL
		var total = numKissesPoints + numHugsPoints + numPlatesPoints + perfectLandingReward + numGraffitisPoints + numSpectatorsPoints + numStuntsPoints;
		
		// A failure zeroes the total whatever was earned. On a normal level, 2 kisses (2000) + 3
		// hugs (300) + 1 spectator (600) + red landing (8000) + bones bonus (1000) gives 11900.
		if (checkpointLevelFlavor)
		{
			total = success ? (total - numRewindsPoints) : 0;
		}
		else
		{
			total = success ? (total + 1000) : 0; // no bones reward or NONE!
		}		

		// The rating ranges from 0 to 5.
		var rating = CalculateStarRating(GameController.singleton.level, total);
		score.text = "Score: " + total + " Points for a " + rating + "-Star Rating";
		
		// points_for_stars is indexed by the current rating, so entry n is the threshold for star
		// n+1. A 5-star result has no next entry and gets the fixed message instead.
		if (rating <= 4) {
			scoreDetails.text = "Get " + GameController.singleton.level.points_for_stars[rating] + " points to reach "
			+ (rating + 1) + (rating + 1 == 1 ? " star!" : " stars!");
		}
		else {
			scoreDetails.text = "5 Stars? You rock!";
		}
		
		// Wait a bit before playing the stars audio for dramatic effect!
		StartCoroutine(PlayStarsAudio(rating));
		
		// Holds the award for every level type, paid below as teeth or kneecaps. It is 250 for
		// matching the record, a share of the prize for a new record, and 0 otherwise.
		var windDownGainedTeeth = 0;
		
		// Only a win hides the retry and level-select buttons, and makes the continue button solid
		// and visible.
		if (success)
		{
			playAgainButton.active = false;
			selectAnotherButton.active = false;
			continueButton.collider.isTrigger = false;
			continueButton.renderer.enabled = true;
			
			PlayerPrefs.SetInt(PrefKeys.readyToSeeLsTut, 1);
		}
		
		// Without LevelData the star message, currency, lifetime totals, achievements and
		// leaderboard are all skipped; only the score text above is shown.
		if (GameController.LevelData == null)
			return;

		// Each branch picks the message for its level type. WindDown uses the kneecap word like
		// Awesome, and any other type leaves stars.text unchanged.
		if (rating == 0) // 0 stars
		{
			if (GameController.LevelData.levelType == LevelButtonData.LevelType.Normal)
			{
				stars.text = string.Format(achieveMoreStarsString, teethString);
			}
			else if (GameController.LevelData.levelType == LevelButtonData.LevelType.Awesome)
			{
				stars.text = string.Format(achieveMoreStarsString, kneecapsString);
			}
			// INCASE, SHOULDN'T HAPPEN
			else if (GameController.LevelData.levelType == LevelButtonData.LevelType.WindDown)
			{
				stars.text = string.Format(achieveMoreStarsString, kneecapsString);
			}
		}
		// Not a new star record
		else if (rating < GameController.LevelData.Stars)
		{
			if (GameController.LevelData.levelType == LevelButtonData.LevelType.Normal)
			{
				stars.text = string.Format(beatYourBestStarsString, GameController.LevelData.Stars.ToString(), teethString);
			}
			else if (GameController.LevelData.levelType == LevelButtonData.LevelType.Awesome)
			{
				stars.text = string.Format(beatYourBestStarsString, GameController.LevelData.Stars.ToString(), kneecapsString);
			}
			// INCASE, SHOULDN'T HAPPEN
			else if (GameController.LevelData.levelType == LevelButtonData.LevelType.WindDown)
			{
				stars.text = string.Format(beatYourBestStarsString, GameController.LevelData.Stars.ToString(), kneecapsString);
			}
		}
		// Matching your star record
		else if (rating == GameController.LevelData.Stars)
		{
			windDownGainedTeeth = 250;
			if (GameController.LevelData.levelType == LevelButtonData.LevelType.Normal)
			{
				stars.text = string.Format(matchedStarRecordString, teethString);
			}
			else if (GameController.LevelData.levelType == LevelButtonData.LevelType.Awesome)
			{
				stars.text = string.Format(matchedStarRecordString, kneecapsString);
			}
			// INCASE, SHOULDN'T HAPPEN
			else if (GameController.LevelData.levelType == LevelButtonData.LevelType.WindDown)
			{
				stars.text = string.Format(matchedStarRecordString, kneecapsString);
			}
		}
		// A new star record
		else
		{
			// The award is the newly gained share of five stars times the prize, truncated: with a
			// prize of 1000, going from 2 to 4 stars gives 2 × 1000 / 5 = 400. The record is
			// raised only after this, so the difference uses the old value.
			windDownGainedTeeth = (int)((rating - GameController.LevelData.Stars) * GameController.LevelData.prize / 5f);
			
			GameController.LevelData.Stars = rating;

			Debug.Log("GAINED TEETH: " + windDownGainedTeeth);

			if (GameController.LevelData.levelType == LevelButtonData.LevelType.Normal)
			{
				stars.text = string.Format(newStarsRecordString, windDownGainedTeeth.ToString(), teethString);
			}
			else if (GameController.LevelData.levelType == LevelButtonData.LevelType.Awesome)
			{
				stars.text = string.Format(newStarsRecordString, windDownGainedTeeth.ToString(), kneecapsString);
			}
			// INCASE, SHOULDN'T HAPPEN
			else if (GameController.LevelData.levelType == LevelButtonData.LevelType.WindDown)
			{
				stars.text = string.Format(newStarsRecordString, windDownGainedTeeth.ToString(), kneecapsString);
			}
		}
		
		Debug.Log("PLAYERDATA TEETH: " + PlayerData.Teeth);
		
		// Normal levels pay teeth; Awesome and WindDown levels pay kneecaps.
		if (GameController.LevelData.levelType == LevelButtonData.LevelType.Normal)
		{
			PlayerData.Teeth += windDownGainedTeeth;
		}
		else if (GameController.LevelData.levelType == LevelButtonData.LevelType.Awesome)
		{
			PlayerData.Kneecaps += windDownGainedTeeth;
		}
		// INCASE, SHOULDN'T HAPPEN
		else if (GameController.LevelData.levelType == LevelButtonData.LevelType.WindDown)
		{
			PlayerData.Kneecaps += windDownGainedTeeth;
		}
		
		Debug.Log("PLAYERDATA TEETH AFTER: " + PlayerData.Teeth);
		
		// Lifetime totals grow on every finished run that has LevelData, win or lose. A failed run
		// adds 0 points but still counts the jump, kisses, hugs and plates.
		PlayerData.TotalJumps += 1;
		PlayerData.TotalPoints += total;
		PlayerData.TotalKisses += numKisses;
		PlayerData.TotalHugs += numHugs;
		PlayerData.TotalPlates += numPlates;

		// Achievements checking.
		if (PlayerData.TotalPoints >= 999999)
		{
			Achievement.Singleton.EarnAchievement(AchievementTypes.achievement_points, 1);
		}

		if (PlayerData.TotalJumps >= 128)
		{
			Achievement.Singleton.EarnAchievement(AchievementTypes.achievement_128, 1);
		}

		if (PlayerData.TotalJumps >= 4096)
		{
			Achievement.Singleton.EarnAchievement(AchievementTypes.achievement_4096, 1);
		}

		if (PlayerData.TotalPlates >= 1000)
		{
			Achievement.Singleton.EarnAchievement(AchievementTypes.achievement_plates, 1);
		}

		if (PlayerData.TotalKisses >= 10000)
		{
			Achievement.Singleton.EarnAchievement(AchievementTypes.achievement_kisses, 1);
		}

		// Exactly 68 kisses in this single run, not a lifetime total.
		if (numKisses == 68)
		{
			Achievement.Singleton.EarnAchievement(AchievementTypes.achievement_68kisses, 1);
		}

		// fives
		var numFiveStarred = CalculateNumberOfFiveStarredNormalLevels();
		print("Num 5 starred: " + numFiveStarred);
		if (numFiveStarred >= 81)
		{
			Achievement.Singleton.EarnAchievement(AchievementTypes.achievement_fives, 1);
		}

		// allawesome
		var numAwesomeUnlocked = CalculateNumberOfAwesomeLevelsUnlocked();
		print("Num awesome levels unlocked: " + numAwesomeUnlocked);
		if (numAwesomeUnlocked >= 43)
		{
			Achievement.Singleton.EarnAchievement(AchievementTypes.achievement_allawesome, 1);
		}

		// Only wins on standalone builds post the total to the leaderboard, keyed by the level's
		// name.
		if (success && Utilities.platform == Platform.Standalone)
			SteamLinkHook.Instance.SetLeaderboardScore(GameController.LevelData.name, total);
	}

	IEnumerator PlayStarsAudio(int starRating)
	{
		// The clip is chosen by rating, so starRatingAudioClips needs an entry for each rating
		// from 0 through 5.
		yield return new WaitForSeconds(0.2f);

		AudioManager.Singleton.Play(starRatingAudioClips[starRating]);
	}

	int CalculateNumberOfFiveStarredNormalLevels()
	{
		var num = 0;

		// Counts level buttons of Normal type that hold at least five stars; other button types
		// are skipped.
		foreach (var lvlData in LevelGallery.levelButtonDataDictionary.Values)
		{
			if (lvlData.type == LevelButtonData.ButtonType.level &&
			    lvlData.levelType == LevelButtonData.LevelType.Normal &&
			    lvlData.Stars >= 5)
			{
				++num;
			}
		}

		return num;
	}

	int CalculateNumberOfAwesomeLevelsUnlocked()
	{
		var num = 0;
		
		foreach (var lvlData in LevelGallery.levelButtonDataDictionary.Values)
		{
			// Counts level buttons of Awesome type that are not locked.
			if (lvlData.type == LevelButtonData.ButtonType.level &&
			    lvlData.levelType == LevelButtonData.LevelType.Awesome &&
			    !lvlData.Locked)
			{
				++num;
			}
		}
		
		return num;
	}

	int CalculateStarRating(Level level, int score)
	{
		var pointsForStars = level.points_for_stars;
		var numStars = 0;
		
		// Counts how many of the first five thresholds the score meets, without needing them
		// sorted. With thresholds 1000, 3000, 6000, 10000 and 15000, a score of 7000 yields 3.
		// points_for_stars needs at least five entries.
		for (var i = 0; i < 5; i++)
		{
			if (score >= pointsForStars[i])
				numStars++;
		}

		return numStars;
	}
}
