// The game as a player plays it: a level played from the level select to the game over screen and
// back, a checkpoint level, the stunts that score, pause, an awesome cube's prize, custom maps and the level's music.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class GameplayTests
	{
		const string Plates = "Plates, Paint and Power Lines", Rewind = "Rewind Until It Works", Chimney = "Straight Down the Chimney";

		/// <summary>Boots the menu with these prefs lines (key, tab, value) and lets the input settle.</summary>
		static Session Menu(params string[] prefs)
		{
			string file = Path.GetTempFileName();
			File.WriteAllLines(file, prefs);
			Session s = new Session(prefsFile: file);
			s.Do("wait 0.5");
			return s;
		}

		/// <summary>Unlocks the cube, picks it in the level select (of the gallery below, for an awesome one) and plays it.</summary>
		static Session Play(string cube, string gallery = "wait 0")
		{
			Session s = Menu("unlocked" + cube + "\t1");
			s.Do("click LevelSelect", "wait 1.2", gallery, "wait 1.2", "click " + cube, "wait 0.5", "click play", "wait 2");
			return s;
		}

		/// <summary>Waits, as a player watching the fall, until the player is below the height or the jump is over.</summary>
		static void FallTo(Session s, float height)
		{
			for (int i = 0; i < 900 && Player.singleton.alive && Player.singleton.t.position.y > height; i++) s.Do("wait 0.05");
		}

		/// <summary>Opens the parachute at the height and lands; returns what the game over screen shows.</summary>
		static string Land(Session s, float height)
		{
			FallTo(s, height);
			s.Do("key Space");
			FallTo(s, -1);
			return s.Do("wait 1", "show");
		}

		/// <summary>Moves the mouse for a frame each way to turn the view to the yaw and pitch (degrees), as a player aims.</summary>
		static void Aim(Session s, float yaw, float pitch)
		{
			float x = Mathf.DeltaAngle(PlayerCamera.singleton.curRot.y, yaw) / 15, y = Mathf.DeltaAngle(pitch, PlayerCamera.singleton.curRot.x) / 15;
			s.Do("hold Mouse X " + x.ToString(CultureInfo.InvariantCulture), "release Mouse X", "hold Mouse Y " + y.ToString(CultureInfo.InvariantCulture), "release Mouse Y");
		}

		static LevelButtonData Cube(string name) { return LevelGallery.levelButtonDataDictionary[name]; }

		[Fact]
		public void ALandingScoresANewStarsRecordThatPaysTeethOnceAndContinuesToTheLevelSelect()
		{
			Session s = Play(Plates);
			Assert.Contains("screen: TapToJumpScreen", s.Do("wait 1", "show"));
			Assert.True(Player.singleton.t.position.y > 600);
			AudioSource music = GameMusic.singleton.audio;
			Assert.True(music.isPlaying);

			// One tap calibrates and jumps once; the air holds the fall back
			Assert.Single(Regex.Matches(s.Do("click tapToJump", "wait 0.5"), "newscreen: GamePlayScreen"));
			FallTo(s, 300);
			Assert.InRange(Player.singleton.rb.velocity.y, -30f, 0f);
			// The open parachute keeps the fall at its speed
			FallTo(s, 120);
			s.Do("key Space", "wait 2");
			Assert.Equal(Parachute.singleton.parachuteFallSpeed, Player.singleton.rb.velocity.y);
			FallTo(s, -1);
			string over = s.Do("wait 1", "show");
			Assert.Contains("screen: GameOverScreen", over);
			Assert.Contains("PlatesPoints: +8500", over);
			Assert.Contains("Kisses: 4 Structures Kissed:", over);
			Assert.Contains("Bones: No Broken Bones:", over);
			Assert.Contains("Score: Score: 14400 Points for a 3-Star Rating", over);
			Assert.Contains("ScoreDetails: Get 15000 points to reach 4 stars!", over);
			Assert.Contains("Stars: New stars record! You gain 300 teeth!", over);
			Assert.DoesNotContain("button PlayAgain", over);
			Assert.False(music.isPlaying);
			Assert.Equal(new[] { 300, 1, 3 }, new[] { PlayerData.Teeth, PlayerData.TotalJumps, Cube(Plates).Stars });

			string select = s.Do("click Continue", "wait 3", "show");
			Assert.Contains("screen: LevelSelectScreen", select);
			Assert.Contains("Your Record: 3 of 5 Stars", select);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void AHardHitBreaksAllBonesAndPlayAgainJumpsAgain()
		{
			Session s = Play(Plates);
			s.Do("click tapToJump", "wait 1", "hold MoveHorizontal 1", "wait 1", "release MoveHorizontal");
			Assert.True(Player.singleton.t.position.x > 2);
			FallTo(s, -1);
			string over = s.Do("wait 1", "show");
			Assert.Contains("Bones: All Bones Broken:", over);
			Assert.Contains("Score: Score: 0 Points for a 0-Star Rating", over);
			Assert.Contains("Stars: Achieve one or more stars to gain teeth.", over);
			Assert.Equal(0, PlayerData.Teeth);
			Assert.Contains("screen: TapToJumpScreen", s.Do("click PlayAgain", "wait 1", "show"));
			Assert.True(Player.singleton.alive);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void ACheckpointLevelRewindsInsteadOfDyingAndEachRewindCosts()
		{
			Session s = Play(Rewind);
			s.Do("click tapToJump");
			for (int i = 0; i < 600 && GameController.singleton.levelScore.numRewinds == 0; i++) s.Do("wait 0.05");
			Assert.Equal(GameController.GAME_STATE.PLAYING, GameController.singleton.state);
			Assert.True(Player.singleton.t.position.y > 100);
			Assert.Contains("EventText: Rewind!", s.Show());

			string over = Land(s, 140);
			Assert.Contains("Bones: Rewinds (-250 each):", over);
			Assert.Contains("BonesPoints: -250", over);
			Assert.Contains("screen: LevelSelectScreen", s.Do("key Escape", "wait 3", "show"));
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void PlatesStuntsTheGloveAndTheSprayCanScoreOnACustomMapWithAllItemsOn()
		{
			Session s = Menu("mouseSensitivityIndex\t2");
			s.Do("click CalnevexCAD", "wait 0.1", "gui plain.txt", "wait 2");
			Assert.Equal(Path.Combine(Application.dataPath, "Resources/Maps/plain.txt"), GameController.levelName);
			Assert.True(PlayerData.GloveEnabled && PlayerData.SprayCanEnabled && PlayerData.CaffeineEnabled);
			s.Do("click tapToJump");
			FallTo(s, 160);
			Assert.Equal(40f, Player.singleton.t.position.x, 1); // through the teleport
			Assert.Contains("EventText: Power line!", s.Show());
			s.Do("key LeftShift");
			Assert.Equal(0.5f, Time.timeScale);
			s.Do("key LeftShift");
			Assert.Equal(1f, Time.timeScale);

			// Face the graffiti building beside the fall and spray it on the way past, then greet the crowd below
			FallTo(s, 110);
			Aim(s, 0, 0);
			FallTo(s, 90);
			Assert.Contains("We're graffiting: GraffitiBuilding", s.Do("key G"));
			FallTo(s, 60);
			s.Do("key Space");
			FallTo(s, 8);
			s.Do(Object.FindObjectsOfType<Spectator>().Any(x => x.isFan) ? "key T" : "key F");
			FallTo(s, -1);
			string over = s.Do("wait 1", "show");
			Assert.Contains("PlatesPoints: +8500", over);
			Assert.Contains("GraffitisPoints: +5000", over);
			Assert.Matches("Spectators: (5|10)/10 Spectators Engaged:", over);
			Assert.Matches("Hugs: [1-9][0-9]* Hugs:", over);
			Assert.DoesNotContain("Stars:", over); // no cube to score
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void AnAwesomeCubePaysKneecaps()
		{
			Session s = Play(Chimney, "click switchGalleryDown");
			s.Do("click tapToJump");
			Assert.Contains("Stars: New stars record! You gain", Land(s, 100));
			Assert.Single(Regex.Matches(s.Log, "Proper landing! Nice!")); // the landing on the ground ends the jump once
			Assert.True(PlayerData.Kneecaps > 0);
			Assert.Equal(0, PlayerData.Teeth);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void PauseQuietsTheMusicSwitchesMouseLookResumesRestartsAndQuitsOnTheNewestMap()
		{
			Session s = Menu();
			string newest = Directory.GetFiles(Path.Combine(Application.dataPath, "Resources/Maps")).OrderByDescending(File.GetLastWriteTime).First();
			Assert.Contains("scene: GameplayScene", s.Do("key N", "wait 2", "show"));
			Assert.Equal(newest, GameController.levelName);
			Assert.True(PlayerData.GloveEnabled && PlayerData.SprayCanEnabled && PlayerData.CaffeineEnabled);
			s.Do("click tapToJump", "wait 1");
			AudioSource music = GameMusic.singleton.audio;
			Assert.Equal(1f, music.volume);

			Assert.Contains("screen: GamePauseScreen", s.Do("key Escape", "show"));
			Assert.Equal(0.33f, music.volume);
			Assert.Equal(0f, Time.timeScale);
			s.Do("click Invert");
			Assert.Equal(new[] { -1f, 0 }, new[] { Options.MouseLook.Value, PlayerPrefs.GetInt("mouseLookIndex") });
			s.Do("click Normal");
			Assert.Equal(1f, Options.MouseLook.Value);
			Assert.Contains("screen: GamePlayScreen", s.Do("click No", "show"));
			Assert.Equal(new[] { 1f, 1f }, new[] { music.volume, Time.timeScale });

			float height = Player.singleton.t.position.y;
			Assert.Contains("screen: TapToJumpScreen", s.Do("key Escape", "click Restart", "wait 1", "show"));
			Assert.True(Player.singleton.t.position.y > height);
			Assert.Contains("screen: LevelSelectScreen", s.Do("click tapToJump", "wait 1", "key Escape", "click Yes", "wait 3", "show"));
			Assert.Empty(Engine.errors);
		}
	}
}
