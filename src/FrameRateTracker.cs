/*
 * Keeps a 100-slot ring buffer of frame-rate samples. The caller passes each frame's delta time,
 * and once about 0.1 s of delta has built up, a sample is stored. Readers get the newest sample or
 * an average going backward from it.
 */
using UnityEngine;

public class FrameRateTracker
{
    private const int BufferSize = 100;
    private const float SampleInterval = 0.1f;

    private float[] fpsSamples;
    private float[] sampleDurations;
    private float elapsedSinceSample;
    private int writeIndex;
    private int lastFrameCount;
    private float lastSampleTime;
    /// <summary>
    /// The newest sample is in the slot just before writeIndex, so a writeIndex of 0 reads slot 99.
    /// </summary>
    public float LatestFps { get { return fpsSamples[(writeIndex + BufferSize - 1) % BufferSize]; } }
    /// <summary>
    /// FPS is the frame-counter change divided by elapsed real time, while the stored duration is
    /// the summed delta time.
    /// </summary>
    public void RecordFrameAtSampleInterval(float deltaTime) { elapsedSinceSample += deltaTime; if (elapsedSinceSample >= SampleInterval) { float elapsedRealtime = Time.realtimeSinceStartup - lastSampleTime; int frameDelta = Time.frameCount - lastFrameCount; fpsSamples[writeIndex] = frameDelta / elapsedRealtime; sampleDurations[writeIndex] = elapsedSinceSample; writeIndex = (writeIndex + 1) % BufferSize; lastFrameCount = Time.frameCount; lastSampleTime = Time.realtimeSinceStartup; elapsedSinceSample = 0; } }


    public FrameRateTracker()
    {
        writeIndex = 0;
        elapsedSinceSample = 0;
        fpsSamples = new float[BufferSize];
        sampleDurations = new float[BufferSize];
    }

    public float AverageFpsOverFullSpan(float timeSpan)
    {
        float fpsSum = 0;
        float timeSum = 0;
        int index = writeIndex - 1;
        int count = 0;
        // Each sample is added before the check, so the total passes timeSpan: with 0.1 s samples
        // and a span of 0.25, three samples are averaged.
        while (timeSum <= timeSpan)
        {
            if (index < 0) index += BufferSize;
            fpsSum += fpsSamples[index];
            timeSum += sampleDurations[index];
            index--;
            count++;
            if (count == BufferSize)
            {
                Debug.LogWarning("Too few data to calculate average fps for such long term.");
                break;
            }
        }
        return fpsSum / count;
    }
}
