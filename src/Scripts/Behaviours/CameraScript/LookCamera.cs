/*
 * Each frame, turns this object to face directly away from the main camera.
 */
using UnityEngine;

public class LookCamera : MonoBehaviour {
    void Start()
    {
        
    }
    void Update()
    {
        var dir = this.transform.position-Camera.main.transform.position;
        this.transform.LookAt(this.transform.position + dir);
    }
}
