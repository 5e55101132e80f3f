using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Globalization;

public class LevelSpawner : MonoBehaviour {

	const int particleGeneratorID = 2;  // need special work
	const int playerID = 3;				// need to set textures
	const int windID = 238;
	const int graffitiID = 507;
	const int directionalLightID = 862;
	const int checkpointID = 853;
	const int owlbertID = 1001;
	const int dataCloudID = 493;

	const float terrainWidth = 1024f;

	const string prefabPath = "LevelReader";

	const string skyboxMaterialsFolder = "Skybox Materials/";
	const string skyboxMaterialPrefix = "gameSkybox";
	const string defaultSkyboxMaterialName = "gameSkybox28";


	public LevelPrefabs 	levelPrefabs;
	public GameObject		tempDefaultPrefab;

	/// <summary>
	/// Some skyboxes can't be compiled for iOS because of their vertex shader limitations
	/// This array will hold their indices.
	/// </summary>
	public int[] 			iOSSkyCubes;

	Transform				levelTransform;


	static LevelSpawner singleton;
	public static LevelSpawner Singleton {
		get {
			if ( singleton == null )
			{
				singleton = FindObjectOfType( typeof (LevelSpawner) ) as LevelSpawner;
				
				// We didn't find the singleton in the scene. Load a new singleton from the prefab.
				if ( singleton == null )
				{
					singleton = (Instantiate(Resources.Load(prefabPath) as GameObject) as GameObject).GetComponent<LevelSpawner>();
				}
			}
			return singleton;
		}
	}

	void Awake () {
		// NOTE: YOU MUST ASSIGN THE LEVELPREFABS FROM THE PREFAB OR A NULLREFEXCEPTION IS GONNA HAPPEN

		// Singleton bizness
		if( singleton == null ) {
			singleton = this;
			DontDestroyOnLoad( gameObject );
		} else if( singleton != this ) {
			Destroy( this );
			return;
		}
	}

	void OnDestroy()
	{
		// If we get destroyed for some reason, make sure there's no dangling static references left around
		if( singleton == this )
		{
			singleton = null;
		}
	}

	public void SpawnLevel( Level level ) {
		SpawnLevel(level, true);
	}

	/// <summary>
	/// Spawns all the objects in the level.
	/// </summary>
	/// <param name='level'>
	/// The level in question.
	/// </param>
	/// <param name='spawnPlayer'>
	/// Whether the player spawn object should be created.
	/// </param>
	public Transform SpawnLevel( Level level, bool spawnPlayer ) {

		// parent all the level items under one arbitrary obj,
		// since there is no level manager anymore
		levelTransform = new GameObject("Level").transform;

		//spawn all the level items 
		foreach( LevelObject obj in level.levelObjects ){
			SpawnObject( obj, spawnPlayer );
		}
		
		CheckForUnspawnedObjects();

		//Apply some effects based on the data that was read
		ApplyLevelSpecificChanges( level );

		return levelTransform;
	}

	/// <summary>
	/// Checks for objects that need to be created directly via code.
	/// </summary>
	void CheckForUnspawnedObjects () {
		//See if we don't have a directional light - add one if so
		if( GameObject.Find( "DirectionalLight" ) == null ) {
			GameObject dl = levelPrefabs.GetPrefab( directionalLightID );
			if( dl != null ) {
				MyInstantiate( dl, dl.transform.position, dl.transform.localRotation );
			}
			Destroy( GameObject.Find( "sun" ) );
		}
	}

	// Skybox/Fog/Environment
	void ApplyLevelSpecificChanges ( Level level ) {
		// Skybox
		Material skyboxMaterial = Resources
			.Load(skyboxMaterialsFolder + skyboxMaterialPrefix + level.level_skycube_index.ToString(),typeof(Material)) as Material;
		
		if(skyboxMaterial == null) {
			skyboxMaterial = Resources
				.Load(skyboxMaterialsFolder + defaultSkyboxMaterialName,typeof(Material)) as Material;
			Debug.LogWarning( "Skybox material " + level.level_skycube_index.ToString() + " is missing, but"
				+ " we're substituting with skybox 28!" );
		}
		RenderSettings.skybox = skyboxMaterial;
 
		// Fog
		if( level.fogDistance.y > 0 ) {
			RenderSettings.fogColor = new Color( 	level.fogColor.x / 255f,
													level.fogColor.y / 255f,
													level.fogColor.z / 255f,
													1f );
			RenderSettings.fogStartDistance = level.fogDistance.x / 25f;
			RenderSettings.fogEndDistance = level.fogDistance.y / 20f;
			RenderSettings.fogMode = FogMode.Linear;
			RenderSettings.fog = true;
		} else {
			RenderSettings.fog = false;
			print( "Fog off" );
		}

		// Camera 
		if( Camera.main != null ) {
			Camera.main.farClipPlane = (level.farClipPlaneDist / 20f) 
				* (Utilities.IsiOSSlower || Utilities.IsAndroid? 0.3f : 0.45f);
		}
		 
		if (level.is_pinball_level == 1 && Player.singleton != null) {
			Player.singleton.isPinball = true;
		}

		Spectator[] spectators = GameObject.Find("/Level").transform.GetComponentsInChildren<Spectator>();
		if(	spectators != null ) {
			level.numTotalSpectators = spectators.Length * 5;
		}
	}

