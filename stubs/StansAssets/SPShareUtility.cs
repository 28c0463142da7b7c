// Stands in for Stan's Assets SPShareUtility: the native share sheet, which logs what would be shared.
using System;
using UnityEngine;

public static class SPShareUtility
{
    public static void FacebookShare(string text, string url, Texture2D image, Action<bool> callback)
    {
        Debug.Log("[SPShareUtility] FacebookShare " + text + " " + url);
        if (callback != null) callback(true);
    }

    public static void TwitterShare(string text, string url, Texture2D image, Action<bool> callback)
    {
        Debug.Log("[SPShareUtility] TwitterShare " + text + " " + url);
        if (callback != null) callback(true);
    }

    public static void UploadCompleted(string url)
    {
        Debug.Log("[SPShareUtility] UploadCompleted " + url);
    }
}
