/*
 * Wobbles the button continuously with sine waves; on the setup screen it only rolls, elsewhere it
 * also pitches.
 */
using UnityEngine;

public class LeaveButton : Button
{
	public bool setupScreen;

    protected virtual void Update()
    {
        Vector3 euler = t.localRotation.eulerAngles;
        if (!setupScreen)
            euler.x = Mathf.Sin(Time.time * 3.0f) * 12.0f;
        euler.z = Mathf.Sin(Time.time * 3.0f) * (setupScreen ? 4 : 2);
        t.localRotation = Quaternion.Euler(euler);
    }
}
