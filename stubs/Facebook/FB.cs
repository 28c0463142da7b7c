// Stands in for the Facebook SDK for Unity 6.x (FB, FBResult, FBAppRequestsFilterGroup): logs what would be posted or sent.
using System.Collections.Generic;
using Facebook;
using UnityEngine;

/// <summary>
/// Every call succeeds at once here: Login sets a fixed token with no dialog, and Feed, API and
/// AppRequest hand the callback a fixed success text with no error, whereas the real SDK answers
/// later and may fail or be cancelled.
/// </summary>
public static class FB
{
    public static bool IsLoggedIn { get; private set; }

    public static string AccessToken { get; private set; }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
    {
        Debug.Log("[Facebook] Init");
        onInitComplete();
    }

    public static void Login(string scope, FacebookDelegate callback = null)
    {
        Debug.Log("[Facebook] Login " + scope);
        IsLoggedIn = true;
        AccessToken = "stand-in-access-token";
        if (callback != null) callback(new FBResult("{\"is_logged_in\":true,\"user_id\":\"1\"}"));
    }

    public static void Logout()
    {
        Debug.Log("[Facebook] Logout");
        IsLoggedIn = false;
        AccessToken = null;
    }

    public static void Feed(string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", FacebookDelegate callback = null)
    {
        Debug.Log("[Facebook] Feed " + link + " | " + linkName + " | " + linkCaption + " | " + linkDescription + " | " + picture);
        if (callback != null) callback(new FBResult("{\"post_id\":\"1_1\"}"));
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
    {
        Debug.Log("[Facebook] API " + method + " " + query);
        if (callback != null) callback(new FBResult("{\"id\":\"1\"}"));
    }

    public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        Debug.Log("[Facebook] AppRequest " + title + " | " + message);
        if (callback != null) callback(new FBResult("{\"request\":\"1\",\"to\":[\"2\"]}"));
    }
}

public class FBResult
{
    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }

    public string Error { get; private set; }

    public Texture2D Texture { get; private set; }
}

public class FBAppRequestsFilterGroup : Dictionary<string, object>
{
    public FBAppRequestsFilterGroup(string name, List<string> user_ids)
    {
        this["name"] = name;
        this["user_ids"] = user_ids;
    }
}
