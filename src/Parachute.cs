/*
 * Runs the player's parachute. Update calls Deploy when the parachute input is pressed in the air,
 * and Deploy does nothing once deployed is set. Deploy lowers the input factors, plays the open
 * clip, animates the HUD icon and starts three coroutines. SlowDown damps the fall until it is
 * near parachuteFallSpeed, after which Update holds that speed every frame. While deployed and
 * airborne, Update also builds a horizontal push from the camera heading for FixedUpdate to apply,
 * and sways the camera roll. The game-end event stops the loop sound and the canopy spin.
 */
using UnityEngine;
using System.Collections;

public class Parachute : MonoBehaviour {
    public bool deployed;
    public bool fullyDeployed;
    public float parachuteFallSpeed = -10;
    public float parachuteFallSpeedSlowDownFactor;
    private Vector3 lastTransformForward = Vector3.zero;

    public Transform parachuteT;
    public AudioClip parachuteOpenClip;
    public AudioClip parachuteLoopClip;
    private AudioSource parachuteSource;

    public float parachuteLateralForce = 10;
    public float parachuteLateralForceLimit = 10;
    public float parachuteXLookSlowdownFactor = 0.2f;
    public float zRotBounds;
    public float camRollSpeed;
    private float curRot;
    private float zRot;
    private bool directionRight = true;

    private float holdOTime;
    private bool hasAchievedHoldO;

    private bool gameOver;

    // Singleton
    public static Parachute singleton;
    /// <summary>
    /// The first instance to wake becomes the singleton, and later instances leave it unchanged.
    /// </summary>
    private void Awake() {
        if (singleton == null) singleton = this;
    }

    private void Start() {
        // This needs GameController.singleton to be set before Start, and OnDestroy removes the
        // handler again.
        GameController.singleton.GameEndEvent += EndGameHandler;
    }

    /// <summary>
    /// Seconds left before the HUD parachute icon is hidden; Update counts it down only after
    /// deployment.
    /// </summary>
    private float parachuteTweenTime;

    public void Deploy() {
        if (deployed) return;
        print("Deploying parachute");
        deployed = true;
        AudioManager.Singleton.Play(parachuteOpenClip);
        // Nothing shown here restores these input factors, so steering stays damped while
        // deployed.
        GameInput.singleton.adFactor = 0.5f;
        GameInput.singleton.wsFactor = 0.3f;
        parachuteT.GetChild(0).renderer.enabled = true;
        HUD.singleton.ShowHUDEvent(HUDEventType.ParachuteDeployed);
        parachuteTweenTime = 0.6f;

        // The icon fades out over 0.4 s, grows toward scale 40 and then, after 0.1 s, tweens down
        // toward 20.
        iTween.ColorTo(HUD.singleton.ParachuteObject, iTween.Hash("color", new Color(1, 1, 1, 0), "time", 0.4f, "transition", "easeOutCubic"));
        iTween.ScaleTo(HUD.singleton.ParachuteObject, iTween.Hash("scale", new Vector3(1, 40, 40), "time", 0.3f, "transition", "easeOutCubic"));
        iTween.ScaleTo(HUD.singleton.ParachuteObject, iTween.Hash("scale", new Vector3(1, 20, 20), "time", 0.3f, "transition", "easeInCubic", "delay", 0.1f));
        StartCoroutine("SlowDown");
        StartCoroutine("Shake");
        StartCoroutine(PlayLoopingParachute());
    }

    private IEnumerator SlowDown() {
        PostEffectsQualityManager.Singleton.EnableMotionBlur(true);
        float timeDeployed = 0;
        while (true) {
            Vector3 newVel = Player.singleton.rb.velocity;
            timeDeployed += Time.deltaTime;
            // Both conditions must hold, so the slow-down lasts at least one second. With the
            // default -10, it ends once vertical speed is above -13.
            if (newVel.y > parachuteFallSpeed - 3 && timeDeployed > 1) {
                fullyDeployed = true;
                PlayerCamera.singleton.extraCamShake = 1;
                PostEffectsQualityManager.Singleton.EnableMotionBlur(false);
                yield break;
            }

            // This removes a fraction of vertical velocity each frame. For example, with factor 2,
            // dt 0.02 and vy -50, it takes off -2, leaving -48.
            newVel.y -= parachuteFallSpeedSlowDownFactor * newVel.y * Time.deltaTime;

            Player.singleton.rb.velocity = newVel;
            yield return null;
        }
    }

