// Registers the prefabs the game loads with Resources.Load (the singletons' prefabs) and the menu scene's prefab
// fields (level cubes, columns, DLC cards, gallery backgrounds, the level-select tutorial).
using UnityEngine;

namespace Start
{
	/// <summary>
	/// Each prefab is registered as a path with a factory that builds the object from scratch.
	/// MenuScene loads the menu paths back through Resources.Load using these same constants.
	/// </summary>
	public static class Prefabs
	{
		/// <summary>
		/// These strings are the registration keys and the paths MenuScene loads, so changing one
		/// in a single place breaks the match.
		/// </summary>
		public const string LevelButton = "Menu/LevelButton", DLCLevelButton = "Menu/DLCLevelButton", Column = "Menu/LevelButtonColumn",
			DLCCard = "Menu/DLCLevelPackCard", GalleryBackground = "Menu/GalleryBackground", DyingBird = "Menu/DyingBird", LSTut = "Menu/LSTut";

		public static void Register()
		{
			// Map prefabs are registered first, before the singleton and menu prefabs below.
			MapPrefabs.Register();
			Engine.RegisterPrefab("Cursor", () => { Cursor c = Build.Add<Cursor>("Cursor"); c.visibleOnAwake = true; return c.gameObject; });
			Engine.RegisterPrefab("AchievementPrefab", () => Build.Add<Achievement>("Achievement").gameObject);
			Engine.RegisterPrefab("PostEffectsQualityManager", () => Build.Add<PostEffectsQualityManager>("PostEffectsQualityManager").gameObject);
			Engine.RegisterPrefab("SteamLeaderboardsInitializer", () => Build.Add<SteamLeaderboardsInitializer>("SteamLeaderboardsInitializer").gameObject);
			// Reader, spawner and LevelPrefabs share one GameObject, and the spawner points at the
			// LevelPrefabs component on that same object.
			Engine.RegisterPrefab("LevelReader", () =>
			{
				GameObject g = Build.Obj("LevelReader");
				g.AddComponent<LevelReader>();
				LevelSpawner spawner = g.AddComponent<LevelSpawner>();
				spawner.levelPrefabs = g.AddComponent<LevelPrefabs>();
				// The default block is a layer-0 box using the "DefaultBlock" material.
				spawner.tempDefaultPrefab = Block("DefaultBlock", 0);
				spawner.iOSSkyCubes = new int[0];
				return g;
			});
			Engine.RegisterPrefab(LevelButton, () => Cube<LevelButton>("LevelButton"));
			Engine.RegisterPrefab(DLCLevelButton, () => Cube<DLCLevelButton>("DLCLevelButton"));
			Engine.RegisterPrefab(Column, () =>
			{
				LevelButtonColumn column = Build.Add<LevelButtonColumn>("LevelButtonColumn");
				// The column number stands 3.5 units above the column and its arrow 3.5 below,
				// both on the gallery layer.
				column.columnNumberTextMesh = Build.Text("ColumnNumber", column.transform, new Vector3(0, 3.5f, 0), "", MenuScene.GalleryLayer);
				column.columnIndicatorArrowRenderer = Build.Renderer("ColumnArrow", column.transform, new Vector3(0, -3.5f, 0), MenuScene.GalleryLayer);
				return column.gameObject;
			});
			Engine.RegisterPrefab(DLCCard, () =>
			{
				// The card's collider is a 4 by 1 strip centred at y 2.5. On the 4 by 6 card,
				// which spans y -3 to 3, that strip covers y 2 to 3 along the top edge.
				DLCLevelPackCard card = Build.Button<DLCLevelPackCard>("DLCLevelPackCard", "", null, Vector3.zero, MenuScene.GalleryLayer);
				card.GetComponent<BoxCollider>().size = new Vector3(4, 1, 0.2f);
				card.GetComponent<BoxCollider>().center = new Vector3(0, 2.5f, 0);
				// The foreground at z 0.4 sits nearer the gallery camera, which stands at z -10,
				// than the background at 0.5.
				card.backgroundRenderer = Quad("Background", card.transform, new Vector3(0, 0, 0.5f), new Vector3(4, 6, 1));
				card.foregroundRenderer = Quad("Foreground", card.transform, new Vector3(0, 0, 0.4f), new Vector3(4, 6, 1));
				card.oversizedBGTexture = Build.Texture("OversizedCard");
				card.buttonsPlaces = new Transform[6];
				// i / 3 picks the column and i % 3 the row. For example, i = 4 gives x 0.8 and y
				// 0. The places are two columns at x ±0.8 and three rows at y 1.2, 0 and -1.2,
				// each 0.2 in front of the card.
				for (int i = 0; i < 6; i++) card.buttonsPlaces[i] = Build.Obj("Place" + i, card.transform, new Vector3(-0.8f + 1.6f * (i / 3), 1.2f - 1.2f * (i % 3), -0.2f)).transform;
				return card.gameObject;
			});
			Engine.RegisterPrefab(GalleryBackground, () =>
			{
				GameObject g = Build.Obj("GalleryBackground");
				Build.Add<ParticleEmitter>("Clouds", g.transform);
				return g;
			});
			// The dying bird is a box named "DyingBird" on layer 0, given a Rigidbody.
			Engine.RegisterPrefab(DyingBird, () => { GameObject g = Block("DyingBird", 0); g.AddComponent<Rigidbody>(); return g; });
			Engine.RegisterPrefab(LSTut, () => Build.Add<LSTut>("LSTut").gameObject);
		}

		/// <summary>A unit box with a collider and a renderer.</summary>
		public static GameObject Block(string name, int layer, Transform parent = null)
		{
			GameObject g = Build.Obj(name, parent, Vector3.zero, layer);
			g.AddComponent<BoxCollider>();
			// Each block's material shares its object's name.
			g.AddComponent<MeshRenderer>().sharedMaterial = Build.Material(name);
			return g;
		}

		static MeshRenderer Quad(string name, Transform parent, Vector3 position, Vector3 scale)
		{
			MeshRenderer r = Build.Renderer(name, parent, position, MenuScene.GalleryLayer);
			// Scale sets the quad's size; Quad always uses the gallery layer.
			r.transform.localScale = scale;
			return r;
		}

		// A level cube with its grey locked overlay.
		static GameObject Cube<T>(string name) where T : LevelButton
		{
			T cube = Build.Button<T>(name, "", null, Vector3.zero, MenuScene.GalleryLayer);
			// At z -0.51 the overlay sits just past -0.5, in front of the front face of a
			// unit-sized cube at the origin.
			cube.lockedOverlay = Quad("LockedOverlay", cube.transform, new Vector3(0, 0, -0.51f), Vector3.one).gameObject;
			return cube.gameObject;
		}
	}
}
