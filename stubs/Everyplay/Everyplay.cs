// Stands in for the Everyplay SDK: a recording service that records, pauses and plays back on request.
using System;
using UnityEngine;

/// <summary>
/// Keeps only recording and paused flags: both support checks answer true on any device, only the
/// start and stop events are raised, and playback, Show and SetMetadata only log.
/// </summary>
public static class Everyplay
{
    public static event Action<bool> ReadyForRecording;
    public static event Action RecordingStarted;
    public static event Action RecordingStopped;
    public static event Action<int> UploadDidStart;
    public static event Action<int, float> UploadDidProgress;
    public static event Action<int> UploadDidComplete;

    private static bool recording;
    private static bool paused;

    static Everyplay()
    {
        Engine.Resetting += () =>
        {
            recording = paused = false;
            ReadyForRecording = null;
            RecordingStarted = RecordingStopped = null;
            UploadDidStart = UploadDidComplete = null;
            UploadDidProgress = null;
        };
    }

    public static bool IsSupported()
    {
        return true;
    }

    public static bool IsRecordingSupported()
    {
        return true;
    }

    public static bool IsRecording()
    {
        return recording;
    }

    public static bool IsPaused()
    {
        return paused;
    }

    public static void StartRecording()
    {
        Debug.Log("[Everyplay] StartRecording");
        recording = true;
        paused = false;
        if (RecordingStarted != null) RecordingStarted();
    }

    public static void StopRecording()
    {
        Debug.Log("[Everyplay] StopRecording");
        recording = false;
        paused = false;
        if (RecordingStopped != null) RecordingStopped();
    }

    public static void PauseRecording()
    {
        Debug.Log("[Everyplay] PauseRecording");
        paused = true;
    }

    public static void ResumeRecording()
    {
        Debug.Log("[Everyplay] ResumeRecording");
        paused = false;
    }

    public static void PlayLastRecording()
    {
        Debug.Log("[Everyplay] PlayLastRecording");
    }

    public static void Show()
    {
        Debug.Log("[Everyplay] Show");
    }

    public static void SetMetadata(string key, object value)
    {
        Debug.Log("[Everyplay] SetMetadata " + key + " = " + value);
    }
}