	/// <summary>
	/// spawn obj's prefab and do custom stuff to it depending on what it is
	/// </summary>
	/// <param name='obj'>
	/// The level object to spawn.
	/// </param>
	/// <param name='spawnPlayer'>
	/// Whether the player spawn object should be created.
	/// </param>
	void SpawnObject( LevelObject obj, bool spawnPlayer ) {
		
		GameObject spawnedObj = null;
		int objID = obj.skill12;

		// bail
		// allow the player to be spawned in the main menu for use in the
		// avatar creation/editing system
		if( objID == playerID && !spawnPlayer ) {
			return;
		}

		//Do not spawn big data clouds on slower iOS devices - crashes a lot!
		if (Utilities.IsiOSSlower && objID == dataCloudID) {
			return;
		}


		// spawn prefab 
		GameObject prefabObj = levelPrefabs.GetPrefab(objID);
		if( prefabObj != null ) {

  			Quaternion rotation = obj.rotation;
			spawnedObj = MyInstantiate( prefabObj, obj.position, rotation );
          	//Now turn it around for this spin coordinate system
			spawnedObj.transform.localRotation *= Quaternion.AngleAxis(-90, spawnedObj.transform.InverseTransformDirection(spawnedObj.transform.right));

		//spawn default rect prefab with scaling fix & texture applied to it
		} else {
			spawnedObj = SpawnDefaultBlock( obj );
		}

		// Change name to something more useful for debugging than the shit that was set by calling
		// object Instantiate on the prefab
		spawnedObj.name = spawnedObj.name.Replace("(Clone)", string.Empty);
		spawnedObj.transform.parent = levelTransform;
		
		//Objects with Scripted behaviours
		switch( obj.skill12 ) {
			// plates
			case 533: // decellerator plate
			case 335: // 250 plate
			case 336: // 500 plate
			case 337: // 750 plate
			case 338: // 1000 plate
			case 852: // funk plate
			case 359: // final plate
			case 489: // 2000 plate
				CustomizePlate( spawnedObj, obj.skill12 );
				break;
			// splotchy graffiti building
			case graffitiID:
				CustomizeGraffitiBuilding( spawnedObj, obj.skill12 );
				break;
			case playerID: // player
				CustomizePlayerSpawn( spawnedObj, obj.skill12, obj.originalRotation  );
				break;
			case particleGeneratorID: // game-generated particle object
				CustomizeParticleGenerator( spawnedObj, obj.skill11 );
				break;
			case windID:  // wind
				CustomizeWind( spawnedObj, obj.originalRotation );
				break;
			case 537: // beach terrain
			case 538: // city terrain
			case 539: // middle of nowhere terrain
			case 542: // sea
			case 498: // sky
				CustomizeTerrain( spawnedObj );
				break;
			case 466: // spectators
			case 467:
			case 468:
				CustomizeSpectator( spawnedObj );
				break;
			case directionalLightID:
				CustomizeDirectionalLight( spawnedObj, obj );
				break;
			case checkpointID: // same level as the base; used to create checkpoints
				CustomizeCheckpointLevel();
				break;
			case owlbertID: // the main Owlbert statue is instantiated separately from prefab
				CustomizeOwlbert( spawnedObj, obj );
				break;
		}




		if( spawnedObj.name.Contains("8story")) {
			CustomizeFireBuilding( spawnedObj );
		}

		if ( spawnedObj.name.Contains("revolving") || spawnedObj.name.Contains("Revolving") ) {
			CustomizeRevolver( spawnedObj );
		}

		if ( spawnedObj.name.Contains("chat_") ) {
			spawnedObj.transform.localScale *= 16f;
		}
		
		if ( spawnedObj.name.Contains("pulser_") ) {
			CustomizePulser( spawnedObj ); 
		}

		if( spawnedObj.name.Contains("crab_")) {
			CustomizeCrabPlatform( spawnedObj, obj );
		}

		if( obj.angularVelocity != Vector3.zero ) {
			CustomizeAngularVelocity( spawnedObj, obj );
		}

	}

