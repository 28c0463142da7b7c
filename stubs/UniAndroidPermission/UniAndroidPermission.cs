// Stands in for the UniAndroidPermission plugin: logs each request and grants it.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidPermission
{
    ACCESS_COARSE_LOCATION, ACCESS_FINE_LOCATION, ADD_VOICEMAIL, BODY_SENSORS, CALL_PHONE, CAMERA, GET_ACCOUNTS,
    PROCESS_OUTGOING_CALLS, READ_CALENDAR, READ_CALL_LOG, READ_CONTACTS, READ_EXTERNAL_STORAGE, READ_PHONE_STATE,
    READ_SMS, RECEIVE_MMS, RECEIVE_SMS, RECEIVE_WAP_PUSH, RECORD_AUDIO, SEND_SMS, USE_SIP, WRITE_CALENDAR,
    WRITE_CALL_LOG, WRITE_CONTACTS, WRITE_EXTERNAL_STORAGE
}

public static class UniAndroidPermission
{
    private static readonly HashSet<AndroidPermission> granted = new HashSet<AndroidPermission>();

    public static bool IsPermitted(AndroidPermission permission)
    {
        return granted.Contains(permission);
    }

    /// <summary>
    /// Grants every request at once without a dialog, so onDeny is never called; on Android the
    /// user can refuse.
    /// </summary>
    public static void RequestPremission(AndroidPermission permission, Action onAllow = null, Action onDeny = null)
    {
        Debug.Log("[UniAndroidPermission] Request " + permission);
        granted.Add(permission);
        if (onAllow != null) onAllow();
    }
}
