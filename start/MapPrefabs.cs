// Registers the prefabs the maps spawn, under the paths Prefabs/paths gives their object ids: the player, the
// structures, score plates, the decelerator plate, spectators, terrain, the light and sun, wind, the graffiti
// building, the crab platform, the power line, the teleports and the checkpoint. LevelSpawner turns each one -90
// degrees about x, so their boxes are cubes.
using System.Linq;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// Each path is registered with a factory that builds a new object every time it is called.
	/// </summary>
	public static class MapPrefabs
	{
		public static void Register()
		{
			Engine.RegisterPrefab("Prefabs/Player", Player);
			// Structures are box colliders 8 or 16 units a side with an Obstacle, so they can be
			// kissed and threaded.
			Engine.RegisterPrefab("Prefabs/Block", () => Structure("Block", 8));
			Engine.RegisterPrefab("Prefabs/BigBlock", () => Structure("BigBlock", 16));
			Engine.RegisterPrefab("Prefabs/GraffitiBuilding", () => Structure("GraffitiBuilding", 16));
			Engine.RegisterPrefab("Prefabs/crab_platform", () => Structure("crab_platform", 8));
			Engine.RegisterPrefab("Prefabs/Wind", () => Build.Obj("Wind"));
			// The six score plates share one builder with the plain Plate component and are listed
			// in PlateType order, from score250 to scoreFunky.
			foreach (string plate in new[] { "Plate250", "Plate500", "Plate750", "Plate1000", "Plate2000", "PlateFunky" })
				Engine.RegisterPrefab("Prefabs/" + plate, () => Plate<Plate>(plate));
			// Built like the score plates but carrying AcceleratorPlate, whose trigger changes the
			// player's drag instead of scoring.
			Engine.RegisterPrefab("Prefabs/DeceleratorPlate", () => Plate<AcceleratorPlate>("DeceleratorPlate"));
			Engine.RegisterPrefab("Prefabs/Spectators", Spectators);
			// Both terrains are bare TerrainCollider objects with no renderer.
			Engine.RegisterPrefab("Prefabs/BeachTerrain", () => Build.Add<TerrainCollider>("BeachTerrain").gameObject);
			Engine.RegisterPrefab("Prefabs/CityTerrain", () => Build.Add<TerrainCollider>("CityTerrain").gameObject);
			Engine.RegisterPrefab("Prefabs/PowerLine", () =>
			{
				PowerLines line = Build.Add<PowerLines>("PowerLine");
				// A trigger box 6 units a side, so the player passes through it instead of hitting
				// it.
				Trigger(line.gameObject.AddComponent<BoxCollider>()).size = Vector3.one * 6;
				line.powerLineClip = Build.Clip("PowerLine");
				return line.gameObject;
			});
			Engine.RegisterPrefab("Prefabs/TeleportEntrance", () => Teleport("TeleportEntrance", true));
			Engine.RegisterPrefab("Prefabs/TeleportExit", () => Teleport("TeleportExit", false));
			// Only the "checkpoint" tag marks this object; it has no component or collider.
			Engine.RegisterPrefab("Prefabs/Checkpoint", () => { GameObject g = Build.Obj("Checkpoint"); g.tag = "checkpoint"; return g; });
			Engine.RegisterPrefab("Prefabs/sun", () => Build.Add<SunScript>("sun").gameObject);
			Engine.RegisterPrefab("Prefabs/DirectionalLight", () => { Light l = Build.Add<Light>("DirectionalLight"); l.type = LightType.Directional; return l.gameObject; });
		}

		static GameObject Player()
		{
			// On the player layer, the one AcceleratorPlate.HandleTrigger checks for.
			GameObject g = Build.Obj("Player", null, Vector3.zero, Layers.playerLayer);
			g.AddComponent<Rigidbody>();
			g.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
			Player p = g.AddComponent<Player>();
			p.lateralForceOnGround = 20;
			p.lateralForceInAir = 800;
			p.lateralForceBoostFactor = 0.01f;
			// Matches AcceleratorPlate.mobileDragYInAir: the accelerator override is 0.024 × 0.25
			// = 0.006 and the decelerator's is 0.024 × 3 = 0.072.
			p.dragYInAir = 0.024f;
			p.dragXZInAir = 1.5f;
			p.dragOnGround = 5;
			p.deathTolerance = 15;
			p.bounceTolerance = 10;
			p.bodyHitClip = Build.Clip("BodyHit");
			p.gestureClip = Build.Clip("Gesture");
			p.graffitiSprayClip = Build.Clip("GraffitiSpray");
			p.pinballHits = Clips("PinballHit", 2);
			p.pinballHitsInvulnerability = Clips("PinballHitInvulnerable", 2);
			p.checkpointClip = Build.Clip("Checkpoint");
			p.checkpointRewindClip = Build.Clip("CheckpointRewind");
			p.screamClips = Clips("Scream", 3);
			// Assets of their own, as the prefab's fields point at other prefabs
			GraffitiDecal decal = Build.Add<Decal>("Graffiti").gameObject.AddComponent<GraffitiDecal>();
			decal.graffitiMats = new[] { Build.Material("Graffiti0"), Build.Material("Graffiti1") };
			// The decal object is a separate top-level object, not a child of the player, and so
			// is the wind particle below.
			p.graffitiObj = decal.gameObject;
			p.windParticle = Build.Add<ParticleEmitter>("WindParticle").gameObject;
			p.windParticle.AddComponent<WindParticle>();

			Parachute chute = g.AddComponent<Parachute>();
			// The parachute pivot sits two units above the player, and its canopy renderer starts
			// hidden.
			chute.parachuteT = Build.Obj("Parachute", g.transform, new Vector3(0, 2, 0)).transform;
			Build.Renderer("Canopy", chute.parachuteT, Vector3.zero).enabled = false;
			chute.parachuteFallSpeedSlowDownFactor = 3;
			chute.zRotBounds = 5;
			chute.camRollSpeed = 1;
			chute.parachuteOpenClip = Build.Clip("ParachuteOpen");
			chute.parachuteLoopClip = Build.Clip("ParachuteLoop");

			PlayerProximity proximity = g.AddComponent<PlayerProximity>();
			proximity.collect_1_kissClip = Build.Clip("Kiss");
			proximity.dangerUp_hugClip = Build.Clip("Hug");
			proximity.bearhugClip = Build.Clip("Bearhug");
			proximity.threadNeedleClip = Build.Clip("ThreadNeedle");
			return g;
		}

		/// <summary>A solid cube the player can kiss, hug and land on.</summary>
		static GameObject Structure(string name, float size)
		{
			GameObject g = Build.Renderer(name, null, Vector3.zero).gameObject;
			g.AddComponent<BoxCollider>().size = Vector3.one * size;
			g.AddComponent<Obstacle>();
			return g;
		}

		/// <summary>
		/// T picks Plate or AcceleratorPlate; every plate gets the same trigger, materials and
		/// clips.
		/// </summary>
		static GameObject Plate<T>(string name) where T : Plate
		{
			T plate = Build.Renderer(name, null, Vector3.zero).gameObject.AddComponent<T>();
			Trigger(plate.gameObject.AddComponent<BoxCollider>()).size = Vector3.one * 6;
			// Six materials, Plate250 to PlateFunky, in PlateType order, so a PlateType value
			// indexes them.
			plate.plateMaterials = new[] { "250", "500", "750", "1000", "2000", "Funky" }.Select(m => Build.Material("Plate" + m)).ToArray();
			plate.plateMaterialFix = Build.Material("PlateFix");
			plate.plateHitClips = Clips("PlateHit", 2);
			plate.plateHitClipsOnScoringPlateLevels = Clips("ScoringPlateHit", 2);
			return plate.gameObject;
		}

		/// <summary>
		/// Entrance and exit differ only in the entrance flag; both have a trigger sphere of radius
		/// 4.
		/// </summary>
		static GameObject Teleport(string name, bool entrance)
		{
			Teleport t = Build.Add<Teleport>(name);
			Trigger(t.gameObject.AddComponent<SphereCollider>()).radius = 4;
			t.entrance = entrance;
			t.teleportClip = Build.Clip("Teleport");
			return t.gameObject;
		}

		/// <summary>A crowd: five spectators, each jumping and with a face that animates when greeted.</summary>
		static GameObject Spectators()
		{
			Spectator s = Build.Renderer("Spectators", null, Vector3.zero).gameObject.AddComponent<Spectator>();
			for (int i = 0; i < Spectator.numSpectatorsPerInstance; i++)
			{
				// x = i - 2 centres the row on the crowd: with five spectators they sit at -2 to
				// 2.
				GameObject one = Build.Obj("Spectator" + i, s.transform, new Vector3(i - 2, 0, 0));
				one.AddComponent<Animation>();
				// Each face is a renderer one unit above its spectator, with an Animation of its
				// own.
				Build.Renderer("Face", one.transform, Vector3.up).gameObject.AddComponent<Animation>();
			}
			s.spectatorProtesterMat = Build.Material("Protester");
			s.badUpsetFaceMat = Build.Material("BadUpsetFace");
			s.goodUpsetFaceMat = Build.Material("GoodUpsetFace");
			s.goodHappyFaceMat = Build.Material("GoodHappyFace");
			s.activatedProtesterCharacterMat = Build.Material("ActivatedProtester");
			s.activatedFanCharacterMat = Build.Material("ActivatedFan");
			s.spectatorsTapped_inRangeClip = Build.Clip("SpectatorsInRange");
			s.spectatorWrong = Build.Clip("SpectatorWrong");
			s.fanSounds = Clips("Fan", 2);
			return s.gameObject;
		}

		/// <summary>
		/// Marks the collider as a trigger and returns it, so its size can be set in the same
		/// expression.
		/// </summary>
		static T Trigger<T>(T c) where T : Collider { c.isTrigger = true; return c; }
		/// <summary>
		/// Names run from name0 to name(count-1): Clips("Scream", 3) gives Scream0, Scream1 and
		/// Scream2, and a count of 0 gives an empty array.
		/// </summary>
		public static AudioClip[] Clips(string name, int count) { return Enumerable.Range(0, count).Select(i => Build.Clip(name + i)).ToArray(); }
	}
}
