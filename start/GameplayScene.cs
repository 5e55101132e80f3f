// Builds GameplayScene from the game's classes, wired as the scene would be: the main camera (PlayerCamera, the
// wind-blur and graffiti particle emitters, the look ball), Wind, the game music, the HUD and the four screens on
// the HUD camera far below the level, and the GameController, whose Awake spawns the level's map.
using System.Linq;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// HUD objects sit under the HUD camera at z about 10, in front of it, since Build.Camera makes
	/// cameras that look down +z.
	/// </summary>
	public static class GameplayScene
	{
		/// <summary>
		/// The main camera renders every layer but this one and the HUD camera only this one, so
		/// the two views never mix.
		/// </summary>
		const int Hud = Layers.hudLayer;

		public static void Build()
		{
			Start.Build.Add<GUIController>("GUIController");
			// The camera, Wind and the input come before the GameController, as spawning the map uses them
			Camera cam = Start.Build.Camera("Main Camera", Vector3.zero, ~(1 << Hud), "MainCamera");
			cam.gameObject.AddComponent<AudioListener>();
			cam.gameObject.AddComponent<BloomAndFlares>();
			cam.gameObject.AddComponent<NoiseEffect>();
			cam.gameObject.AddComponent<MotionBlur>().enabled = false;
			cam.gameObject.AddComponent<PlayerCamera>();
			// Both emitters are children 3 units ahead of the camera and tagged; the graffiti
			// particles start with emission off.
			Emitter("WindBlur", cam.transform, Tags.windBlur);
			Emitter("GraffitiParticles", cam.transform, Tags.graffitiParticle).emit = false;
			LookBall ball = Start.Build.Renderer("LookBall", cam.transform, Vector3.forward * 2).gameObject.AddComponent<LookBall>();
			// The ball's own material is its normal look and LookBallGraffiti the other, which
			// LookBall.GraffitiBall swaps between.
			ball.normalMat = ball.renderer.sharedMaterial;
			ball.graffitiMat = Start.Build.Material("LookBallGraffiti");

			Wind wind = Start.Build.Add<AudioSource>("Wind").gameObject.AddComponent<Wind>();
			wind.windClip = Start.Build.Clip("Wind");
			AudioSource musicSource = Start.Build.Add<AudioSource>("GameMusic");
			musicSource.loop = true;
			musicSource.playOnAwake = false;
			// GameMusic0 to GameMusic2, on a looping source that does not start by itself.
			musicSource.gameObject.AddComponent<GameMusic>().gameMusics = MapPrefabs.Clips("GameMusic", 3);

			Camera hudCam = Start.Build.Camera("HUDCamera", new Vector3(0, -10000, 0), 1 << Hud);
			Transform h = hudCam.transform;
			HUD hud = Start.Build.Add<HUD>("HUD", h);
			hud.eventText = Text("EventText", h, 0, 2);
			// The tap-to-jump button sits at (0, -1, 10) with its label one unit above it as a
			// child; the ring and the bad-angle graphic sit at z 10.1, just behind the button.
			TapToJumpScreen tap = Screen<TapToJumpScreen>("TapToJumpScreen", hudCam);
			tap.tapToJumpButtonGO = Start.Build.Button<Button>("tapToJump", "tapToJump", h, new Vector3(0, -1, 10), Hud).gameObject;
			Text("TapToJumpText", tap.tapToJumpButtonGO.transform, 0, 1, 0).text = "Click to jump";
			tap.tapToJumpRing = Start.Build.Renderer("TapToJumpRing", h, new Vector3(0, -1, 10.1f), Hud).gameObject;
			tap.badAngleGraphic = Start.Build.Renderer("BadAngle", h, new Vector3(0, 1, 10.1f), Hud).gameObject;

			GamePlayScreen play = Screen<GamePlayScreen>("GamePlayScreen", hudCam);
			// The parachute and graffiti icons and the acceleration feedback plane are children of
			// GamePlayUI, so they show and hide with it; the UI and the graffiti icon start
			// inactive.
			play.UI = Start.Build.Obj("GamePlayUI", h, Vector3.zero, Hud);
			hud.ParachuteObject = Start.Build.Renderer("ParachuteIcon", play.UI.transform, new Vector3(5, -3, 10), Hud).gameObject;
			hud.GraffitiObject = Start.Build.Renderer("GraffitiIcon", play.UI.transform, new Vector3(-5, -3, 10), Hud).gameObject;
			hud.GraffitiObject.SetActive(false);
			play.UI.SetActive(false);
			GameInput input = Start.Build.Add<GameInput>("GameInput");
			input.accelerationFeedbackPlaneTransform = Start.Build.Renderer("AccelerationFeedback", play.UI.transform, new Vector3(0, -3, 10), Hud).transform;

			GamePauseScreen pause = Screen<GamePauseScreen>("GamePauseScreen", hudCam);
			pause.gamePauseScreenParent = Start.Build.Obj("GamePauseUI", h);
			Transform p = pause.gamePauseScreenParent.transform;
			Text("PauseText", p, 0, 3).text = "Paused. Quit to the level select?";
			// Each button's action is its own name; x = i * 2 - 4 puts them at -4, -2, 0, 2 and 4,
			// so Normal sits at 2 and Invert at 4.
			string[] pauseActions = { "Yes", "No", "Restart", "Normal", "Invert" };
			for (int i = 0; i < pauseActions.Length; i++) Start.Build.Button<Button>(pauseActions[i], pauseActions[i], p, new Vector3(i * 2 - 4, 0, 10), Hud);
			// Each disabled plane sits at z 9.9, just in front of its Normal or Invert button.
			pause.normalInversionDisabledPlane = Start.Build.Renderer("NormalDisabled", p, new Vector3(2, 0, 9.9f), Hud).gameObject;
			pause.invertedInversionDisabledPlane = Start.Build.Renderer("InvertDisabled", p, new Vector3(4, 0, 9.9f), Hud).gameObject;
			pause.gamePauseScreenParent.SetActive(false);

			GameController controller = Start.Build.Add<GameController>("GameController");
			controller.protestorClips = MapPrefabs.Clips("Protestor", 3);
			controller.gamePauseScreen = pause;
			// The score manager shares the controller's object and gets twelve voice clips each
			// for the kiss and hug totals.
			LevelScoreManager scoreManager = controller.gameObject.AddComponent<LevelScoreManager>();
			scoreManager.kissesTotalVO = MapPrefabs.Clips("KissesTotal", 12);
			scoreManager.hugsTotalVO = MapPrefabs.Clips("HugsTotal", 12);
			// After the GameController: its Awake reads the spawned level
			controller.gameOverScreen = GameOver(hudCam);
		}

		/// <summary>
		/// The screen's parent hangs under the HUD camera and stays inactive until the screen is
		/// shown.
		/// </summary>
		static GameOverScreen GameOver(Camera hudCam)
		{
			GameOverScreen over = Screen<GameOverScreen>("GameOverScreen", hudCam);
			over.gameOverScreenParent = Start.Build.Obj("GameOverUI", hudCam.transform);
			Transform u = over.gameOverScreenParent.transform;
			over.header = Text("Header", u, 0, 4);
			string[] lines = { "Kisses", "Hugs", "Spectators", "Plates", "Stunts", "Graffitis", "Landing", "Bones" };
			// Each stat line gets a label at x -3 and a points text at x 3, from y 3 down by 0.5,
			// so Kisses sits at 3 and Bones at -0.5; SelectMany keeps label before points, so line
			// i owns texts[2i] and texts[2i+1].
			TextMesh[] texts = lines.SelectMany((l, i) => new[] { Text(l, u, -3, 3 - i * 0.5f), Text(l + "Points", u, 3, 3 - i * 0.5f) }).ToArray();
			over.kisses = texts[0]; over.kissesPoints = texts[1];
			over.hugs = texts[2]; over.hugsPoints = texts[3];
			over.spectators = texts[4]; over.spectatorsPoints = texts[5];
			over.plates = texts[6]; over.platesPoints = texts[7];
			over.stunts = texts[8]; over.stuntsPoints = texts[9];
			over.graffitis = texts[10]; over.graffitisPoints = texts[11];
			over.landing = texts[12]; over.landingPoints = texts[13];
			over.bones = texts[14]; over.bonesPoints = texts[15];
			// Each StatLine pairs the renderers of one line's two texts under that line's name.
			over.statLines = lines.Select((l, i) => new GameOverScreen.StatLine { name = l, renderers = new[] { texts[2 * i].renderer, texts[2 * i + 1].renderer } }).ToArray();
			// The score area sits below the lines: the score at y -1.5, its line at -1.7, the
			// details at -2 and the stars at -2.5.
			over.score = Text("Score", u, 0, -1.5f);
			over.scoreLineRenderer = Start.Build.Renderer("ScoreLine", u, new Vector3(0, -1.7f, 10), Hud);
			over.scoreDetails = Text("ScoreDetails", u, 0, -2);
			over.stars = Text("Stars", u, 0, -2.5f);
			over.playAgainButton = Start.Build.Button<Button>("PlayAgain", "PlayAgain", u, new Vector3(-3, -4, 10), Hud).gameObject;
			over.selectAnotherButton = Start.Build.Button<Button>("SelectAnother", "SelectAnother", u, new Vector3(3, -4, 10), Hud).gameObject;
			// Shown instead of the two after a success: it goes on to the level select
			over.continueButton = Start.Build.Button<Button>("Continue", "SelectAnother", u, new Vector3(0, -4, 10), Hud).gameObject;
			// Its renderer starts disabled, so Commands.Show leaves it out of the button list
			// until it is shown.
			over.continueButton.collider.isTrigger = true;
			over.continueButton.renderer.enabled = false;
			over.starRatingAudioClips = MapPrefabs.Clips("Stars", 6);
			over.lineClickClip = Start.Build.Clip("LineClick");
			over.gameOverScreenParent.SetActive(false);
			return over;
		}

		/// <summary>
		/// Every screen gets exactly this one camera and no lights; Commands.Click picks its camera
		/// from this list.
		/// </summary>
		static T Screen<T>(string name, Camera cam) where T : GameScreen
		{
			T screen = Start.Build.Add<T>(name);
			screen.cameras = new[] { cam };
			screen.lights = new Light[0];
			return screen;
		}

		static TextMesh Text(string name, Transform parent, float x, float y, float z = 10) { return Start.Build.Text(name, parent, new Vector3(x, y, z), "", Hud); }

		/// <summary>
		/// An emitter 3 units ahead of its parent, tagged, with a particle renderer whose material
		/// carries its name.
		/// </summary>
		static ParticleEmitter Emitter(string name, Transform parent, string tag)
		{
			GameObject g = Start.Build.Obj(name, parent, Vector3.forward * 3);
			g.tag = tag;
			g.AddComponent<ParticleRenderer>().sharedMaterial = Start.Build.Material(name);
			return g.AddComponent<ParticleEmitter>();
		}
	}
}
