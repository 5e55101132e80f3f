/*
 * Turns a line-per-value map text into a Level with header settings and a list of LevelObject
 * entries, and resolves numeric object ids to prefabs in Resources. LevelReader gets the text from
 * a Resources TextAsset under Maps/ or from a file path, then ReadLevelFromText walks the lines
 * with one seek index whose order must match the file layout exactly. LevelPrefabs reads an
 * id:path table into a static dictionary that GetPrefab serves from. Both keep a static singleton
 * that survives scene loads.
 */
using UnityEngine;
using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;

#region Base Level Object model
[System.Serializable]
public class Level
{
	public int numTotalSpectators;
	public int levelStructureNumber;
	public int roundTimeLimit;
	public int roundScoreLimit;
	public int gravity;
	public Vector2 fogDistance;
	public Vector3 fogColor;
	public int playerIsUnlit;
	public int nebulaEffect;
	/// <summary>
	/// The reader keeps this between 1000 and 30000, using 15000 for anything below 1000.
	/// </summary>
	public int farClipPlaneDist;
	public int level_music_index;
	public int level_skycube_index;
	public int level_ambient_light;
	public int is_level_scoring_plate;
	public int map_version;
	public int is_demo_level;
	public int is_pinball_level;
	public int is_spectator_challenge_level;
	public int level_flavor;
	public int level_dlc;
	public int level_lighting_flags;
	public bool wind;
	public Vector3 windDir;

	/// <summary>
	/// Five star thresholds; the reader replaces any zero or unparsable entry with the matching
	/// default, so 0 in the third slot becomes 8000.
	/// </summary>
	public int[] points_for_stars = new int[5];
	public List<LevelObject> levelObjects;
	
	const int defaultObjectListSize = 50;
	
	public Level() {
		levelObjects = new List<LevelObject>(defaultObjectListSize);
	}
}

/// <summary>
/// One object parsed from the lines between an OBJ marker and the next END.
/// </summary>
[System.Serializable]
public class LevelObject
{
	public Vector3 originalRotation;
	public Quaternion rotation;
	public Vector3 originalPosition;
	public Vector3 position;
	
	public int skill10;
	public int skill12;
	public int skill11;	
	public string skill19;
	public string skill20;
	public int skill15;
	public int skill9;
	public int skill14;
	public int skill22;
	public bool skill_unkissable; // Note: not all bools are saved as "true" and "false"
	
	public Vector3 angularVelocity;
}
#endregion

#region Level Prefabs
/// <summary>
/// Serves prefabs by numeric id from an id:path table loaded from the Prefabs/paths text resource.
/// </summary>
public class LevelPrefabs: MonoBehaviour
{
	private const string prefabPath = "LevelReader";
	public const string assetPathsResourcesPath = "Prefabs/paths";
	
	/// <summary>
	/// Static, so one table is shared by every instance; null until LoadPrefabPaths runs from Awake
	/// or the first GetPrefab.
	/// </summary>
	private static Dictionary<int, string> prefabPaths;
	private static LevelPrefabs singleton;
	/// <summary>
	/// Returns the live instance, else searches the scene, else instantiates the LevelReader
	/// resource prefab and takes its LevelPrefabs component.
	/// </summary>
	public static LevelPrefabs Singleton
	{
		get
		{ 
			if (singleton == null) {
				singleton = FindObjectOfType(typeof(LevelPrefabs)) as LevelPrefabs;
				if (singleton == null)
					singleton = ((GameObject)Instantiate(Resources.Load(prefabPath) as GameObject)).GetComponent<LevelPrefabs>();
			}
			return singleton;	
		}
	}
	
	void Awake ()
	{
		// assume that there's only ever going to be one level prefab in the scene
		if(singleton == null)
		{
			singleton = this;
			DontDestroyOnLoad(gameObject);
		}	
		else if(singleton != this)
		{
			// Removes only this component, leaving the duplicate's GameObject in the scene.
			Destroy (this);
			return;
		}
		
		if(prefabPaths == null)
		{
			LoadPrefabPaths();	
		}
	}

	
	/// <summary>
	/// Each line is id:path; lines without a colon are skipped, and everything after the first
	/// colon is the path, so 12:Props/Crate maps 12 to Props/Crate.
	/// </summary>
	private void LoadPrefabPaths()
	{
		TextAsset asset = Resources.Load(assetPathsResourcesPath, typeof(TextAsset)) as TextAsset;
		
		string[] lines = asset.text.Split('\n');
		
		prefabPaths = new Dictionary<int, string>(lines.Length);
		
		for(int i = 0; i < lines.Length; i++)
		{
			// Put file data into dictionary
			int splitIndex = lines[i].IndexOf(':');
			if(splitIndex < 0)
				continue;
			// int.Parse throws on a non-numeric id, and Add below throws on a repeated one,
			// aborting the load with an exception.
			int id = int.Parse(lines[i].Substring(0, splitIndex));
			int nameStart = splitIndex + 1;
			string path = lines[i].Substring(nameStart, lines[i].Length - nameStart);
			prefabPaths.Add(id, path);
		}
	}
	
