// The menu as a player uses it: the title, main menu, settings, graphics, progress reset and import,
// the level select and its galleries, unlocking, tips, replays, cheats and the menu music.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test boots the menu in a fresh Session, drives it with text commands, and checks the
	/// text that "show" prints, the game's static state and Engine.errors; the "wait" steps give
	/// screen changes (about 1.2 s) and scene loads time to finish before the next check.
	/// </summary>
	public class MenuTests
	{
		/// <summary>
		/// Plates is the cube to the right of the first one on the level select, locked at 150
		/// teeth; Default is that first cube, which a progress reset leaves unlocked.
		/// </summary>
		const string Plates = "Plates, Paint and Power Lines", Default = "An Auspicious Start to the Best Summer Ever";

		/// <summary>Boots the menu with these prefs lines (key, tab, value) in a folder of its own (the old save file
		/// goes beside the prefs) and lets the input settle.</summary>
		static Session Menu(params string[] prefs)
		{
			// Path.GetRandomFileName gives a new folder for each call, so prefs or a save file
			// from an earlier test never carry into this one.
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			// Each string becomes one prefs line, for example "playerTeeth\t300"; with no
			// arguments the file is written empty.
			File.WriteAllLines(Path.Combine(dir, "prefs.txt"), prefs);
			Session s = new Session(prefsFile: Path.Combine(dir, "prefs.txt"));
			s.Do("wait 0.5");
			return s;
		}

		/// <summary>
		/// Reads the live LevelButtonData for a cube by its full name, so asserts see what the menu
		/// holds after a click; a name that is not in the dictionary throws KeyNotFoundException.
		/// </summary>
		static LevelButtonData Cube(string name) { return LevelGallery.levelButtonDataDictionary[name]; }

		[Fact]
		public void StartShowsTheMainScreenWhileTheTitleReplayFliesOverItsMap()
		{
			Session s = Menu();
			Transform cam = GameObject.Find("ReplayCam").transform;
			// The replay camera is read before and after a 0.3 s wait: a changed position shows
			// the title replay is moving, and children under Level show its map was built.
			Vector3 before = cam.position;
			Assert.Contains("screen: MainScreen", s.Do("wait 0.3", "show"));
			Assert.True(cam.GetComponent<Camera>().enabled);
			Assert.NotEqual(before, cam.position);
			Assert.True(GameObject.Find("Level").transform.childCount > 0);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void MainMenuOpensLevelSelectSetupAndTheMapListAndQuits()
		{
			Session s = Menu();
			Assert.Contains("screen: LevelSelectScreen", s.Do("click LevelSelect", "wait 1.2", "show"));
			Assert.Contains("screen: SetupScreen", s.Do("click leave", "wait 1.2", "click Setup", "wait 1.2", "show"));
			// Clicking CalnevexCAD opens a GUI list of maps with a title.txt entry and Cancel, and
			// hides the button until Cancel closes the list.
			string list = s.Do("click backToMenu", "wait 1.2", "click CalnevexCAD", "wait 0.1", "show");
			Assert.Contains("gui ( ) title.txt", list);
			Assert.Contains("gui ( ) Cancel", list);
			Assert.DoesNotContain("button CalnevexCAD", list);
			string after = s.Do("gui Cancel", "wait 0.1", "show");
			Assert.DoesNotContain("gui ( ) Cancel", after);
			Assert.Contains("button CalnevexCAD", after);
			s.Do("click Quit");
			Assert.True(Engine.quitRequested);
			Assert.Empty(Engine.errors);

			// A second, fresh menu checks that Escape on the main screen also asks to quit.
			Menu().Do("key Escape");
			Assert.True(Engine.quitRequested);
		}

		[Fact]
		public void SettingsCubesCycleAndSurviveARestart()
		{
			Session s = Menu();
			// One click on each settings cube moves it one step; for volume that step reaches 0,
			// which AudioListener.volume shows at once.
			s.Do("click Setup", "wait 1.2", "click volume", "click music", "click mouseLook", "click mouseSensitivity", "click tiltSensitivity");
			Assert.Equal(0f, AudioListener.volume);
			Assert.Contains("screen: MainScreen", s.Do("key Escape", "wait 1.2", "show"));
			s.Do("quit");

			// AudioListener.volume is engine state outside the game's statics that Session resets,
			// so it is set back to 1 here; a 0 after the restart can then only come from the saved
			// prefs.
			AudioListener.volume = 1f;
			Session again = new Session(prefsFile: s.PrefsFile);
			string shown = again.Do("wait 0.5", "click Setup", "wait 1.2", "show");
			// Each cube's shown value after its one click: volume, music and mouseLook at 0,
			// mouseSensitivity at 1, tiltSensitivity at 3; the next assert checks the option
			// values these load as.
			foreach (string cube in new[] { "volume: volume 0", "music: music 0", "mouseLook: mouseLook 0", "mouseSensitivity: mouseSensitivity 1", "tiltSensitivity: tiltSensitivity 3" })
				Assert.Contains("button " + cube, shown);
			Assert.Equal(new[] { 0f, -1f, 0.5f, 1.5f }, new[] { AudioListener.volume, Options.MouseLook.Value, Options.MouseSensitivity.Value, Options.TiltSensitivity.Value });
			Assert.False(Options.MusicEnabled);
			Assert.Contains("screen: MainScreen", again.Do("click backToMenu", "wait 1.2", "show"));
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void GraphicsQualityAndDepthOfFieldCycleAndSurviveARestart()
		{
			Session s = Menu();
			s.Do("click Setup", "wait 1.2", "click graphics", "wait 1.2", "click quality", "click dof");
			Assert.Equal(QualityLevel.Beautiful, QualitySettings.currentLevel);
			Assert.Contains("screen: SetupScreen", s.Do("key Escape", "wait 1.2", "show"));
			s.Do("quit");

			Session again = new Session(prefsFile: s.PrefsFile);
			string shown = again.Do("wait 0.5", "click Setup", "wait 1.2", "click graphics", "wait 1.2", "show");
			// Beautiful, reached by one click, shows as quality 4 after the restart, and dof keeps
			// the value its one click gave it.
			Assert.Contains("button quality: quality 4", shown);
			Assert.Contains("button dof: dof 1", shown);
			// At the fastest quality there is no depth of field to set: its cube goes.
			Assert.DoesNotContain("button dof", again.Do("click quality", "click quality", "wait 0.1", "show"));
			Assert.Contains("screen: SetupScreen", again.Do("click backToSetup", "wait 1.2", "show"));
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void ResetProgressAsksThenResetsOrLeavesAsItWas()
		{
			// Prefs keys join a prefix to a cube's full name, so this player has 300 teeth and
			// Rewind Until It Works unlocked with 4 stars.
			Session s = Menu("playerTeeth\t300", "unlockedRewind Until It Works\t1", "starsRewind Until It Works\t4");
			Assert.Contains("Are you SURE you want to reset", s.Do("click Setup", "wait 1.2", "click resetProgress", "wait 1.2", "show"));
			Assert.Contains("screen: SetupScreen", s.Do("click no", "wait 1.2", "show"));
			// Answering no must leave the teeth at 300.
			Assert.Equal(300, PlayerData.Teeth);

			Assert.Contains("screen: SetupScreen", s.Do("click resetProgress", "wait 1.2", "click yes", "wait 1.2", "show"));
			Assert.Equal(0, PlayerData.Teeth);
			// Yes sets teeth, unlocks and stars back to zero, while the Default cube stays open.
			Assert.True(Cube("Rewind Until It Works").Locked);
			Assert.Equal(0, Cube("Rewind Until It Works").Stars);
			Assert.False(Cube(Default).Locked);
			Assert.Empty(Engine.errors);

			// Escape leaves the question unanswered: a later yes unlocks a cube and resets nothing.
			s = Menu("playerTeeth\t200", "unlockedRewind Until It Works\t1");
			Assert.Contains("screen: LevelSelectScreen", s.Do("click Setup", "wait 1.2", "click resetProgress", "wait 1.2", "key Escape", "wait 1.2", "show"));
			s.Do("key RightArrow", "click unlock", "wait 1.2", "click yes", "wait 0.3");
			// With 200 teeth, unlocking Plates for 150 leaves 50; a reset would have left 0, and
			// Rewind Until It Works would have been locked again.
			Assert.Equal(50, PlayerData.Teeth);
			Assert.False(Cube(Plates).Locked);
			Assert.False(Cube("Rewind Until It Works").Locked);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void ImportReadsTheOldSaveFileOrSaysThereIsNone()
		{
			Session s = Menu();
			Assert.Contains("Sorry, no save file found.", s.Do("click Setup", "wait 1.2", "click restore", "wait 1.2", "show"));
			Assert.Contains("screen: SetupScreen", s.Do("click fine", "wait 1.2", "show"));

			// The old save: 27 lines of totals, then 10 lines for each of 125 normal levels at x + 25 y of their indices.
			string[] save = Enumerable.Repeat("0", 27 + 1250).ToArray();
			save[0] = "500";     // teeth
			save[2] = "12";      // jumps
			save[5] = "3000";    // points
			save[6] = "7";       // kisses
			save[9] = "4";       // plates
			// A level at (x, y) starts at 27 + 10 × (x + 25 y): (1,0) starts at 37, with unlocked
			// on its first line and stars on the next (38), and (1,1) starts at 27 + 10 × 26 =
			// 287.
			save[27 + 10] = "1";          // Kissing Leads to Heavy Petting (1,0): unlocked, 3 stars
			save[27 + 11] = "3";
			save[27 + 260] = "1";         // Flip-It Glove (1,1): unlocked, which turns the glove on
			// The first restore ran before this file existed and reported no save; the second
			// finds it and asks before overriding.
			File.WriteAllLines(Utilities.SaveFilePath, save);
			Assert.Contains("Your teeth count will be overridden", s.Do("click restore", "wait 1.2", "show"));
			Assert.Contains("screen: SetupScreen", s.Do("click yes", "wait 1.2", "show"));
			Assert.Equal(new[] { 500, 12, 3000, 7, 4 }, new[] { PlayerData.Teeth, PlayerData.TotalJumps, PlayerData.TotalPoints, PlayerData.TotalKisses, PlayerData.TotalPlates });
			Assert.False(Cube("Kissing Leads to Heavy Petting").Locked);
			Assert.Equal(3, Cube("Kissing Leads to Heavy Petting").Stars);
			Assert.True(PlayerData.GloveEnabled);
			// A cube whose lines in the save are all 0 stays locked after the import.
			Assert.True(Cube(Plates).Locked);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void LevelSelectMovesByKeysAndClicksShowsTheCubeAndSwitchesGalleries()
		{
			const string hugs = "Do You Hug Your Mother With That Mouth";
			// Hugs is unlocked with 2 stars so its info shows a record; 120 teeth are fewer than
			// Plates' price of 150.
			Session s = Menu("playerTeeth\t120", "unlocked" + hugs + "\t1", "stars" + hugs + "\t2");
			string shown = s.Do("click LevelSelect", "wait 1.2", "show");
			// In show output " / " marks where a label's text wraps onto a new line.
			Assert.Contains("LevelName: An Auspicious Start to the Best  / Summer Ever", shown);
			Assert.Contains("Action: Hit VIEW to play this / amazing video", shown);
			Assert.Contains("Teeth: Teeth: 120", shown);
			shown = s.Do("key RightArrow", "show");
			Assert.Contains("LevelName: " + Plates, shown);
			Assert.Contains("Action: Hit UNLOCK to purchase / this level for 150 teeth.", shown);
			// Up from Plates moves to Excuse Me.
			Assert.Contains("LevelName: Excuse Me", s.Do("key UpArrow", "wait 1", "show"));

			// The score is set before the cube is clicked, so the board shown on selection
			// includes 4321.
			SteamLinkHook.Instance.SetLeaderboardScore(hugs, 4321);
			shown = s.Do("click " + hugs, "wait 0.5", "show");
			Assert.Contains("LevelDescription: Blocks on every side. Fall  / close to them for hugs.", shown);
			Assert.Contains("Action: Prize: 50 teeth per Star / Your Record: 2 of 5 Stars", shown);
			Assert.Contains(" - 4321 pts", shown);

			// Shift with an arrow switches galleries instead of cubes: up reaches the Harbor Pack
			// gallery, whose currency line reads kneecaps, and two steps down from it reach the
			// gallery holding An Extreme Jump.
			shown = s.Do("key LeftShift+UpArrow", "wait 1", "show");
			Assert.Contains("LevelName: Harbor Pack", shown);
			Assert.Contains("Teeth: Kneecaps: Zero!", shown);
			Assert.Contains("LevelName: An Extreme Jump", s.Do("key LeftShift+DownArrow", "wait 1", "key LeftShift+DownArrow", "wait 1", "show"));
			Assert.Contains("screen: MainScreen", s.Do("key Escape", "wait 1.2", "show"));
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void UnlockingWithEnoughTeethAsksSpendsThemAndLoadsTheLevel()
		{
			Session s = Menu("playerTeeth\t200");
			// 200 − 150 leaves 50 teeth after yes.
			Assert.Contains("Do you want to unlock this cube / for 150 teeth?", s.Do("click LevelSelect", "wait 1.2", "key RightArrow", "click unlock", "wait 1.2", "show"));
			s.Do("click yes", "wait 0.3");
			Assert.Equal(50, PlayerData.Teeth);
			Assert.False(Cube(Plates).Locked);
			Assert.Empty(Engine.errors);
			s.Do("wait 2");
			// About 2 s later the game scene is loaded, with this same cube as its level data.
			Assert.Equal(SceneNames.gameScene, Application.loadedLevelName);
			Assert.Same(Cube(Plates), GameController.LevelData);
		}

		[Fact]
		public void CubesThatCannotBeUnlockedSayWhy()
		{
			Session s = Menu("playerTeeth\t100");
			s.Do("click LevelSelect", "wait 1.2");
			// Each refusal gives its own reason: 100 teeth are too few for Plates, A Tall Drink of
			// Concrete has no unlocked neighbour, and the tutorial cube points to the tutorials.
			Assert.Contains("You are too poor to unlock this cube.", s.Do("click " + Plates, "wait 1", "key Return", "wait 1.2", "show"));
			Assert.Contains("You must unlock an adjacent level", s.Do("key Return", "wait 1.2", "click A Tall Drink of Concrete", "wait 1", "click unlock", "wait 1.2", "show"));
			Assert.Contains("Play through the tutorials, and", s.Do("click fine", "wait 1.2", "click This is How You Land Without Dying", "wait 1", "click unlock", "wait 1.2", "show"));
			// None of the refusals spends teeth or unlocks anything.
			Assert.Equal(100, PlayerData.Teeth);
			Assert.True(Cube("A Tall Drink of Concrete").Locked);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void TipCubesGiveARandomTipOrTheSpecialText()
		{
			Session s = Menu();
			// Excuse Me answers "noo" with its own special text.
			Assert.Contains("ChoiceText: Oh, that's quite juvenile.", s.Do("click LevelSelect", "wait 1.2", "click Excuse Me", "wait 1", "click noo", "wait 1.2", "show"));
			string shown = s.Do("click fine", "wait 1.2", "click Mystery Cube", "wait 1", "show");
			// The tip name is cut to 10 characters because long names wrap in the shown text; the
			// index is the one the Mystery Cube holds, so whatever tip was picked, the check
			// matches.
			Assert.Contains("LevelName: " + LevelGallery.randomTipNames[Cube("Mystery Cube").tipNameIndex].Substring(0, 10), shown);
			// After a random tip, "noo" gives a choice screen without the special text.
			shown = s.Do("click noo", "wait 1.2", "show");
			Assert.Contains("screen: ChoiceScreen", shown);
			Assert.DoesNotContain("juvenile", shown);
			Assert.Contains("button fine", shown);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void ReplaysPlayAndReturnTheTutorialOneUnlockingItsCubesAndSayingSo()
		{
			// Viewing the first cube's replay unlocks the two tutorial cubes while it plays, and
			// Escape returns to a choice screen that says so.
			Session s = Menu("unlockedFlip-It Glove\t1");
			s.Do("click LevelSelect", "wait 1.2", "click view", "wait 2");
			Assert.Equal(SceneNames.replayScene, Application.loadedLevelName);
			Assert.Contains("Tooltip: Depress ESC to exit.", s.Show());
			Assert.False(Cube("This is How You Land Without Dying").Locked);
			Assert.False(Cube("Tutorial: The KISS Stunt").Locked);
			string shown = s.Do("key Escape", "wait 1.5", "show");
			Assert.Contains("scene: MenuScene, screen: ChoiceScreen", shown);
			Assert.Contains("Two new tutorials and a playable level cube", shown);

			// An item's replay shows how the item works; a click goes straight back to the level select.
			shown = s.Do("click fine", "wait 1.2", "click Flip-It Glove", "wait 1", "click view", "wait 2", "show");
			Assert.Contains("Popup: During a jump, spectators light up when in range.", shown);
			Assert.Contains("scene: MenuScene, screen: LevelSelectScreen", s.Do("click exit", "wait 1.5", "show"));
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void CheatsUnlockTheSelectedCubeOrAll()
		{
			Session s = Menu();
			// "type" sends the cheat as keystrokes; the first cheat unlocks only the selected
			// cube, which then offers play.
			s.Do("click LevelSelect", "wait 1.2", "click A Tall Drink of Concrete", "wait 0.5", "type pitymemyqueen");
			Assert.False(Cube("A Tall Drink of Concrete").Locked);
			Assert.True(Cube("Rewind Until It Works").Locked);
			Assert.Contains("button play: play", s.Show());
			// The second cheat unlocks every cube in the normal gallery and also turns caffeine
			// on.
			s.Do("type pitythemmyqueen");
			Assert.All(LevelSelectScreen.instance.normalLevelGallery.levelButtons, b => Assert.False(b.Data.Locked));
			Assert.True(PlayerData.CaffeineEnabled);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void MenuMusicCrossFadesAndFollowsTheMusicSetting()
		{
			Session s = Menu();
			// Both sources are read once from this session's MenuAudio; after the restart
			// MenuAudio.instance is read again, since the new session boots its own.
			AudioSource title = MenuAudio.instance.menuMusic.source, levelSelect = MenuAudio.instance.levelSelectMusic.source;
			Assert.True(title.isPlaying);
			// The title track plays at full volume on the main screen; 2.5 s after entering the
			// level select it has faded to 0 and the level select track has risen to 1.
			Assert.Equal(1f, title.volume);
			s.Do("click LevelSelect", "wait 2.5");
			Assert.Equal(0f, title.volume);
			Assert.True(levelSelect.isPlaying);
			// Two-decimal precision lets a faded-in volume land just short of 1.
			Assert.Equal(1f, levelSelect.volume, 2);
			s.Do("click leave", "wait 2", "click Setup", "wait 1.2");
			Assert.Equal(1f, title.volume, 2);
			Assert.Equal(0f, levelSelect.volume);
			// Turning music off fades the title track to 0 within about 1.1 s, and the saved
			// setting keeps both tracks silent after a restart.
			s.Do("click music", "wait 1.1");
			Assert.Equal(0f, title.volume);
			s.Do("quit");

			new Session(prefsFile: s.PrefsFile).Do("wait 0.5", "click LevelSelect", "wait 1.5");
			Assert.Equal(0f, MenuAudio.instance.menuMusic.source.volume);
			Assert.Equal(0f, MenuAudio.instance.levelSelectMusic.source.volume);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void TheAwesomeGalleryUnlocksWithKneecapsAndIsRememberedAcrossARestart()
		{
			const string extreme = "An Extreme Jump for BASE Jumping Experts (Don't Say We Didn't Warn You)";
			Session s = Menu("playerKneecaps\t400", "playerTeeth\t500", "unlocked" + extreme + "\t1");
			// Shift+Down reaches the gallery after An Extreme Jump's, Down moves to a cube priced
			// in kneecaps, and that gallery switches the music clip to AwesomeLevelSelectMusic.
			string shown = s.Do("click LevelSelect", "wait 1.2", "key LeftShift+DownArrow", "wait 1", "key DownArrow", "click unlock", "wait 1.2", "show");
			Assert.Equal("AwesomeLevelSelectMusic", MenuAudio.instance.levelSelectMusic.source.clip.name);
			Assert.Contains("Do you want to unlock this cube / for 150 kneecaps?", shown);
			// Answering no leaves both counts as they were before the restart.
			s.Do("click no", "wait 1.2", "click leave", "wait 1.2", "quit");

			Session again = new Session(prefsFile: s.PrefsFile);
			new GameObject("awesomeGalleryBG"); // a background already in the scene serves the gallery
			// After the restart the level select opens on that gallery again, at Straight Down the
			// Chimney.
			Assert.Contains("LevelName: Straight Down the Chimney", again.Do("wait 0.5", "click LevelSelect", "wait 1.2", "show"));
			again.Do("click unlock", "wait 1.2", "click yes", "wait 0.3");
			// Yes spends 150 of the 400 kneecaps, leaving 250, and leaves the 500 teeth untouched.
			Assert.Equal(new[] { 250, 500 }, new[] { PlayerData.Kneecaps, PlayerData.Teeth });
			Assert.False(Cube("Straight Down the Chimney").Locked);
			Assert.Empty(Engine.errors);
		}
	}
}
