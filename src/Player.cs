/*
 * Controls the falling player body in a Unity scene. Awake caches components and records the start
 * position, and Start builds the checkpoint list from it, so Awake must run first. Update reads
 * gesture, graffiti and espresso input, detects ground contact and advances checkpoints and score
 * height. FixedUpdate applies the lateral input force, wind and a custom quadratic air drag. It
 * also stores the velocity that the collision handlers use to choose between landing, dying,
 * bouncing and pinball hits. Die either rewinds to the stored checkpoint position or ends the game
 * through GameController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour{

  /// <summary>
  /// Only the first instance to run Awake is stored; later instances leave it unchanged.
  /// </summary>
  public static Player singleton;

  public float lateralForceOnGround;
  public float lateralForceInAir;
  /// <summary>
  /// Scales the in-air force through lfobft in FixedUpdate, so the air force grows with downward
  /// speed.
  /// </summary>
  public float lateralForceBoostFactor;
  /// <summary>
  /// Multiplied by the squared vertical speed to give the upward drag force while airborne; on
  /// mobile FixedUpdate overwrites it every step.
  /// </summary>
  public float dragYInAir;
  /// <summary>
  /// Multiplied by the squared horizontal speed to give the horizontal drag force while airborne;
  /// on mobile it is reset to 1.5 every step.
  /// </summary>
  public float dragXZInAir;
  /// <summary>
  /// Assigned to rb.drag only while grounded; in the air rb.drag is 0 and the custom drag applies
  /// instead.
  /// </summary>
  public float dragOnGround; //Also controls ground speed
  /// <summary>
  /// Compared with the absolute vertical relative velocity of a collision; Start raises it to 20.5
  /// when the wind points downward.
  /// </summary>
  public float deathTolerance; //The allowable landing speed
  /// <summary>
  /// Compared with the larger absolute horizontal component of the collision's relative velocity.
  /// </summary>
  public float bounceTolerance; //Bounce when hit hard enough

  public AudioClip bodyHitClip;
  public AudioClip gestureClip;
  public AudioClip graffitiSprayClip;
  public AudioClip[] pinballHits;
  public AudioClip[] pinballHitsInvulnerability;
  public AudioClip checkpointClip;
  public AudioClip checkpointRewindClip;
  public AudioClip[] screamClips;

  /// <summary>
  /// On mobile it is evaluated at the absolute value of each input axis, and the axis sign is then
  /// reapplied.
  /// </summary>
  public AnimationCurve joystickLateralMotionCurve;

  public GameObject graffitiObj;
  public GameObject windParticle;
  /// <summary>
  /// Found among the main camera's children by tag; EmitGraffitiParticles switches it on and off.
  /// </summary>
  private ParticleEmitter graffitiParticleEmitter;

  [System.NonSerialized]
  public bool grounded;

  [System.NonSerialized]
  public Vector3 playerSpeed;
  /// <summary>
  /// Holds the same value as playerSpeed; BackToLastCheckpoint uses its vertical part so the fall
  /// keeps its speed after a rewind.
  /// </summary>
  public Vector3 lastFrameVelocity;
  public Vector3 lateralMovement;

  [System.NonSerialized]
  public float lateralImpactForce;
  [System.NonSerialized]
  public float verticalImpactForce;
  /// <summary>
  /// A value of -1 means no override; it is only read on mobile.
  /// </summary>
  public float dragYInAirOverride = -1; //Power up boost: variable drag
  
  [System.NonSerialized]
  public bool alive = true;
  public bool isPinball = false;
  
  [System.NonSerialized]
  public bool hasAcceleratorPlate = false;
  [System.NonSerialized]
  public bool hasInvulnerabilityPlate = false;
  [System.NonSerialized]
  public bool hasBearhugPlate = false;
  
  [System.NonSerialized]
  public float graffitiCountdownTime = 0;
  [System.NonSerialized]
  public float thumbCountdownTime = 0;

  [System.NonSerialized]
  public float lastBounceTime = 0;
  /// <summary>
  /// Index into checkpointPositions of the next checkpoint height to pass; it only increases.
  /// </summary>
  private int currentWorkingCheckpoint = 0;

  [System.NonSerialized]
  public List<Vector3> checkpointPositions = new List<Vector3>();

  [System.NonSerialized]
  public float heightAboveWhichNoHugsOrKisses = Mathf.Infinity; //Used for bodyhit, kiss, hug, etc. Set at checkpoints
  [System.NonSerialized]
  public float nextScoreHeight = Mathf.Infinity; //Precomputed score height

  [System.NonSerialized]
  public float yDrag;
  [System.NonSerialized]
  public float xzDrag;
  /// <summary>
  /// Stays 0 without a BoxCollider, which shortens the ground rays to 0.1.
  /// </summary>
  private float playerHeight;
  [System.NonSerialized]
  public Transform t;
  [System.NonSerialized]
  public Rigidbody rb;
  /// <summary>
  /// Respawn target for rewinds and the reference for the rule that the player may not fall more
  /// than 5 below it.
  /// </summary>
  private Vector3 playerStartPosOrCheckpointPos;
  
  /// <summary>
  /// Rotation is frozen so collisions never tumble the body; FixedUpdate sets the yaw by hand.
  /// </summary>
  public void Awake() {
    if(singleton == null) { singleton = this; }
    rb = rigidbody;
    t = transform;
    rb.freezeRotation = true;
    if(GetComponent<BoxCollider>() != null) {
      // World-space height is the collider height times the vertical scale, for example 2 * 1.5 =
      // 3.
      playerHeight = GetComponent<BoxCollider>().size.y * t.localScale.y;
    }
    // Captured here so that Start can insert it as checkpoint 0.
    playerStartPosOrCheckpointPos = t.position;
    GraffitiParticleSetup();
  }

  // Use this for initialization
  void Start(){
    StoreCheckpointsAndScoreHeight();
    // A downward wind component beyond -0.1 raises the allowed landing speed to 20.5.
    if(Wind.singleton.windDir.y < -0.1F) {
      deathTolerance = 20.5F;
    }
    // Remove light on iPad/Android for speed if needed
    if(Utilities.IsiOS || Utilities.IsAndroid) {
      if(GetComponent<Light>() != null) { Destroy(GetComponent<Light>()); }
    }
  }
  
  private void GraffitiParticleSetup() {
    if(Camera.main.GetComponentInChildren<ParticleEmitter>() != null) {
      ParticleEmitter[] particleEmitters = Camera.main.GetComponentsInChildren<ParticleEmitter>();
      foreach(ParticleEmitter particle in particleEmitters) {
        // If several emitters carry the tag, the last one found is kept.
        if(particle.tag == Tags.graffitiParticle) {
          graffitiParticleEmitter = particle;
        }
      }
    }
  }

  // Update is called once per frame
  void Update() {
    // Nothing below runs outside the PLAYING state, so the cooldown timers also pause.
    if(GameController.singleton == null || GameController.singleton.state != GameController.GAME_STATE.PLAYING) return;   
    CheckForGrounded();
    ProcessCheckpointsAndScoreHeight();
    if(graffitiCountdownTime > 0) { graffitiCountdownTime -= Time.deltaTime; }
    if(thumbCountdownTime > 0) { thumbCountdownTime -= Time.deltaTime; }
    //Handle inputs
    bool thumbsUpInput = GameInput.ThumbsUp;
    bool flipOffInput = GameInput.FlipOff;
    bool graffitiInput = GameInput.Graffiti;
    bool espressoInput = GameInput.Espresso;
    // Works as a toggle: if time is already slowed below 0.7 it resumes, otherwise it halves the
    // time scale.
    if(PlayerData.CaffeineEnabled && espressoInput) { if(Time.timeScale < 0.7F) { TimeScaler.Resume(); } else { TimeScaler.ChangeTimeScale(0.5F); } } //Espresso slows time, again restores it
    if(PlayerData.GloveEnabled){
      if(thumbsUpInput || flipOffInput) {
        if(thumbCountdownTime <= 0.0F) {
          // Passes true for thumbs up, so when both inputs are held the thumbs-up gesture is used.
          DeploySpectatorGesture(thumbsUpInput); //One starts the other false
          thumbCountdownTime = 0.3F; 
          // Returning here skips graffiti handling for the frame in which a gesture fires.
          return;
        }
      }
    }
    if(PlayerData.SprayCanEnabled) {
      if(graffitiInput && graffitiCountdownTime <= 0.0F) {
        DeployGraffitiGesture();
        graffitiCountdownTime = 1F;
      }
    }
  }

  // Called with no frame dependency
  void FixedUpdate() {
    // DoEndGame clears alive, which stops all movement forces after death or landing.
    if(!alive) { return; }
    //Face direction of camera
    Vector3 rotation = t.rotation.eulerAngles;
    // Only the yaw is copied from the camera; pitch and roll are kept.
    rotation.y = PlayerCamera.singleton.t.localRotation.eulerAngles.y;
    t.rotation = Quaternion.Euler(rotation);
    //Lateral movement
    lateralMovement = new Vector3(GameInput.Horizontal * GameInput.singleton.adFactor, 0, GameInput.Vertical * GameInput.singleton.wsFactor);
    // Clamps diagonal input so it is no stronger than a single axis, for example (1,0,1) becomes
    // about (0.707,0,0.707).
    if(lateralMovement.sqrMagnitude > 1F)
      lateralMovement.Normalize();
    // Lower the in-air force and account for joystick inputs on mobile
    if(Utilities.IsiOS || Utilities.IsAndroid) {
      lateralForceInAir = 800F;
      dragYInAir = dragYInAirOverride != -1 ? dragYInAirOverride : 0.024F;
      dragXZInAir = 1.5F;
    }

    // Lower the lateral control as we fall faster
    float lfobft = rb.velocity.y + 1.0F; // Bottom out the speed to keep controlling as we hover at the top of arches ~ 0 vert velocity
    lfobft *= -lateralForceBoostFactor; // Flip the sign and apply the boost factor
    // Above 5 upward the factor is fixed at 0.5; for example vy=3 gives (3+1)*-1 = -4, and the
    // next branch makes it 4.
    if(rb.velocity.y > 5.0F)
      lfobft = 0.5F; // Prevents player going backwards for a 1 frame glitch?
    if(rb.velocity.y > 0.0F && rb.velocity.y <= 5.0F) 
      lfobft = Mathf.Abs(lfobft); // Handles oscillation between positive and negative velocity at top of arch

      
    // Use acceleration curve for lateral movement on mobile.  Only need the forward (Z) curve but use both axes for consistency
    if(Utilities.IsiOS || Utilities.IsAndroid) {
      lateralMovement.z = joystickLateralMotionCurve.Evaluate(Mathf.Abs(lateralMovement.z)) * Mathf.Sign(lateralMovement.z);
      lateralMovement.x = joystickLateralMotionCurve.Evaluate(Mathf.Abs(lateralMovement.x)) * Mathf.Sign(lateralMovement.x);
    }
    
    // The force is rotated into the player's facing. On the ground the fixed ground force is used,
    // and in the air the force is scaled by lfobft.
    rb.AddForce(t.rotation * lateralMovement * (grounded ? lateralForceOnGround : (lateralForceInAir * (grounded ? 1 : lfobft))));
    
    //Apply wind
    Vector3 windDir = Wind.singleton.windDir;
    float windMultiplier = 2.5F;
    // Wind starts only 0.6 s after the level loads.
    if(Time.timeSinceLevelLoad > 0.6F) {
      rb.AddForce(windDir * windMultiplier);
    }
    
    //Drag in the air
    yDrag = grounded ? 0 : dragYInAir;
    xzDrag = grounded ? 0 : dragXZInAir;
    Vector3 velXZ = new Vector3(rb.velocity.x, 0, rb.velocity.z);
    Vector3 velY = new Vector3(0, rb.velocity.y, 0);
    // Drag grows with the square of speed; for example vy=-20 with drag 0.024 gives 400 * 0.024 =
    // 9.6.
    float magnitudeDragYInAir = velY.sqrMagnitude * yDrag;
    float magnitudeDragXZInAir= velXZ.sqrMagnitude * xzDrag;
    // The directions come from the normalized full velocity, so each drag part is also scaled by
    // that axis's share of the direction.
    Vector3 normalizedVelY = new Vector3(0, rb.velocity.normalized.y, 0);
    Vector3 normalizedVelXZ = new Vector3(rb.velocity.normalized.x, 0, rb.velocity.normalized.z);
    rb.AddForce(magnitudeDragYInAir * -normalizedVelY);
    rb.AddForce(magnitudeDragXZInAir * -normalizedVelXZ);
    rb.drag = grounded ? dragOnGround : 0;
    // The collision handlers read this value, which was set at the end of the last physics step.
    playerSpeed = rb.velocity;
    lastFrameVelocity = playerSpeed;
  }

  void OnCollisionEnter (Collision col) {
    if (!alive) { return; }
    bool hitFlatSurface = DetermineIfHitFlatSurface(col);
    // For example, a relative velocity of (3,-25,-8) gives a lateral force of 8 and a vertical
    // force of 25.
    lateralImpactForce = Mathf.Max(Mathf.Abs(col.relativeVelocity.x), Mathf.Abs(col.relativeVelocity.z));
    verticalImpactForce = Mathf.Abs(col.relativeVelocity.y);
    // On terrain, a slow impact with a deployed parachute is a landing, and an impact at or above
    // deathTolerance kills with sound.
    if (col.collider is TerrainCollider) {
      if(verticalImpactForce < deathTolerance) {
        if(Parachute.singleton.deployed) {
          Land();
          return;
        } 
        if(!Parachute.singleton.fullyDeployed) {
          if(t.position.y < playerStartPosOrCheckpointPos.y - 5F && !isPinball) { Die(false); } //Death if we've fallen past the starting height, again, not on pinball
        }
      }
      else {
        AudioManager.Singleton.Play(bodyHitClip);
        AudioManager.Singleton.Play(screamClips[Random.Range(0, screamClips.Length)], 0.75F);
        Die(false);
        return;
      }
    }
    // The branches are checked in order: a hard hit on a flat surface kills, a side hit while
    // falling bounces, a slow hit on a flat surface with a parachute lands, and otherwise falling
    // 5 below the reference kills.
    if(verticalImpactForce > deathTolerance && hitFlatSurface) {
      // In pinball mode hard hits score and launch the obstacle instead of killing.
      if(isPinball) { PinballHit(col.collider.transform, col.contacts[0].normal, lateralImpactForce, verticalImpactForce, hitFlatSurface); return; }
      if(Options.DebugEnabled) { print("We died because we hit " + col.collider.gameObject.name + " at speed " + col.relativeVelocity + "at a collision normal of " + col.contacts[0].normal + " with parachute: " + Parachute.singleton.deployed); }
      AudioManager.Singleton.Play(bodyHitClip);
      AudioManager.Singleton.Play(screamClips[Random.Range(0, screamClips.Length)], 0.75F);
      Die(false);
    } else if(lateralImpactForce > bounceTolerance && !hitFlatSurface && playerSpeed.y < -2F) {
      if(isPinball) { PinballHit(col.collider.transform, col.contacts[0].normal, lateralImpactForce, verticalImpactForce, hitFlatSurface); return; }
      if(Options.DebugEnabled) { print("We bounced because we hit " + col.collider.gameObject.name + " at speed " + col.relativeVelocity + "at a collision normal of " + col.contacts[0].normal + " number of contacts: " + col.contacts.Length); }
      Bounce(col.contacts[0].normal);
    } else if(t.position.y < playerStartPosOrCheckpointPos.y - 5F && hitFlatSurface && Parachute.singleton.deployed) {
      if(Options.DebugEnabled) { print("We landed because we hit " + col.collider.gameObject.name + " at speed " + col.relativeVelocity + "at a collision normal of " + col.contacts[0].normal); }
      Land();
    } else if(!Parachute.singleton.fullyDeployed) {
      if(t.position.y < playerStartPosOrCheckpointPos.y - 5F) {
        if(!isPinball) { Die(false); }  //Don't die on the tilted pinball floor
        else { print("ERROR - We did nothing because we hit " + col.collider.gameObject.name + " at speed " + col.relativeVelocity + "at a collision normal of " + col.contacts[0].normal); }
      }
    }
  }
  
  /// <summary>
  /// Repeated bounces while pressed against something during a fast fall; Bounce's cooldown limits
  /// how often they fire.
  /// </summary>
  void OnCollisionStay(Collision col) {
    if (Parachute.singleton.deployed ) { return; }
    if (playerSpeed.y < -5F ) {
      Bounce(col.contacts[0].normal);
    }
  }
  
  private bool DetermineIfHitFlatSurface(Collision col) {
    for(int i=0; i<col.contacts.Length; i++) {
      ContactPoint cp = col.contacts[i];
      // Any contact whose normal points upward more than 0.1 counts as flat; walls have a normal y
      // near 0.
      if(cp.normal.y > 0.1F) { return true; }
    }
    return false;
  }
  
  void DeploySpectatorGesture(bool thumbsUp) {
    if(!PlayerData.GloveEnabled) { return; }
    AudioManager.Singleton.Play(gestureClip);
    for(int i=0; i<PlayerProximity.singleton.spectatorsInRange.Count; i++) {
      Spectator spec = PlayerProximity.singleton.spectatorsInRange[i];
      spec.Activate(thumbsUp);
    }
    // Clearing the list means each spectator in range reacts once per gesture.
    PlayerProximity.singleton.spectatorsInRange.Clear();
    HUD.singleton.ShowHUDEvent(thumbsUp ? HUDEventType.GestureThumbsUp : HUDEventType.GestureFlip);
  }
  
  void DeployGraffitiGesture() {
    if(!PlayerData.SprayCanEnabled) { return; }
    bool successfulGathering = false;
    AudioManager.Singleton.Play(graffitiSprayClip);
    StartCoroutine(EmitGraffitiParticles());

    // On mobile every untagged graffiti obstacle in range is tagged; elsewhere only the targeted
    // building is tagged, and a decal is painted on it.
    if(Utilities.IsiOS || Utilities.IsAndroid) {
      successfulGathering = false;
      //do multi
      foreach(GraffitiObstacle b in PlayerProximity.singleton.graffitiInRange) {
        if(!b.beenTagged) {
          b.Activate();
          b.beenTagged = true; //Don't let us spam
          successfulGathering = true;
        }
      }
    } else {
      GameObject targetedBuilding = PlayerProximity.singleton.targetedGraffitiBuilding ? PlayerProximity.singleton.targetedGraffitiBuilding : null;
      if(targetedBuilding != null) {
        print("There is a targeted building: " + targetedBuilding.name);
        GraffitiObstacle grafObs = targetedBuilding.GetComponent<GraffitiObstacle>();
        if(!grafObs.beenTagged) {
          successfulGathering = true;
          grafObs.beenTagged = true; //Don't let us spam
          TagGraffiti();
        }  else { successfulGathering = false; }
      } else {
        print("there is NOT a targeted building");
      }
    }
    // A successful tag adds 5000 per gesture, even when several obstacles were tagged at once.
    if(successfulGathering) {
        HUD.singleton.ShowHUDEvent(HUDEventType.GestureGraffiti);
        LookBall.singleton.GraffitiBall(false);
        GameController.singleton.levelScore.graffitis += 5000;
      } else {
        HUD.singleton.ShowHUDEvent(HUDEventType.GestureGraffitiFailed);
      }
  }
  
  /// <summary>
  /// Emits for 0.8 s and matches the player's velocity so the spray follows the falling player.
  /// </summary>
  private IEnumerator EmitGraffitiParticles() {
    float length = 0.8F;
    float startTime= Time.time;
    while(Time.time - startTime < length) {
      graffitiParticleEmitter.emit = true;
      graffitiParticleEmitter.worldVelocity = rigidbody.velocity;
      yield return null;
    }
    graffitiParticleEmitter.emit = false;
  }
  
  private void TagGraffiti() {
    // Casts through the screen centre, where the player aims.
    Vector2 screenPoint = new Vector2(Screen.width/2, Screen.height/2);
    Ray ray = Camera.main.ScreenPointToRay(screenPoint);
    RaycastHit hit;
    //Hit everything but layer 8
    int layerMask = 1 << Layers.playerLayer;
    // The inverted mask lets the ray hit everything except the player's own layer.
    layerMask = ~layerMask;
    
    if (Physics.Raycast(ray, out hit, 100.0F, layerMask)) {
      print ("We're graffiting: " + hit.collider.name);
      // The decal's forward axis is turned to face into the hit surface.
      GameObject grafObj = (Instantiate(graffitiObj, hit.point, Quaternion.FromToRotation(Vector3.forward, -hit.normal)) as GameObject);
      GraffitiDecal grafDecal = grafObj.GetComponent<GraffitiDecal>();
      grafDecal.GenerateDecal(hit.collider.gameObject);
      AudioClip[] protestors = GameController.singleton.protestorClips;
      AudioManager.Singleton.Play(protestors[UnityEngine.Random.Range(0, protestors.Length)]);
    }
    if(Options.DebugEnabled) {
      Debug.DrawRay(ray.origin, ray.direction*100, Color.yellow);
    }
  }
  
  void Land() {
    print("Proper landing! Nice!");
    DoEndGame(true);
  }

  void CheckForGrounded() {
    RaycastHit hit;
    float offset_from_center = 0.25F;
    // The rays reach 0.1 past half the player height, for example 1.1 for a height of 2.
    float ray_dist = playerHeight*0.5F + 0.1F;
    // The four rays start at diagonal corners 0.25 from the centre, and any single hit counts as
    // grounded.
    Ray r1 = new Ray(new Vector3(t.position.x - offset_from_center, t.position.y, t.position.z - offset_from_center), Vector3.down);
    Ray r2 = new Ray(new Vector3(t.position.x + offset_from_center, t.position.y, t.position.z + offset_from_center), Vector3.down);
    Ray r3 = new Ray(new Vector3(t.position.x - offset_from_center, t.position.y, t.position.z + offset_from_center), Vector3.down);
    Ray r4 = new Ray(new Vector3(t.position.x + offset_from_center, t.position.y, t.position.z - offset_from_center), Vector3.down);
    grounded = Physics.Raycast(r1, out hit, ray_dist) || Physics.Raycast(r2, out hit, ray_dist) || Physics.Raycast(r3, out hit, ray_dist) || Physics.Raycast(r4, out hit, ray_dist);
    if(Options.DebugEnabled) {
      // These debug rays are drawn at a fixed length of 2, not ray_dist.
      Debug.DrawRay(new Vector3(t.position.x - offset_from_center, t.position.y, t.position.z - offset_from_center), Vector3.down * 2F, Color.cyan);
      Debug.DrawRay(new Vector3(t.position.x + offset_from_center, t.position.y, t.position.z + offset_from_center), Vector3.down * 2F, Color.cyan);
      Debug.DrawRay(new Vector3(t.position.x - offset_from_center, t.position.y, t.position.z + offset_from_center), Vector3.down * 2F, Color.cyan);
      Debug.DrawRay(new Vector3(t.position.x + offset_from_center, t.position.y, t.position.z - offset_from_center), Vector3.down * 2F, Color.cyan);
    }
  }
  
  public void Die(bool fromDeathBarrier) {
    // Levels with checkpoints rewind instead of ending, except for a death barrier.
    if(GameController.singleton.level.level_flavor == LevelFlavor.CHECKPOINTS && !fromDeathBarrier) { BackToLastCheckpoint(); }
    else {
      Debug.Log("You have died!");
      rb.isKinematic = true;
      DoEndGame(false);
    }
  }
  
  public void DoEndGame(bool success) {
    alive = false;
    // A huge drag stops the body; alive is cleared first so FixedUpdate and OnCollisionEnter stop
    // acting.
    rb.drag = int.MaxValue;
    GameController.singleton.EndGame(success);
  }
  
  public void BackToLastCheckpoint() {
    heightAboveWhichNoHugsOrKisses = t.position.y;
    lateralMovement = Vector3.zero;
    // Keeps the falling speed but removes horizontal motion before teleporting.
    rb.velocity = new Vector3(0, lastFrameVelocity.y, 0);
    // Holds horizontal velocity at zero for 0.15 s so motion left over after the teleport does not
    // carry the player away.
    StartCoroutine(KeepLateralMotionAtZero(0.15F));
    t.position = playerStartPosOrCheckpointPos;
    PlayerCamera.singleton.StopCameraSpin();
    GameController.singleton.levelScore.numRewinds++;
    HUD.singleton.ShowHUDEvent(HUDEventType.CheckpointRewind);
    AudioManager.Singleton.Play(checkpointRewindClip);
    PlayerCamera.singleton.StartCoroutine(PlayerCamera.singleton.ShakeCam(8F, 0.35F));
  }
  
  private IEnumerator KeepLateralMotionAtZero(float seconds) {
    float startTime = Time.time;
    while(Time.time - startTime < seconds) {
      rb.velocity = new Vector3(0, rb.velocity.y, 0);
      yield return null;
    }
  }

  /// <summary>
  /// Waits the given time, then shakes the camera.
  /// </summary>
  private IEnumerator DoCamShakeAfterSeconds(float waitTime) {
    yield return new WaitForSeconds(waitTime);
    PlayerCamera.singleton.StartCoroutine(PlayerCamera.singleton.ShakeCam(5F, 1.0F));
  }
  
  
  void Bounce(Vector3 norm) {
    float bounceNotificationCooldown = 0.25F; //So we don't just keep getting "FLUFF UP" when we're scraping along the ground
    // A 0.25 s cooldown, so scraping contact does not restart the bounce every step.
    if(Time.time - lastBounceTime > bounceNotificationCooldown) {
      AudioManager.Singleton.Play(bodyHitClip);
      PlayerCamera.singleton.StartCoroutine(PlayerCamera.singleton.ShakeCam(13F, 0.3F));
      lastBounceTime = Time.time; 
      StartCoroutine(AddForceAndBlockInput(0.3F, 40F, norm));
    }
  }

  
  /// <summary>
  /// Each physics step for length seconds it pushes along the horizontal part of the normal and
  /// sets blockAccelValue to 0, then restores 1; for example a normal of (0.7,0.1,-0.7) gives a
  /// force of (28,0,-28).
  /// </summary>
  IEnumerator AddForceAndBlockInput(float length, float bounceForce, Vector3 norm) {
    float startTime= Time.time;
    while(true) {
      if(Time.time-startTime > length) { GameInput.singleton.blockAccelValue = 1; yield break; }
      Vector3 bounceVec = new Vector3(norm.x * bounceForce, 0, norm.z * bounceForce);
      rb.AddForce(bounceVec);
      GameInput.singleton.blockAccelValue = 0;
      yield return new WaitForFixedUpdate(); //This is important due to physicsTimeStep, else we may skip a frame
    }
  }
 
  //hitDir is the normal from the collision
  public void PinballHit(Transform t, Vector3 hitDir, float lateralImpactForce, float verticalImpactForce, bool hitFlatSurface) {
    if(hasInvulnerabilityPlate) {
      PlayerCamera.singleton.StartCoroutine(PlayerCamera.singleton.ShakeCam(10F, 0.3F)); //Shake the cam on contact just to give the player a little notification
    }
    // Slower falls only play a sound; faster hits are graded by surface and lateral force.
    if(playerSpeed.y > -13.0F) {
      AudioManager.Singleton.Play(hasInvulnerabilityPlate ? pinballHitsInvulnerability[0] : pinballHits[0]);
    } else if(!hitFlatSurface) {
      if(lateralImpactForce < 0) {
        AudioManager.Singleton.Play(hasInvulnerabilityPlate ? pinballHitsInvulnerability[0] : pinballHits[0]);
      } else if(lateralImpactForce < 50F) {
        AudioManager.Singleton.Play(hasInvulnerabilityPlate ? pinballHitsInvulnerability[1] : pinballHits[1]);
        GameController.singleton.levelScore.kisses += 1;
      } else if(lateralImpactForce < 90.0F) {
        AudioManager.Singleton.Play(hasInvulnerabilityPlate ? pinballHitsInvulnerability[0] : pinballHits[0]);
        GameController.singleton.levelScore.kisses += 2;
      } else {
        AudioManager.Singleton.Play(hasInvulnerabilityPlate ? pinballHitsInvulnerability[1] : pinballHits[1]);
        GameController.singleton.levelScore.kisses += 3;
      }
    } else { 
      AudioManager.Singleton.Play(hasInvulnerabilityPlate ? pinballHitsInvulnerability[1] : pinballHits[1]);
      GameController.singleton.levelScore.kisses += 1;
      // A direct hit on a flat surface pins the vertical speed for 1.2 s.
      StartCoroutine(RestoreYVel(playerSpeed.y)); //Keep traveling in a certain direction up an incline since we hit it directly, even re-apply this force on later frames
    }

    // The parameter t is the hit collider's transform and hides the field t here.
    Obstacle obstaclePhysicScript = PlayerProximity.singleton.GetObstacle(t);
    GameObject trans;
    if(obstaclePhysicScript == null) {  //The hit is not an obstacle, but instead could be the Spectators GameObject
      if(t.GetComponent<Spectator>() != null) {trans = t.gameObject; }
      else { return; } //not a spectator - we could have gotten incomplete contacts to cause this
    } else { trans = obstaclePhysicScript.gameObject; obstaclePhysicScript.Trans(); }

    Rigidbody objectTransRigidBody;

    if(trans.GetComponent<Rigidbody>() != null) {
      objectTransRigidBody = trans.rigidbody;
    } else {
      objectTransRigidBody = trans.AddComponent<Rigidbody>();
    }
    // For example, a player speed of (0,-20,10) launches the object at (0,-30,15).
    objectTransRigidBody.velocity = (playerSpeed * 1.5F); //Make the object flyway at a decent clip
    
    //Make the object spin
    Vector3 randomPercenty = new Vector3(Random.Range(0, 20) - 10, Random.Range(0, 6) - 3, Random.Range(0, 6) - 3);
    objectTransRigidBody.AddTorque(Utilities.ConvertViewRotation(randomPercenty).eulerAngles * 10);
    
    //Don't collide with the player once we've launched
    Collider[] stupidColliders = objectTransRigidBody.transform.GetComponentsInChildren<Collider>();
    foreach(Collider stupidCollider in stupidColliders) {
      // Turning the colliders into triggers stops further collisions with the player before the
      // object is destroyed 1.5 s later.
      stupidCollider.isTrigger = true;
    }
    Destroy(trans, 1.5F);
  }
  
  IEnumerator RestoreYVel(float ySpeed) {
    float startTime = Time.time;
    // Each physics step for 1.2 s it restores the stored vertical speed and keeps the horizontal
    // speed.
    while(Time.time - startTime < 1.2F) {
      Vector3 newVel = rb.velocity;
      rb.velocity = new Vector3(newVel.x, ySpeed, newVel.z);
      yield return new WaitForFixedUpdate();
    }
  }

  void StoreCheckpointsAndScoreHeight() {
    GameObject[] checkpoints = GameObject.FindGameObjectsWithTag("checkpoint");
    foreach(GameObject c in checkpoints) {
      checkpointPositions.Add(c.transform.position);
    }
    // Sorted before the insert so the start position always stays at index 0, whatever its height.
    checkpointPositions.Sort(ReverseYFloatSort);
    checkpointPositions.Insert(0, playerStartPosOrCheckpointPos); //So we've always got a checkpoint at 0
    // Scoring starts once the player falls 5 below the start height.
    nextScoreHeight = playerStartPosOrCheckpointPos.y - 5F;
  }

  //This function descendingly sorts the list of checkpoints such that the first object in the list is the highest one (y axis)
  public int ReverseYFloatSort(Vector3 A, Vector3 B) {
    if(A.y < B.y) return 1;
    if(A.y > B.y) return -1;
    return 0;
  }

  void ProcessCheckpointsAndScoreHeight() {
    float playerYHeight = t.position.y;
    //Score height checkpoint - to make score calculation a bit more efficient, every 4 meters
    if(playerYHeight < nextScoreHeight) {
      PlayerProximity.singleton.ProcessScore();
    } else if(playerYHeight > nextScoreHeight + 8F && playerSpeed.y > 0) {
      nextScoreHeight = nextScoreHeight + 4F;
    }
    //Process gameplay checkpoints
    if(currentWorkingCheckpoint >= checkpointPositions.Count) { return; }
    // At most one checkpoint is passed per frame; passing index 0 only resets the respawn point,
    // without a HUD event or sound.
    if(playerYHeight < checkpointPositions[currentWorkingCheckpoint].y) {
      //Set player start to current checkpoint
      playerStartPosOrCheckpointPos = checkpointPositions[currentWorkingCheckpoint];
      if(currentWorkingCheckpoint > 0) {
        HUD.singleton.ShowHUDEvent(HUDEventType.Checkpoint);
        AudioManager.Singleton.Play(checkpointClip);
        heightAboveWhichNoHugsOrKisses = t.position.y;
      }
      currentWorkingCheckpoint++; // Increment this to continue to update the current checkpoint on subsequent frames of falling
    }
  }
  
  void Jump() {
    if(grounded && !Parachute.singleton.deployed && alive) {
    }  
  }
  
  public IEnumerator DecreaseYDrag(float multiplier, float time) {
    float startTime = Time.time;
    // For example, a multiplier of 0.5 turns a drag of 0.02 into 0.01 for the given time, and the
    // start value is then restored.
    float startingDragYInAir = dragYInAir;
    while(Time.time - startTime < time) {
      dragYInAir = startingDragYInAir * multiplier;
      yield return null;
    }
    dragYInAir = startingDragYInAir;
  }
}
