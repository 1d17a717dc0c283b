/*
 * Keeps a frame delta independent of Time.timeScale; call Init once, then Update each frame before
 * reading deltaTime.
 */
using UnityEngine;

public static class tk2dUITime
{
    static double lastRealTime;
    static float _deltaTime = 1.0f / 60.0f;
    public static float deltaTime { get { return _deltaTime; } }

    public static void Init()
    {
        lastRealTime = Time.realtimeSinceStartup;
        _deltaTime = Time.maximumDeltaTime;
    }

    public static void Update()
    {
        double rt = Time.realtimeSinceStartup;
        if (Time.timeScale < 0.001f) // timescale going to zero might cause deltatime
        {
            // Near-zero scale uses real elapsed time capped at 2/30 s, so a 0.5 s stall yields
            // about 0.067.
            _deltaTime = Mathf.Min(2.0f / 30.0f, (float)(rt - lastRealTime));
        }
        else
        {
            // Dividing out the scale: 0.01 s at timeScale 0.5 gives 0.02.
            _deltaTime = Time.deltaTime / Time.timeScale;
        }
        lastRealTime = rt;
    }
}
