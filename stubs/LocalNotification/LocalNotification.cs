// Stands in for the unity-android-notifications plugin's LocalNotification: logs what is scheduled or cancelled.
using UnityEngine;

public static class LocalNotification
{
    public enum NotificationExecuteMode
    {
        Inexact,
        Exact,
        ExactAndAllowWhileIdle
    }

    /// <summary>
    /// bgColor is neither used nor logged; the plugin colours the notification with it.
    /// </summary>
    public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", NotificationExecuteMode executeMode = NotificationExecuteMode.Inexact)
    {
        Debug.Log("[LocalNotification] Send " + id + " in " + delay + " s: " + title + " - " + message + " (sound " + sound + ", vibrate " + vibrate + ", lights " + lights + ", icon " + bigIcon + ", " + executeMode + ")");
    }

    public static void CancelNotification(int id)
    {
        Debug.Log("[LocalNotification] Cancel " + id);
    }
}