    private IEnumerator Shake() {
        float startTime = Time.time;

        // For one second the camera shakes hard, and for the first 0.6 s it also pitches by -1.2
        // every frame.
        while(Time.time - startTime < 1) {
            if(Time.time - startTime < 0.6f)
                PlayerCamera.singleton.curRot += new Vector3(-1.2f, 0, 0);
            PlayerCamera.singleton.extraCamShake = 5;
            yield return null;
        }
        PlayerCamera.singleton.extraCamShake = 1;
    }

    private IEnumerator PlayLoopingParachute() {
        // The 0.2 s gap lets the open clip start first. The returned source is kept so
        // EndGameHandler can stop it.
        yield return new WaitForSeconds(0.2f);
        parachuteSource = AudioManager.Singleton.Play(parachuteLoopClip, 1, 1, true);
    }

    private Vector3 forwardPushVec;
    private void Update() {
        if (GameInput.Parachute && !Player.singleton.grounded && !deployed)
            Parachute.singleton.Deploy();

        if (deployed) {
            parachuteTweenTime -= Time.deltaTime;
        }
        // Once the countdown passes zero it is clamped, but deployed stays true, so it goes
        // negative again and the icon is deactivated every frame from then on.
        if (parachuteTweenTime < 0) {
            parachuteTweenTime = 0;
            HUD.singleton.ParachuteObject.SetActive(false);
        }

        if (deployed && !Player.singleton.grounded) {
            // After SlowDown finishes, vertical speed is overwritten every frame; kinematic bodies
            // are skipped.
            if (fullyDeployed) {
                Vector3 newVel = Player.singleton.rb.velocity;
                newVel.y = parachuteFallSpeed;
                if(!Player.singleton.rb.isKinematic)
                    Player.singleton.rb.velocity = newVel;
            }

            // The camera forward is flattened to the horizontal plane and eased 10% toward from
            // last frame's heading.
            Vector3 camForward = PlayerCamera.singleton.t.forward;
            camForward.y = 0;
            camForward.Normalize();
            Vector3 slerpedVec = Vector3.Slerp(lastTransformForward, camForward, 0.1f);

            forwardPushVec = slerpedVec * parachuteLateralForce;
            // Each axis is clamped on its own. For example, with force 10, limit 5 and heading
            // (0.8, 0, 0.6), the push (8, 0, 6) becomes (5, 0, 5).
            forwardPushVec.z = Mathf.Clamp(forwardPushVec.z, -(parachuteLateralForceLimit), parachuteLateralForceLimit);
            forwardPushVec.x = Mathf.Clamp(forwardPushVec.x, -(parachuteLateralForceLimit), parachuteLateralForceLimit);
            forwardPushVec.y = 0;

            RollCamera();
            // Stops parachute from spinning when the game is over
            if(!gameOver) 
                parachuteT.Rotate(Vector3.up * Time.deltaTime * 1200, Space.Self);
            lastTransformForward = camForward;

            // Holding o achievement
            if (Input.GetKey(KeyCode.O)) holdOTime += Time.deltaTime;
            if (holdOTime > 20 && !hasAchievedHoldO) {
                hasAchievedHoldO = true;
                Achievement.Singleton.EarnAchievement(AchievementTypes.achievement_keyendurance, 1);
            }
        }
    }

    private void FixedUpdate() {
        // This applies the push Update last computed, once per physics step.
        if (deployed && !Player.singleton.grounded)
            Player.singleton.rb.AddForce(forwardPushVec);
    }

    private void RollCamera() {
        // The roll direction flips within one degree of a bound. With zRotBounds 10, it flips
        // above 9 going right and below -9 going left, which gives a continuous sway.
        if ((directionRight && zRot > zRotBounds - 1) || (!directionRight && zRot < -zRotBounds + 1)) directionRight = !directionRight;

        if (directionRight) {
            // curRot carries the damping velocity between calls. The smooth time scales with the
            // frame time, and the max speed is half of camRollSpeed.
            zRot = Mathf.SmoothDampAngle(zRot, zRotBounds, ref curRot, camRollSpeed * Time.deltaTime, camRollSpeed / 2);
        } else {
            zRot = Mathf.SmoothDampAngle(zRot, -zRotBounds, ref curRot, camRollSpeed * Time.deltaTime, camRollSpeed / 2);
        }

        PlayerCamera.singleton.rotationZ = zRot;
    }

    private void EndGameHandler(bool success) {
        // parachuteSource is null if the loop never started.
        if(parachuteSource != null) parachuteSource.Stop();
        gameOver = true;
    }

    private void OnDestroy() {
        // This guard covers the case where the GameController is destroyed first.
        if(GameController.singleton != null)
            GameController.singleton.GameEndEvent -= EndGameHandler;
    }
}
