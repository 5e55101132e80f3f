/*
 * Component holding two private fields and no methods, so it has no behavior.
 */
using UnityEngine;

public class MobileControlTesting : MonoBehaviour {

    bool showMobileControlScreen = false;

    int mouseSensIndex = 3;

}
