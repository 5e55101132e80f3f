/*
 * On a device with a gyroscope, rotates this camera from the device's attitude; without one, it
 * logs a message and removes itself. It inserts a new camParent object between the camera and its
 * old parent, placed at the camera's position and tilted to (90, 90, 0), so the gyro rotation is
 * applied as a local rotation under that fixed base. It also turns off the player camera's random
 * death tumble.
 */
using UnityEngine;

public class iPhoneGyroCam : MonoBehaviour {

	private bool gyroBool;
	private Gyroscope gyro;
	private Quaternion rotFix;

	
	void Start() 
	{
        gyroBool = Input.isGyroAvailable;
        if (gyroBool == false)
        {
            Debug.Log("No gyro available. Cancelling...");
            // Destroy(this) removes only this component; gyroBool stays false, so Update skips its
            // work in the meantime.
            Destroy(this);
        }
        else
        {
            Debug.Log("Gyro available.");

            PlayerCamera.singleton.randomCameraDeathTumble = false;
            
            Transform parent = transform.parent;
            GameObject camParent = new GameObject("camParent");
            camParent.transform.position = transform.position;
            transform.parent = camParent.transform;
            // Reattaching camParent to the camera's old parent keeps the camera in its original
            // hierarchy, one level deeper.
            camParent.transform.parent = parent;

            gyro = Input.gyro;
            gyro.enabled = true;

            camParent.transform.eulerAngles = new Vector3(90, 90, 0);
            // A unit quaternion for a 90-degree turn about the z axis, applied after the device
            // attitude in Update.
            rotFix = new Quaternion(0, 0, 0.7071f, 0.7071f);
        }
	}
	
	void Update () 
	{
        if (gyroBool)
        {
            // Order matters for quaternion products: the attitude is corrected by rotFix first,
            // then by the fixed Euler offset.
            Quaternion camRot = gyro.attitude*rotFix * Quaternion.Euler(0, -45, 90);

            transform.localRotation = camRot;
        }
	}

}