	GameObject MyInstantiate( GameObject prefab, Vector3 position, Quaternion rotation ) {
		return Instantiate( prefab, position, rotation ) as GameObject;
	}

	void CustomizePlate( GameObject go, int objID ) {
		
		Plate scorePlate = go.GetComponent<Plate>();
		if( scorePlate != null ) {
			if(objID == 335) {
				scorePlate.plateType = PlateType.score250;
			} 
			if(objID == 336) {
				scorePlate.plateType = PlateType.score500;
			}
			if(objID == 337) {
				scorePlate.plateType = PlateType.score750;
			}
			if(objID == 338) {
				scorePlate.plateType = PlateType.score1000;
			}
			if(objID == 489) {
				scorePlate.plateType = PlateType.score2000;
			}
			if(objID == 852) {
				scorePlate.plateType = PlateType.scoreFunky;
			}
			scorePlate.SyncMaterial(); 
		}

		AcceleratorPlate accPlate = go.GetComponent<AcceleratorPlate>();

		if( accPlate != null && objID == 533) {
			accPlate.isDecelleratorPlate = true;
		}
	}

	void CustomizeFireBuilding ( GameObject go ) {
		bool doFire = false;
		if( doFire ) {
			Instantiate( Resources.Load( "Prefabs/FIRE" ) as GameObject, go.transform.position, go.transform.localRotation );
		}
	}

	void CustomizeCrabPlatform ( GameObject go, LevelObject levelObject ) {
		go.AddComponent<CrabPlatform>();
		CrabPlatform crab = go.GetComponent<CrabPlatform>();
		
		float speed = float.Parse( levelObject.skill19, CultureInfo.InvariantCulture );
		float radius = float.Parse( levelObject.skill20, CultureInfo.InvariantCulture );

		if( speed == 0 ) {
			speed = 1.0f;
		}
		
		if( radius == 0 ) {
			radius = 1.0f;
		}

		crab.speed = speed;
		crab.radius = radius;
	}

	void CustomizeGraffitiBuilding ( GameObject go, int objID ) {
		
		go.AddComponent<GraffitiObstacle>();
	}
	
	/// <summary>
	/// Sets the level so that the user will return to the base instead of a reset point after a successful
	/// run
	/// </summary>
	void CustomizeCheckpointLevel () {
		GameController.singleton.level.level_flavor = LevelFlavor.CHECKPOINTS; 
	}

	void CustomizeOwlbert( GameObject go, LevelObject levelObject ) {
		Transform t = go.transform;
		t.position = levelObject.originalPosition;
		t.rotation = Quaternion.Euler( levelObject.originalRotation );
	}

	void CustomizeDirectionalLight( GameObject go, LevelObject levelObject ) {

		// check for presence of component
		Light light = go.GetComponent<Light>();
		if ( light == null ) {
			return;
		}

		go.transform.parent = null;
		go.transform.localRotation = Utilities.ConvertViewRotation( levelObject.originalRotation );
		
		//Get dynamic shadow info
 		string ambientLightData = levelObject.skill19;
		if( ambientLightData == "0" ) {
			//If it's zero, we assume the user did not enter light data in the Level file,
			//and just bail. We can't very well have a light with 0 intensity.
			return;
		}
		
		int r = int.Parse(ambientLightData.ToString().Substring(0,2));
		int g = int.Parse(ambientLightData.ToString().Substring(2,2));
		int b = int.Parse(ambientLightData.ToString().Substring(4,2));
		
		light.color = new Color( r/100f, g/100f, b/100f, 1f  );
		
		float intensity = float.Parse(levelObject.skill20, CultureInfo.InvariantCulture);
		light.intensity = intensity; 
        light.shadows = LightShadows.Soft;
		
		// The light's position should match the "sun" to work right
		GameObject sun = GameObject.Find("sun");
		sun.transform.position = go.transform.position;
	}
	
