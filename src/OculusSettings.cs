/*
 * Sets the Oculus CPU and GPU levels to 1 on start.
 */
using UnityEngine;

public class OculusSettings : MonoBehaviour {

    void Start(){
        OVRPlugin.cpuLevel = 1;
        OVRPlugin.gpuLevel = 1;
    }

}