	void OnDestroy()
	{
		// Unreference self from static variable
		if(singleton == this)
			singleton = null;
	} 
	
	/// <summary>
	/// Loads the prefab from Resources on each call; an unknown id logs a warning and yields null.
	/// </summary>
	public GameObject GetPrefab(int id)
	{
		if(prefabPaths == null)
			LoadPrefabPaths();
		
		if(prefabPaths.ContainsKey(id))
		{
			return Resources.Load(prefabPaths[id], typeof(GameObject)) as GameObject;
		}
		else
		{
			Debug.LogWarning("MISSING id: " + id);
		}
		return null;
	}
}
#endregion

#region Level Reader
public class LevelReader : MonoBehaviour
{
	private const string mapsPath = "Maps/";
	private const string defaultMapFilename = "00 - Tutorial";
	private const string prefabPath = "LevelReader";
	
	private static LevelReader singleton;
	public static LevelReader Singleton
	{
		get
		{ 
			if (singleton == null) {
				singleton = FindObjectOfType(typeof(LevelReader)) as LevelReader;
				if (singleton == null)
					singleton = ((GameObject)Instantiate(Resources.Load(prefabPath) as GameObject)).GetComponent<LevelReader>();
			}
			return singleton;	
		}
	}
	
	void Awake ()
	{
		// assume that there's only ever going to be one level prefab in the scene
		if(singleton == null)
		{
			singleton = this;
			DontDestroyOnLoad(gameObject);
		}	
		else if(singleton != this)
		{
			Destroy (this);
			return;
		}	
	}
	
	void OnDestroy()
	{
		// Unreference self from static variable
		if(singleton == this)
			singleton = null;
	}
	
	/// <summary>
	/// Fallback star thresholds, doubling from 2000 to 32000, used for slots the map leaves at
	/// zero.
	/// </summary>
	private static readonly int[] defaultPointsForStarsValues = {2000, 4000, 8000, 16000, 32000};
	
	#region Reading Level File
	/// <summary>
	/// Loads Maps/&lt;filename&gt; as a TextAsset; logs an error and returns null when the resource
	/// is absent.
	/// </summary>
	public Level ReadLevelFromResources(string filename)
	{
		string file = mapsPath + filename;		
		TextAsset level = Resources.Load(file) as TextAsset;
		if(level == null)
		{
			Debug.LogError("TextAsset could not be found at path " + file);
			return null;
		}
		return ReadLevelFromText(level.text);
	}
	
	/// <summary>
	/// Reads from a file-system path rather than Resources; a missing file logs an error and
	/// returns null, and the reader is disposed after ReadToEnd.
	/// </summary>
	public Level ReadLevelCalnevex(string filename)
	{
		string file = filename;		
		StreamReader level = File.Exists(file) ? File.OpenText(file) : null;
		if(level == null)
		{
			Debug.LogError("File couldnt be loaded (calnevex), at path " + file);
			return null;
		}
		using(level)
			return ReadLevelFromText(level.ReadToEnd());
	}		
	#endregion
	
