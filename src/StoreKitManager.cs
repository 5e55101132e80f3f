/*
 * Empty component; adding it to an object changes nothing.
 */
using UnityEngine;

public class StoreKitManager : MonoBehaviour {

}
