// Builds ReplayScene from the game's classes, wired as the scene would be: the replay camera that flies the
// recorded path over the replay's map, and the HUD camera with the replay's texts and an exit button.
using UnityEngine;

namespace Start
{
	public static class ReplayScene
	{
		public const int HudLayer = 17;

		public static void Build()
		{
			Start.Build.Add<GameInput>("GameInput");
			MenuScene.Overlays();
			LevelReplay replay = Replay(5500);
			Start.Build.Button<Button>("exit", "exit", replay.hudCam.transform, new Vector3(0, -4, 10), HudLayer);
		}

		/// <summary>A LevelReplay with its cameras, texts and effects; its HUD camera stands at x. The menu's
		/// title replay is one too.</summary>
		public static LevelReplay Replay(float x)
		{
			Camera cam = Start.Build.Camera("ReplayCam", Vector3.zero, 1, "MainCamera");
			NoiseEffect noise = cam.gameObject.AddComponent<NoiseEffect>();
			MotionBlur blur = cam.gameObject.AddComponent<MotionBlur>();
			Camera hudCam = Start.Build.Camera("ReplayHUDCam", new Vector3(x, 0, 0), 1 << HudLayer);
			Transform h = hudCam.transform;
			LevelReplay replay = Start.Build.Add<LevelReplay>("LevelReplay");
			replay.cameras = new[] { cam, hudCam };
			replay.lights = new Light[0];
			replay.replayCam = cam.gameObject.AddComponent<ReplayCamera>();
			replay.hudCam = hudCam;
			replay.popupTextMesh = Start.Build.Text("Popup", h, new Vector3(0, 3, 10), "", HudLayer);
			replay.minorTextMesh = Start.Build.Text("Minor", h, new Vector3(0, -2, 10), "", HudLayer);
			replay.tooltipTextMesh = Start.Build.Text("Tooltip", h, new Vector3(0, -3, 10), "", HudLayer);
			replay.caffeinePlaneRenderer = Start.Build.Renderer("CaffeinePlane", h, new Vector3(0, 0, 11), HudLayer);
			replay.lookBallRenderer = Start.Build.Renderer("LookBall", h, new Vector3(3, 0, 10), HudLayer);
			replay.lookBallNormalMat = Start.Build.Material("LookBallNormal");
			replay.lookBallGraffitiMat = Start.Build.Material("LookBallGraffiti");
			replay.motionBlur = blur;
			replay.noiseEffect = noise;
			replay.replayClips = new AudioClip[0];
			return replay;
		}
	}
}
