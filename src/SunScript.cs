/*
 * Makes the object shimmer slightly around the size it had on Awake, setting a new scale every
 * third frame.
 */
using UnityEngine;

public class SunScript : MonoBehaviour {

    Vector3 startScale;
    int slowUpdate = 0;

    void Awake()
    {
        startScale = transform.localScale;
    }

    void Update()
    {
        // The counter passes 0 and 1 and fires on 2. Lerping 10% toward a target of 0.95 to 1.05
        // times the start scale keeps the result between 0.995 and 1.005 of the original.
        if (slowUpdate++ > 1)
        {
            Vector3 targetScale = startScale;
            targetScale *= Random.Range(0.95f, 1.05f);
            transform.localScale = Vector3.Lerp(startScale, targetScale, 0.1f);
            slowUpdate = 0;
        }
    }
}
