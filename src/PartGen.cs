/*
 * Spawns prefab gens[id] at this object's local pose and parents it under the object named Level.
 */
using UnityEngine;

public class PartGen : MonoBehaviour {
    public GameObject[] gens;

    public void SpawnPartGen(int id) {
        GameObject obj = Instantiate(gens[id], transform.localPosition, transform.localRotation) as GameObject;
        obj.transform.parent = GameObject.Find("Level").transform;
    }

}
