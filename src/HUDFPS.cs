/*
 * Averages the frame rate over each updateInterval and writes it to finalFPS as text for other
 * code to display; the first instance that wakes is exposed through the static singleton.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour 
{
    // It calculates frames/second over each updateInterval,
    // so the display does not keep changing wildly.
    //
    // It is also fairly accurate at very low FPS counts (<10).
    // We do this not by simply counting frames per interval, but
    // by accumulating FPS for each frame. This way we end up with
    // correct overall FPS even if the interval renders something like
    // 5.5 frames.
    public string finalFPS = string.Empty;
    public float updateInterval = 0.5F;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    public static HUDFPS singleton;

    void Awake()
    {
        if (singleton == null)
            singleton = this;
    }

    void Start()
    {
        // The countdown starts here, so a change to updateInterval in the inspector takes effect
        // before the first interval.
        timeleft = updateInterval;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its own instantaneous rate, scaled by the time scale. A 20 ms frame at
        // time scale 1 adds 50, while a time scale of 0 adds nothing, so the reading drops toward
        // 0 while the game is paused.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update FPS text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            // For example, 25 frames of 50 each give 1250 / 25 = 50, shown as "50.00 FPS".
            string format = System.String.Format("{0:F2} FPS", fps);
            finalFPS = format;
            // Any time left over past zero is discarded, so each interval begins fresh at
            // updateInterval.
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
