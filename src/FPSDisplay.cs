/*
 * Logs a running average of frame time each frame, moving 10% toward each new delta.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {

        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        Debug.Log("[" + deltaTime +"]");
    }
}