	/// <summary>
	/// override the player spawn point with the one from the lev file
	/// </summary>
	/// <param name='go'>
	/// object in the lev file
	/// </param>
	void CustomizePlayerSpawn( GameObject go, int objID, Vector3 rawRotation ) {
		go.transform.rotation = Quaternion.identity;

		// override starting cam rotation to match the player position
		if( Camera.main != null ) {
			PlayerCamera playerCam = Camera.main.GetComponent<PlayerCamera>();

			if( playerCam != null ) {
				Vector3 rotEuler = Utilities.ConvertViewRotation( rawRotation ).eulerAngles;
				playerCam.OverrideStartRot( rotEuler );
				StartCoroutine( FixPlayerSpawn( go ) );
			}
		}
		
		//Spawn wind particle effect, then bring the spawn point up a bit
		GameObject windParticle = MyInstantiate(Player.singleton.windParticle,
											go.transform.position,
											Quaternion.identity);
		windParticle.name = "windParticle";
		Vector3 newPos = go.transform.localPosition;
		newPos.y += 0.75f;
		go.transform.localPosition = newPos;
	}

	IEnumerator FixPlayerSpawn( GameObject playerSpawn ) {
		// need to wait an extra frame or else the player spawn is not set at the right height
		yield return null;
		Vector3 pushVec = PlayerCamera.singleton.t.forward;

		pushVec.y = 0;
		pushVec.Normalize();

		playerSpawn.transform.position -= pushVec * 0.2f;
	}

	/// <summary>
	/// this is a temporary prefab we store around in order to have textures load for us for testing
	/// </summary>
	GameObject SpawnDefaultBlock ( LevelObject obj ) {
	
		GameObject newObj = MyInstantiate(tempDefaultPrefab, obj.position, obj.rotation);

		//To help us track where this might have come from, name it the obj type
		newObj.name += obj.skill12;

		return newObj;
	}

	void CustomizeWind ( GameObject go, Vector3 originalRot ) {
		if ( GameController.singleton != null ) {
			GameController.singleton.level.wind = true;
			
			Vector3 windObjVector = go.transform.right * 2.25f;
			if ( windObjVector.y < 0 ) {
				windObjVector = new Vector3( windObjVector.x, windObjVector.y * 2.1f, windObjVector.z );
			}
			Wind.singleton.windDir = Wind.singleton.windDir + windObjVector;
			Wind.singleton.numWindObjectsSpawned += 1;
			//NOTE : start the coroutine on the Wind object in case the player has not already spawned
			Wind.singleton.StartCoroutine( Wind.singleton.StartWindParticles() );

		}
	}

	void CustomizeTerrain ( GameObject obj ) {
		Vector3 newPos = obj.transform.localPosition;
		newPos += new Vector3(-( terrainWidth / 2f ),0,-( terrainWidth / 2f )); // shift terrain into place
		newPos += new Vector3(-8,0,-8);	// make terrain match spin slightly better
		
		newPos += new Vector3(-3,0,4);	// this should match them perfectly
		
		obj.transform.localPosition = newPos;
	}

	void CustomizeSpectator ( GameObject obj ) {
		Vector3 rot = obj.transform.localRotation.eulerAngles;
		rot.x = 0.0f;
		obj.transform.localRotation = Quaternion.Euler(rot);
	}
	
	void CustomizeRevolver(GameObject obj) {
		RotateMe rotator = obj.AddComponent<RotateMe>();
		rotator.z = true;
		rotator.speed = 16f;
	}
	
	void CustomizeAngularVelocity(GameObject obj, LevelObject levelObj) {
		if (obj.GetComponent<RotateMe>() != null) {
			return; // this is to prevent revolvers from double rotating.
		}
		RotateMe rotator = obj.AddComponent<RotateMe>();
		rotator.z = true;
		rotator.y = true;
		rotator.x = true;
		rotator.individualSpeeds = new Vector3( levelObj.angularVelocity.z, levelObj.angularVelocity.y, levelObj.angularVelocity.x ) * -16f; // for no real good reason we scale objects down by default
	}
	
	void CustomizePulser(GameObject obj) {
		obj.transform.localScale *= 2f;
		obj.AddComponent<Pulser>();
	}
	
	void CustomizeParticleGenerator(GameObject obj, int skill11) {
		
		PartGen particleGenerator = obj.GetComponent<PartGen>();
		if ( particleGenerator != null ) {
			particleGenerator.SpawnPartGen( skill11 );
		}
	}
}
