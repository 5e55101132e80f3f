// Builds MenuScene from the game's classes, wired as the scene would be: the main, setup, graphics, choice,
// level select and loading screens, each with its camera and its buttons on a layer of its own, the three level
// galleries, the menu music, and the title replay playing its map behind the main screen.
using System.Linq;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// Each screen gets its own x position (main 5000, setup 5100, graphics 5200, choice 5300,
	/// loading 5400, title replay HUD 5500, level select 6000) and its own layer, so each camera
	/// sees only the objects of its own screen.
	/// </summary>
	public static class MenuScene
	{
		/// <summary>
		/// A screen's camera draws only 1 &lt;&lt; layer. For example, SetupLayer 12 gives mask
		/// 4096. The values must stay distinct and under 32, and 17 is skipped because
		/// ReplayScene.HudLayer uses it for the title replay's HUD.
		/// </summary>
		public const int MainLayer = 11, SetupLayer = 12, GraphicsLayer = 13, ChoiceLayer = 14, GalleryLayer = 15, HudLayer = 16, LoadingLayer = 18;

		/// <summary>
		/// Each screen is built on its own, and the cross links between screens are set only after
		/// all of them exist. MainMenu and the replay are added last, in that order.
		/// </summary>
		public static void Build()
		{
			Start.Build.Add<AudioManager>("AudioManager").initialObjectCount = 4;
			Start.Build.Add<GUIController>("GUIController");
			Start.Build.Add<GameInput>("GameInput");
			Start.Build.Add<Cheater>("Cheater");
			Overlays();
			MenuAudio audio = Start.Build.Add<MenuAudio>("MenuAudio");
			audio.menuMusicClip = Clip("MenuMusic");
			audio.levelSelectMusicClip = Clip("LevelSelectMusic");
			audio.DLCLevelSelectMusicClip = Clip("DLCLevelSelectMusic");
			audio.awesomeLevelSelectMusicClip = Clip("AwesomeLevelSelectMusic");
			audio.setupClip = Clip("Setup");
			audio.calnevexClip = Clip("Calnevex");
			// This looping source does not play on awake, so it stays silent until something plays
			// it. MenuAudio gets its GameObject, and so does every gallery through Gallery's
			// menuLSMusic, so all of them share this one source.
			AudioSource lsMusic = Start.Build.Add<AudioSource>("MenuLevelSelectMusic", audio.transform);
			lsMusic.loop = true;
			lsMusic.playOnAwake = false;
			audio.menuLevelSelectMusic = lsMusic.gameObject;
			audio.musicMaxVolume = 1f;

			MainScreen main = Screen<MainScreen>("MainScreen", 5000, MainLayer);
			// The index sets the height: y = 1.5 - i * 1.5, so LevelSelect sits at 1.5, Setup at
			// 0, CalnevexCAD at -1.5 and Quit at -3, all at x 0. Each name is both the button's
			// action and its object name.
			ScaleOnHoverButton[] mainButtons = new[] { "LevelSelect", "Setup", "CalnevexCAD", "Quit" }
				.Select((a, i) => Button<ScaleOnHoverButton>(a, main, MainLayer, 0, 1.5f - i * 1.5f)).ToArray();
			foreach (ScaleOnHoverButton b in mainButtons) b.hoverScale = Vector3.one * 1.2f;
			// The title sits at y 3.5, above the top button at 1.5, on the main layer so that only
			// the main camera draws it.
			TitleImageAnimation title = Start.Build.Renderer("TitleImage", main.transform, new Vector3(0, 3.5f, 10), MainLayer).gameObject.AddComponent<TitleImageAnimation>();
			title.gameObject.AddComponent<Animation>();
			title.waitDurationBeforeFadeIn = 1f;
			// Index 2 is CalnevexCAD only because of the order of the names array; reordering that
			// array hands the loader a different button.
			Start.Build.Add<CalnevexCADLoader>("CalnevexCADLoader").cadLoaderButton = mainButtons[2].gameObject;

			SetupScreen setup = Screen<SetupScreen>("SetupScreen", 5100, SetupLayer);
			// The value count sets how many materials the cube gets. Volume gets four, "volume 0"
			// to "volume 3". The options fill a grid: x -3, -1, 1, 3 at y 2, then tilt and the
			// three plain cubes at y 0.
			setup.volumeButton = Option("volume", 4, setup, SetupLayer, -3, 2);
			setup.musicButton = Option("music", 2, setup, SetupLayer, -1, 2);
			setup.mouseLookButton = Option("mouseLook", 2, setup, SetupLayer, 1, 2);
			setup.mouseSensitivityButton = Option("mouseSensitivity", 5, setup, SetupLayer, 3, 2);
			setup.tiltSensitivityButton = Option("tiltSensitivity", 5, setup, SetupLayer, -3, 0);
			Button<RotatingCubeButton>("graphics", setup, SetupLayer, -1, 0);
			Button<RotatingCubeButton>("resetProgress", setup, SetupLayer, 1, 0);
			Button<RotatingCubeButton>("restore", setup, SetupLayer, 3, 0);
			// Both back buttons set setupScreen; the level select's leave button keeps the
			// default.
			Button<LeaveButton>("backToMenu", setup, SetupLayer, 0, -3).setupScreen = true;
			setup.enterClip = Clip("SetupEnter");
			// The panel sits at z 9 and its text at 8.9, so the text is a little nearer the camera
			// and is drawn over the panel. Both start disabled.
			setup.messagePanelBackgroundRenderer = Hidden(Start.Build.Renderer("MessagePanel", setup.transform, new Vector3(0, 0, 9), SetupLayer));
			setup.messagePanelTextMesh = Start.Build.Text("MessagePanelText", setup.transform, new Vector3(0, 0, 8.9f), "", SetupLayer);
			Hidden(setup.messagePanelTextMesh.renderer);

			GraphicsScreen graphics = Screen<GraphicsScreen>("GraphicsScreen", 5200, GraphicsLayer);
			graphics.qualityButton = Option("quality", 6, graphics, GraphicsLayer, -1, 1);
			graphics.dofButton = Option("dof", 2, graphics, GraphicsLayer, 1, 1);
			Button<LeaveButton>("backToSetup", graphics, GraphicsLayer, 0, -3).setupScreen = true;
			graphics.enterClip = Clip("GraphicsEnter");
			Start.Build.Add<DOFSpecialCase>("DOFSpecialCase", graphics.transform).dofButton = graphics.dofButton.gameObject;

			// Only this screen passes MainCamera, so its single camera is tagged as the main one.
			// hudCam reuses that same camera, which Screen put at index 0.
			ChoiceScreen choice = Screen<ChoiceScreen>("ChoiceScreen", 5300, ChoiceLayer, "MainCamera");
			choice.hudCam = choice.cameras[0];
			// The two answer cubes sit at y -2, mirrored at x -1.5 and 1.5, below the description
			// at 1.5 and the teeth text at 3.5.
			choice.buttonOne = Button<RotatingCubeButton>("yes", choice, ChoiceLayer, -1.5f, -2);
			choice.buttonTwo = Button<RotatingCubeButton>("no", choice, ChoiceLayer, 1.5f, -2);
			choice.yesButtonMaterial = Start.Build.Material("yes");
			choice.noButtonMaterial = Start.Build.Material("no");
			choice.fineButtonMaterial = Start.Build.Material("fine");
			choice.descriptionTextMesh = Start.Build.Text("ChoiceText", choice.transform, new Vector3(0, 1.5f, 10), "", ChoiceLayer);
			choice.teethTextMesh = Start.Build.Text("ChoiceTeeth", choice.transform, new Vector3(0, 3.5f, 10), "", ChoiceLayer);
			choice.defaultButtonClip = Clip("Button");
			choice.cubeUnlockedClip = Clip("CubeUnlocked");
			choice.toiletFlushClip = Clip("ToiletFlush");
			choice.specialCaseTipAudio = Clip("SpecialCaseTip");

			// The loading screen gets only its screen object and camera, on layer 18.
			LoadingScreen loading = Screen<LoadingScreen>("LoadingScreen", 5400, LoadingLayer);
			LevelSelectScreen levelSelect = LevelSelect(audio);

			// These links are set here because every screen must exist before another one can
			// refer to it. Main reaches level select and setup; setup, choice and level select
			// each reach the screens they move on to.
			main.levelSelectScreen = levelSelect;
			main.setupScreen = setup;
			setup.menuScreen = main;
			setup.choiceScreen = choice;
			setup.graphicsScreen = graphics;
			graphics.setupScreen = setup;
			choice.levelSelectScreen = levelSelect;
			choice.loadingScreen = loading;
			choice.setupScreen = setup;
			levelSelect.mainScreen = main;
			levelSelect.choiceScreen = choice;
			levelSelect.loadingScreen = loading;

			// MainMenu comes after the screens and before the title replay, so its Start shows the first screen
			// once the screens have started and before the replay asks for the main camera.
			Start.Build.Add<MainMenu>("MainMenu");
			// The replay's HUD camera stands at x 5500, clear of the other screens. Its replay
			// camera becomes the main screen's background view.
			main.replayCamera = ReplayScene.Replay(5500).replayCam.camera;
		}

		/// <summary>The full-screen fade and the loading indicator every scene with screens holds.</summary>
		public static void Overlays()
		{
			// The fade object is built by hand with a GUITexture before FadePlane is added, so
			// FadePlane finds its texture already present.
			GameObject fade = Start.Build.Obj("FadePlane");
			fade.AddComponent<GUITexture>();
			fade.AddComponent<FadePlane>();
			LoadingIndicator indicator = Start.Build.Add<LoadingIndicator>("LoadingIndicator");
			// The indicator's texture stays disabled until the indicator shows it.
			indicator.indicatorTexture = indicator.gameObject.AddComponent<GUITexture>();
			indicator.indicatorTexture.enabled = false;
			indicator.fadeInSpeed = 1f;
		}

		/// <summary>
		/// The level select is placed apart from the other screens, at x 6000. Its HUD camera and
		/// its gallery camera see different layers, and the three galleries are stacked vertically
		/// around the same point.
		/// </summary>
		static LevelSelectScreen LevelSelect(MenuAudio audio)
		{
			Vector3 at = new Vector3(6000, 0, 0);
			LevelSelectScreen screen = Start.Build.Add<LevelSelectScreen>("LevelSelectScreen", null, at);
			// The HUD camera stands 500 units above the galleries and renders only HudLayer (mask
			// 65536). The gallery camera stands 10 units back, renders only GalleryLayer (mask
			// 32768) and is tagged MainCamera.
			Camera hudCam = Start.Build.Camera("LevelSelectHUDCam", at + new Vector3(0, 500, 0), 1 << HudLayer);
			Camera cam = Start.Build.Camera("LevelSelectCam", at + new Vector3(0, 0, -10), 1 << GalleryLayer, "MainCamera");
			cam.gameObject.AddComponent<Skybox>();
			LevelSelectCamera lsCam = cam.gameObject.AddComponent<LevelSelectCamera>();
			lsCam.scrollSlowDownFactor = 5f;
			lsCam.maximumVelocity = 50f;
			lsCam.allowedOffLimitDistance = 2f;
			lsCam.standaloneSwipeSpeed = 1000f;
			// The HUD camera comes first in the array, ahead of the gallery camera.
			screen.cameras = new[] { hudCam, cam };
			screen.lights = new Light[0];
			screen.hudCam = hudCam;
			screen.levelSelectCamera = lsCam;
			screen.skyboxMat = Start.Build.Material("LevelSelectSkybox");
			screen.skyboxFadeSpeed = 1f;
			screen.enterClip = Clip("LevelSelectEnter");
			screen.levelButtonSelectedClip = Clip("LevelButtonSelected");
			screen.radioCrackleClip = Clip("RadioCrackle");
			screen.radioNoiseClip = Clip("RadioNoise");
			screen.radioOffClip = Clip("RadioOff");
			// Each entry pairs a number with the clip of the same name, so Nebin(3) loads
			// "Nebin3". The normal list holds 3 and 6, and the awesome list holds 1.
			screen.nebinClips = new[] { Nebin(3), Nebin(6) };
			screen.awesomeNebinClips = new[] { Nebin(1) };

			// The HUD hangs under the HUD camera, so its texts at local z 10 stand 10 units in
			// front of that camera wherever it is.
			LevelSelectHUD hud = Start.Build.Add<LevelSelectHUD>("LevelSelectHUD", hudCam.transform);
			screen.levelSelectHUD = hud;
			Transform h = hud.transform;
			hud.levelNameTextMesh = Start.Build.Text("LevelName", h, new Vector3(-4, 4, 10), "", HudLayer);
			hud.levelDescriptionTextMesh = Start.Build.Text("LevelDescription", h, new Vector3(-4, 3, 10), "", HudLayer);
			hud.teethTextMesh = Start.Build.Text("Teeth", h, new Vector3(5, 4, 10), "", HudLayer);
			hud.actionTextMesh = Start.Build.Text("Action", h, new Vector3(4, -2, 10), "", HudLayer);
			hud.leaderboardTextMesh = Start.Build.Text("Leaderboard", h, new Vector3(-5, -1, 10), "", HudLayer);
			hud.tooltipTextMesh = Start.Build.Text("Tooltip", h, new Vector3(0, -4.5f, 10), "", HudLayer);
			hud.messagePanelBackgroundRenderer = Hidden(Start.Build.Renderer("MessagePanel", h, new Vector3(0, 0, 9), HudLayer));
			hud.messagePanelTextMesh = Start.Build.Text("MessagePanelText", h, new Vector3(0, 0, 8.9f), "", HudLayer);
			Hidden(hud.messagePanelTextMesh.renderer);
			// The arrows sit at y 4.5 and -3.5. Their renderers go to the HUD, which swaps the
			// four arrow materials below, and their colliders go to the screen.
			Button up = Start.Build.Button<Button>("switchGalleryUp", "switchGalleryUp", h, new Vector3(0, 4.5f, 10), HudLayer);
			Button down = Start.Build.Button<Button>("switchGalleryDown", "switchGalleryDown", h, new Vector3(0, -3.5f, 10), HudLayer);
			hud.upArrowRenderer = up.renderer;
			hud.downArrowRenderer = down.renderer;
			screen.upArrowCollider = up.GetComponent<BoxCollider>();
			screen.downArrowCollider = down.GetComponent<BoxCollider>();
			hud.upToDLC = Start.Build.Material("upToDLC");
			hud.downToAwesome = Start.Build.Material("downToAwesome");
			hud.upToNormal = Start.Build.Material("upToNormal");
			hud.downToNormal = Start.Build.Material("downToNormal");
			LevelSelectPlayButton play = Start.Build.Button<LevelSelectPlayButton>("play", "play", h, new Vector3(5, -3, 10), HudLayer);
			play.playTexture = Start.Build.Texture("play");
			play.unlockTexture = Start.Build.Texture("unlock");
			play.viewTexture = Start.Build.Texture("view");
			play.nooTexture = Start.Build.Texture("noo");
			play.buyTexture = Start.Build.Texture("buy");
			play.wooTexture = Start.Build.Texture("woo");
			play.normalColor = Color.white;
			play.hoverColor = Color.yellow;
			// The play button's collider is also stored on the HUD. Gallery finds the button
			// itself again by searching under the HUD.
			hud.playButtonCollider = play.GetComponent<Collider>();
			Start.Build.Button<LeaveButton>("leave", "leave", h, new Vector3(-6, -3, 10), HudLayer);
			// The restore button only shows in the DLC gallery on phones.
			hud.restoreTransactionsButton = Start.Build.Button<Button>("restoreTransactions", "restoreTransactions", h, new Vector3(-3, -3, 10), HudLayer).gameObject;
			hud.restoreTransactionsButton.SetActive(false);

			// Normal sits at the screen's point, awesome 12 units below at (6000, -12, 0) and DLC
			// 12 units above at (6000, 12, 0). This must come after the HUD and the camera are
			// stored on the screen, because Gallery reads both.
			screen.normalLevelGallery = Gallery<LevelGallery>("NormalLevelGallery", "normal", at, "LevelGalleryOrder", screen, audio);
			screen.awesomeLevelGallery = Gallery<AwesomeLevelGallery>("AwesomeLevelGallery", "awesome", at + Vector3.down * 12, "AwesomeLevelGalleryOrder", screen, audio);
			screen.dlcLevelGallery = Gallery<DLCLevelGallery>("DLCLevelGallery", "dlc", at + Vector3.up * 12, "DLCLevelPackData", screen, audio);
			// The links form a chain: DLC, then normal, then awesome. DLC has no gallery above it
			// and awesome none below, so those fields stay null.
			screen.normalLevelGallery.galleryAbove = screen.dlcLevelGallery;
			screen.normalLevelGallery.galleryBelow = screen.awesomeLevelGallery;
			screen.dlcLevelGallery.galleryBelow = screen.normalLevelGallery;
			screen.awesomeLevelGallery.galleryAbove = screen.normalLevelGallery;
			lsCam.normalLevelGalleryT = screen.normalLevelGallery.transform;
			// The chained assignment gives awesome and DLC the same background prefab; the normal
			// gallery gets none.
			screen.awesomeLevelGallery.galleryBackgroundPrefab = screen.dlcLevelGallery.galleryBackgroundPrefab = Load(Prefabs.GalleryBackground);
			screen.awesomeLevelGallery.dyingBirdPrefab = Load(Prefabs.DyingBird);
			screen.dlcLevelGallery.dlcLevelPackCardPrefab = Load(Prefabs.DLCCard);
			screen.dlcLevelGallery.dlcLevelButtonPrefab = Load(Prefabs.DLCLevelButton);
			screen.dlcLevelGallery.dlcCardMargin = 1f;
			screen.dlcLevelGallery.cashRegisterClip = Clip("CashRegister");
			return screen;
		}

		static T Gallery<T>(string name, string galleryName, Vector3 at, string order, LevelSelectScreen screen, MenuAudio audio) where T : LevelGallery
		{
			T g = Start.Build.Add<T>(name, null, at);
			g.galleryName = galleryName;
			// Both the full and the demo list read the same asset. The as cast yields null when
			// the resource is missing or is not text.
			g.galleryButtonsTextAsset = g.galleryButtonsDemoTextAsset = Resources.Load(order) as TextAsset;
			g.selectedButtonMoveForwardDistance = 1f;
			g.parabolaDepthDivider = 1f;
			// Buttons fade linearly from 1 at distance 0 to 0 at distance 1.2.
			g.fadeButtonCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1.2f, 0));
			g.selectedGlowPlane = Start.Build.Renderer("SelectedGlow", g.transform, Vector3.zero, GalleryLayer).transform;
			g.levelButtonPrefab = Load(Prefabs.LevelButton);
			g.levelButtonColumnPrefab = Load(Prefabs.Column);
			g.menuLSMusic = audio.menuLevelSelectMusic;
			g.lockedEnvMap = new Cubemap { name = "locked" };
			g.unlockedEnvMap = new Cubemap { name = "unlocked" };
			g.hoverEnvMap = new Cubemap { name = "hover" };
			g.lsTutPrefab = Load(Prefabs.LSTut);
			// Six sky textures are loaded by gallery name, "normalSky0" to "normalSky5" for the
			// normal gallery.
			g.skyboxTextures = Enumerable.Range(0, 6).Select(i => Start.Build.Texture(galleryName + "Sky" + i)).ToArray();
			g.wooshSound = Clip("Woosh");
			// This finds the play button built in LevelSelect, so that button must already exist
			// under the HUD.
			g.playButton = screen.levelSelectHUD.GetComponentInChildren<LevelSelectPlayButton>();
			g.levelSelectHUD = screen.levelSelectHUD;
			g.levelSelectCamera = screen.levelSelectCamera;
			return g;
		}

		/// <summary>A screen at x with its camera rendering (and letting clicks hit) its layer.</summary>
		static T Screen<T>(string name, float x, int layer, string tag = "Untagged") where T : GameScreen
		{
			// The camera stands at the screen's own point and is parented to it, so moving the
			// screen moves its camera too. Only objects on the given layer show in it.
			T screen = Start.Build.Add<T>(name, null, new Vector3(x, 0, 0));
			Camera cam = Start.Build.Camera(name + "Cam", new Vector3(x, 0, 0), 1 << layer, tag);
			cam.transform.parent = screen.transform;
			screen.cameras = new[] { cam };
			// Screens get no lights, only an empty array.
			screen.lights = new Light[0];
			return screen;
		}

		static T Button<T>(string action, GameScreen screen, int layer, float x, float y) where T : Button
		{
			// Every button stands at z 10, in front of its screen's camera, and uses its action as
			// its object name too.
			return Start.Build.Button<T>(action, action, screen.transform, new Vector3(x, y, 10), layer);
		}

		/// <summary>A settings cube with a material for each of the option's values.</summary>
		static RangedOptionRotatingCubeButton Option(string action, int values, GameScreen screen, int layer, float x, float y)
		{
			RangedOptionRotatingCubeButton cube = Button<RangedOptionRotatingCubeButton>(action, screen, layer, x, y);
			// The materials are named action, space, index: "quality 0" to "quality 5" for six
			// values.
			cube.materials = Enumerable.Range(0, values).Select(i => Start.Build.Material(action + " " + i)).ToArray();
			return cube;
		}

		static LevelSelectScreen.NebinClip Nebin(int number)
		{
			return new LevelSelectScreen.NebinClip { number = number, clip = Clip("Nebin" + number) };
		}

		/// <summary>
		/// Hidden returns the renderer it disables so a call can wrap the line that builds it.
		/// </summary>
		static Renderer Hidden(Renderer r) { r.enabled = false; return r; }
		static AudioClip Clip(string name) { return Start.Build.Clip(name); }
		/// <summary>
		/// The as cast gives null when the resource is not a GameObject.
		/// </summary>
		static GameObject Load(string path) { return Resources.Load(path) as GameObject; }
	}
}
