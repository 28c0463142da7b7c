// Stands in for the Google Analytics Plugin for Unity v4 component: an analytics service that logs sessions and events.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void StartSession()
    {
        Debug.Log("[GoogleAnalytics] StartSession");
    }

    public void StopSession()
    {
        Debug.Log("[GoogleAnalytics] StopSession");
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("[GoogleAnalytics] LogEvent " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}
