/*
 * Scans every map text asset under the Maps resources for objects whose ID is listed in objectIDs
 * and logs each map where one appears. Awake starts one coroutine per map. Each coroutine parses
 * the header into a Level and records its skycube index, then walks the object blocks at one line
 * per frame. When a coroutine finishes, it increments processedMapsCount. ReadLevel, ReadObjects
 * and the small reader helpers parse the same kind of data from a TextReader instead of a line
 * array.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class LevelSearcher : MonoBehaviour 
{
	private const string mapsPath = "Maps/";
	private const string defaultMapFilename = "00 - Ichiro";

	/// <summary>
	/// IDs to search for; each one is compared with an object's skill12 value.
	/// </summary>
	public int[] objectIDs;
	private List<string> searchResults;
	private Object[] mapAssets;

	/// <summary>
	/// Incremented as each map coroutine finishes; the completion message logs when it equals the
	/// number of loaded maps.
	/// </summary>
	public int processedMapsCount = 0;

	/// <summary>
	/// One skycube index per map, with duplicates kept.
	/// </summary>
	List<int> skycubesused = new List<int>();

	void Awake() 
	{
		mapAssets = Resources.LoadAll("Maps", typeof(TextAsset));

		foreach (TextAsset textAsset in mapAssets)
		{
			// StartCoroutine runs each coroutine synchronously up to its first yield, and the
			// skycube Add comes before that yield, so the list already holds one entry per map
			// when it is sorted below.
			StartCoroutine(SearchTextAsset(textAsset));
		}

		skycubesused.Sort();

		foreach (int f in skycubesused)
		{
			print(f);
		}
	}

	IEnumerator SearchTextAsset(TextAsset mapTextAsset)
	{
		string currentMapName = mapTextAsset.name;

		string[] lines = mapTextAsset.text.Split('\n');

		Level level = new Level();

		int lineIndex = -1;

		// TryParse leaves 0 on failure, so a malformed header value becomes 0; a file shorter than
		// the header throws an index error instead.
		int.TryParse(lines[++lineIndex], out level.levelStructureNumber);

		int.TryParse(lines[++lineIndex], out level.roundTimeLimit);

		int.TryParse(lines[++lineIndex], out level.roundScoreLimit);

		int.TryParse(lines[++lineIndex], out level.gravity);

		// fogx and fogy are reused: first as the two fog distances, then together with fogz as the
		// fog colour.
		float fogx;
		float.TryParse(lines[++lineIndex], out fogx);

		float fogy;
		float.TryParse(lines[++lineIndex], out fogy);

		level.fogDistance =  new Vector2(fogx, fogy);

		float.TryParse(lines[++lineIndex], out fogx);

		float.TryParse(lines[++lineIndex], out fogy);

		float fogz;
		float.TryParse(lines[++lineIndex], out fogz);

		level.fogColor = new Vector3(fogx, fogy, fogz);

		int.TryParse(lines[++lineIndex], out level.playerIsUnlit);

		int.TryParse(lines[++lineIndex], out level.nebulaEffect);

		int.TryParse(lines[++lineIndex], out level.farClipPlaneDist);
		
		// Values below 1000, including a failed parse that gives 0, become 15000.
		if (level.farClipPlaneDist < 1000) 
		{
			level.farClipPlaneDist = 15000;
		}
		string levelMusicIndex = lines[++lineIndex];
		
		int.TryParse(levelMusicIndex, out level.level_music_index);

		// One header line after the music index is skipped unread.
		++lineIndex;

		int.TryParse(lines[++lineIndex], out level.level_skycube_index);

		int.TryParse(lines[++lineIndex], out level.level_ambient_light);
		
		// Ambient light is clamped to 0–127, e.g. 200 becomes 127 and -5 becomes 0.
		level.level_ambient_light = Mathf.Clamp(level.level_ambient_light, 0, 127);

		int.TryParse(lines[++lineIndex], out level.is_level_scoring_plate);

		int.TryParse(lines[++lineIndex], out level.map_version);

		int unknown;

		// Five header values are parsed into a throwaway variable and discarded.
		for (int i = 0; i < 5; i++) 
		{
			int.TryParse(lines[++lineIndex], out unknown);
		}

		int.TryParse(lines[++lineIndex], out level.is_demo_level);

		int.TryParse(lines[++lineIndex], out level.is_pinball_level);

		int.TryParse(lines[++lineIndex], out level.is_spectator_challenge_level);

		int.TryParse(lines[++lineIndex], out level.level_flavor);

		int.TryParse(lines[++lineIndex], out level.level_dlc);

		int.TryParse(lines[++lineIndex], out level.level_lighting_flags);

		// Jumps past 34 more header lines before object scanning begins.
		lineIndex += 34;

		skycubesused.Add(level.level_skycube_index);

		// Each pass reads at least one line and yields once, so scanning moves one line per frame,
		// and a whole OBJ block is consumed within a single frame.
		while (lineIndex < lines.Length - 1)
		{
			// An OBJ line is followed by 19 fixed value lines: rotation, position, ten skill
			// values and angular velocity.
			if(lines[++lineIndex] == "OBJ")
			{
				LevelObject levelObject = new LevelObject();
				
				float rotx, roty, rotz;
				float.TryParse(lines[++lineIndex], out rotx);
				float.TryParse(lines[++lineIndex], out roty);
				float.TryParse(lines[++lineIndex], out rotz);
				levelObject.originalRotation = new Vector3(rotx, roty, rotz);
				levelObject.rotation = Utilities.ConvertRotation(levelObject.originalRotation);

				// Position
				float posx, posy, posz;
				float.TryParse(lines[++lineIndex], out posx);
				float.TryParse(lines[++lineIndex], out posy);
				float.TryParse(lines[++lineIndex], out posz);
				levelObject.originalPosition = new Vector3(posx, posy, posz);
				// Converted positions are divided by 32, e.g. a converted (320, 0, 64) becomes
				// (10, 0, 2).
				levelObject.position = Utilities.ConvertPosition(levelObject.originalPosition) / 32f;

				#region Not Relevant
				int.TryParse(lines[++lineIndex], out levelObject.skill10);

				int.TryParse(lines[++lineIndex], out levelObject.skill12);
				
				int.TryParse(lines[++lineIndex], out levelObject.skill11);

				levelObject.skill19 = lines[++lineIndex];

				levelObject.skill20 = lines[++lineIndex];
				
				int.TryParse(lines[++lineIndex], out levelObject.skill15);
				
				int.TryParse(lines[++lineIndex], out levelObject.skill9);

                int.TryParse(lines[++lineIndex], out levelObject.skill14);

                int.TryParse (lines[++lineIndex], out levelObject.skill22);

                bool.TryParse (lines[++lineIndex], out levelObject.skill_unkissable);


				// Angular Velocity
				float angx, angy, angz;
				float.TryParse(lines[++lineIndex], out angx);
				float.TryParse(lines[++lineIndex], out angy);
				float.TryParse(lines[++lineIndex], out angz);
                levelObject.angularVelocity = new Vector3(angx, angy, angz);
				#endregion
				
				for (int i = 0; i < objectIDs.Length; i++) 
				{
					int objectID = objectIDs[i];
					
					// Matching uses skill12 only; each listed ID that matches logs once, with the
					// map name.
					if (levelObject.skill12 == objectID) 
					{
						Debug.Log("ID " + objectID + " found in map: "  + currentMapName);
					}
				}

				// Skips the rest of the block through its END line.
				while (lineIndex < lines.Length && lines[++lineIndex] != "END")
				{
					
				}
			}

			yield return null;
		}

		// Runs once per map after its last line, so the coroutine that finishes last logs
		// completion.
		processedMapsCount++;
		if (processedMapsCount == mapAssets.Length) {
			Debug.Log("====== COMPLETED FILE READS ========");
		}
	}

	/// <summary>
	/// Reads the header fields in order from a TextReader, reading fog distance and colour through
	/// the integer vector helpers, then skips 36 lines.
	/// </summary>
	Level ReadLevel(TextReader reader) 
	{
		// Level (the first lines)

		Level level = new Level();

		int.TryParse(reader.ReadLine(), out level.levelStructureNumber);

		int.TryParse(reader.ReadLine(), out level.roundTimeLimit);

		int.TryParse(reader.ReadLine(), out level.roundScoreLimit);

		int.TryParse(reader.ReadLine(), out level.gravity);

		level.fogDistance = ReadVector2Int(reader);

		level.fogColor = ReadVector3Int(reader);

		int.TryParse(reader.ReadLine(), out level.playerIsUnlit);

		int.TryParse(reader.ReadLine(), out level.nebulaEffect);

		int.TryParse(reader.ReadLine(), out level.farClipPlaneDist);
		
		if(level.farClipPlaneDist < 1000)
		{
			level.farClipPlaneDist = 15000;
		}

		int.TryParse(reader.ReadLine(), out level.level_music_index);

        // The single line after the music index is skipped.
        SkipLines(1, reader);

		int.TryParse(reader.ReadLine(), out level.level_skycube_index);

		int.TryParse(reader.ReadLine(), out level.level_ambient_light);
		
		level.level_ambient_light = Mathf.Clamp(level.level_ambient_light, 0, 127); 
		
		int.TryParse(reader.ReadLine(), out level.is_level_scoring_plate);

		int.TryParse(reader.ReadLine(), out level.map_version);

        int.TryParse(reader.ReadLine(), out level.is_demo_level);

        int.TryParse(reader.ReadLine(), out level.is_pinball_level);

        int.TryParse(reader.ReadLine(), out level.is_spectator_challenge_level);

        int.TryParse(reader.ReadLine(), out level.level_flavor);

        SkipLines(36, reader);
		
		return level;
	}

	/// <summary>
	/// Reads one object's rotation, position and skill values, consumes lines through END, logs any
	/// listed ID, and logs the ID when LevelPrefabs returns no prefab for it.
	/// </summary>
	void ReadObjects(TextReader reader, string currentMapName) 
	{
		LevelObject levelObject = new LevelObject();

		// Rotation
		levelObject.rotation = Utilities.ConvertRotation(ReadVector3(reader));

		// Position
		levelObject.position = Utilities.ConvertPosition(ReadVector3(reader)) / 32f;

        #region Skill Stuff
		// Skills
		int.TryParse(reader.ReadLine(), out levelObject.skill10);

		int.TryParse(reader.ReadLine(), out levelObject.skill12);
		
		int.TryParse(reader.ReadLine(), out levelObject.skill11);

		levelObject.skill19 = reader.ReadLine();

		levelObject.skill20 = reader.ReadLine();
		
		int.TryParse(reader.ReadLine(), out levelObject.skill15);
		
		int.TryParse(reader.ReadLine(), out levelObject.skill9);

        int.TryParse(reader.ReadLine(), out levelObject.skill14);

        int.TryParse (reader.ReadLine(), out levelObject.skill22);

        bool.TryParse (reader.ReadLine(), out levelObject.skill_unkissable);

        #endregion
		
		ReadToObjectEnd(reader);

		for (int i = 0; i < objectIDs.Length; i++) 
		{
			int objectID = objectIDs[i];
			
			if (levelObject.skill12 == objectID) 
			{
				Debug.Log("ID " + objectID + " found in map: "  + currentMapName);
			}
		}
        
		int key = levelObject.skill12;

		// A missing prefab is reported with the map name so it can be traced to its file.
		if(LevelPrefabs.Singleton.GetPrefab(key) == null)
		{
			Debug.Log("This id is missing: " + key + " in level " + currentMapName);
		}

	}
	
	/// <summary>
	/// Consumes lines up to and including the next line equal to "END".
	/// </summary>
	void ReadToObjectEnd(TextReader reader) 
	{
		while (reader.ReadLine() != "END") 
		{
			
		}
	}
	
	/// <summary>
	/// Reads and discards numLines lines.
	/// </summary>
	void SkipLines(int numLines, TextReader reader) 
	{
		for (int i = 0; i < numLines; i++) 
		{
			reader.ReadLine();
		}
	}

	/// <summary>
	/// Parses two lines as integers into a Vector2; a line that fails to parse gives 0 for that
	/// component.
	/// </summary>
	Vector2 ReadVector2Int(TextReader reader)
	{
		Vector2 readValue = Vector2.zero;

		int x;
		int.TryParse(reader.ReadLine(), out x);

		int y;
		int.TryParse(reader.ReadLine(), out y);

		readValue.x = x;

		readValue.y = y;

		return readValue;
	}

	/// <summary>
	/// Parses three integer lines into a Vector3, e.g. "255", "128", "0" gives (255, 128, 0).
	/// </summary>
	Vector3 ReadVector3Int(TextReader reader)
	{
		Vector3 readValue = Vector3.zero;

		int x;
		int.TryParse(reader.ReadLine(), out x);

		int y;
		int.TryParse(reader.ReadLine(), out y);

		int z;
		int.TryParse(reader.ReadLine(), out z);

		readValue.x = x;

		readValue.y = y;

		readValue.z = z;

		return readValue;
	}

	/// <summary>
	/// Float version of the same three-line read, used for object rotation and position.
	/// </summary>
	Vector3 ReadVector3(TextReader reader)
	{
		Vector3 readValue = Vector3.zero;

		float x;
		float.TryParse(reader.ReadLine(), out x);

		float y;
		float.TryParse(reader.ReadLine(), out y);

		float z;
		float.TryParse(reader.ReadLine(), out z);

		readValue.x = x;

		readValue.y = y;

		readValue.z = z;

		return readValue;
	}
}