	#region 1.0
	/// <summary>
	/// Fields are positional: each ++seek consumes the next line, so adding or removing a read
	/// shifts every later value. A failed int or float parse leaves the field at 0.
	/// </summary>
	public Level ReadLevelFromText(string levelText)
	{
		string[] lines = levelText.Split("\n"[0]);
		
		Level level = new Level();
		
		int seek = -1;
		
		int.TryParse(lines[++seek], out level.levelStructureNumber);
		int.TryParse(lines[++seek], out level.roundTimeLimit);
		int.TryParse(lines[++seek], out level.roundScoreLimit);
		int.TryParse(lines[++seek], out level.gravity);

		float fogStart, fogEnd;
		float.TryParse(lines[++seek], NumberStyles.Float, CultureInfo.InvariantCulture, out fogStart);
		float.TryParse(lines[++seek], NumberStyles.Float, CultureInfo.InvariantCulture, out fogEnd);		
		level.fogDistance = new Vector2(fogStart, fogEnd);

		float r, g, b;
		float.TryParse(lines[++seek], NumberStyles.Float, CultureInfo.InvariantCulture, out r);
		float.TryParse(lines[++seek], NumberStyles.Float, CultureInfo.InvariantCulture, out g);
		float.TryParse(lines[++seek], NumberStyles.Float, CultureInfo.InvariantCulture, out b);
		level.fogColor = new Vector3(r, g, b);

		int.TryParse(lines[++seek], out level.playerIsUnlit);
		int.TryParse(lines[++seek], out level.nebulaEffect);
		int.TryParse(lines[++seek], out level.farClipPlaneDist);
		// Trace: a missing or 0 distance becomes 15000, 800 also becomes 15000, 45000 becomes
		// 30000.
		if(level.farClipPlaneDist < 1000)
			level.farClipPlaneDist = 15000;
		if(level.farClipPlaneDist > 30000)
			level.farClipPlaneDist = 30000;
		
		string musicIndexString = lines[++seek];
		int.TryParse(musicIndexString, out level.level_music_index);
		// Skips the line after the music index without reading it.
		seek++;
		
		// These are not important to the tweaker because they play on "Awake" every map load.
		int.TryParse(lines[++seek], out level.level_skycube_index);
		int.TryParse(lines[++seek], out level.level_ambient_light);
		// Out-of-range values are clamped, so 200 becomes 127 and -5 becomes 0.
		level.level_ambient_light = Mathf.Clamp(level.level_ambient_light, 0, 127);

		 int.TryParse(lines[++seek], out level.is_level_scoring_plate);
		 
		 int.TryParse(lines[++seek], out level.map_version);
		
		for (int i = 0; i < 5; ++i) {
			int v = 0;
			int.TryParse(lines[++seek], out v);
			if (v == 0)
				v = defaultPointsForStarsValues[i];
			level.points_for_stars[i] = v;
		}
		
		int.TryParse(lines[++seek], out level.is_demo_level);
		int.TryParse(lines[++seek], out level.is_pinball_level);
		int.TryParse(lines[++seek], out level.is_spectator_challenge_level);
		int.TryParse(lines[++seek], out level.level_flavor);
		int.TryParse(lines[++seek], out level.level_dlc);
		int.TryParse(lines[++seek], out level.level_lighting_flags);
				
		// After the last flag seek sits at index 28; jumping 34 lines puts it at 62, so object
		// scanning begins at line index 63.
		seek+= 34; // Skip meatspace levels for now.
		
		while(seek < lines.Length - 1)
		{
			if(lines[++seek] == "OBJ")
			{
				// An object block is 19 positional lines: rotation, position, three ints, two raw
				// strings, four ints, a bool and angular velocity.
				LevelObject obj = new LevelObject();

				float.TryParse(lines[++seek], NumberStyles.Float, CultureInfo.InvariantCulture, out r);
				float.TryParse(lines[++seek], NumberStyles.Float, CultureInfo.InvariantCulture, out g);
				float.TryParse(lines[++seek], NumberStyles.Float, CultureInfo.InvariantCulture, out b);				
				obj.originalRotation = new Vector3(r, g, b);
				obj.rotation = Utilities.ConvertRotation(obj.originalRotation);
				
				float.TryParse(lines[++seek], NumberStyles.Float, CultureInfo.InvariantCulture, out r);
				float.TryParse(lines[++seek], NumberStyles.Float, CultureInfo.InvariantCulture, out g);
				float.TryParse(lines[++seek], NumberStyles.Float, CultureInfo.InvariantCulture, out b);
				obj.originalPosition = new Vector3(r,g,b);
				obj.position = Utilities.ConvertPosition(obj.originalPosition) / 32;
				
				int.TryParse(lines[++seek], out obj.skill10);
				int.TryParse(lines[++seek], out obj.skill12);
				int.TryParse(lines[++seek], out obj.skill11);
				
				obj.skill19 = lines[++seek];
				obj.skill20 = lines[++seek];
				
				int.TryParse(lines[++seek], out obj.skill15);
				int.TryParse(lines[++seek], out obj.skill9);
				int.TryParse(lines[++seek], out obj.skill14);
				int.TryParse(lines[++seek], out obj.skill22);

				// bool.TryParse accepts only true or false, ignoring case; any other text, such as
				// 1, leaves the flag false.
				bool.TryParse(lines[++seek], out obj.skill_unkissable);
				
				float.TryParse(lines[++seek], NumberStyles.Float, CultureInfo.InvariantCulture, out r);
				float.TryParse(lines[++seek], NumberStyles.Float, CultureInfo.InvariantCulture, out g);
				float.TryParse(lines[++seek], NumberStyles.Float, CultureInfo.InvariantCulture, out b);
				obj.angularVelocity = new Vector3(r,g,b);
					
				// Discards further lines up to the END marker, so extra fields in a block are
				// ignored.
				while(seek < lines.Length && lines[++seek] != "END")
				{
				}
				
				level.levelObjects.Add(obj);
			}
		}
		
		return level;
	}
	#endregion 1.0
}
#endregion
