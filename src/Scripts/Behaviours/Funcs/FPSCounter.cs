/*
 * A coroutine that, every Frequency seconds, divides the frames rendered by the real time elapsed
 * and publishes the rounded rate in a static property.
 */
using System.Collections;
using UnityEngine;


public class FPSCounter : MonoBehaviour
{
    public float Frequency = 0.5f;

    public static int FramesPerSec { get; private set; }

    void Start()
    {
        StartCoroutine(FPS());
    }

    IEnumerator FPS()
    {
        while (true)
        {
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(Frequency);
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;
            // Example: 31 frames over 0.52 s gives 59.6, which rounds to 60.
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
        }
    }
}
