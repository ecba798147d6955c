/*
 * Shows a frame rate on the tk2dTextMesh on the same object, refreshed by a coroutine that runs in
 * an endless loop for as long as the object is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FPSCounter : MonoBehaviour
{

    private tk2dTextMesh fpsLabel;
    public float frequency = 0.5f;
    public int FramesPerSec { get; protected set; }

    void Start()
    {
        fpsLabel = GetComponent<tk2dTextMesh>();
        // Moves the label by half the screen's pixel size divided by 100 toward negative x and y,
        // keeping its depth.
        fpsLabel.transform.position = new Vector3(-Screen.width * 0.5f / 100, -Screen.height * 0.5f / 100, fpsLabel.transform.position.z);
        StartCoroutine(FPS());
    }

    private IEnumerator FPS()
    {
        for (;;)
        {

            // Capture frame-per-second
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            // WaitForSeconds follows timeScale, so in slow motion the interval lasts longer in
            // real time; the rate stays correct because both counts use real time.
            yield return new WaitForSeconds(frequency);
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            // Display it
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);

            fpsLabel.text = "FPS: " + FramesPerSec.ToString();
        }
    }
}
