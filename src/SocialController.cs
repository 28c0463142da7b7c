using System;
using UnityEngine;

/// <summary>
/// Sharing facade for the share buttons: Facebook through FBSocialController, Twitter through
/// TWSocialController.
/// </summary>
public class SocialController : MonoBehaviour
{
    public static SocialController Instance;

    public FBSocialController fbSocialController;
    public TWSocialController twSocialController;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shares on Facebook through the share sheet: the message with its hash tag, the link and the
    /// image. The title and the file are not passed on.
    /// </summary>
    public void ShareMedia(string title, string message, string url, string hashTag, Texture2D image, string filePath, Action<bool> completeAction, Action<NetworkType> shareBeginAction)
    {
        if (shareBeginAction != null)
        {
            shareBeginAction(NetworkType.Facebook);
        }
        fbSocialController.PostNative(message + " " + hashTag, url, image, completeAction);
    }

    public void SharePic(string title, string message, string url, string hashTag, Texture2D image, string filePath, Action<bool> completeAction, Action<NetworkType> shareBeginAction)
    {
        ShareMedia(title, message, url, hashTag, image, filePath, completeAction, shareBeginAction);
    }

    public void ConnectFacebook(Action<bool> completeAction)
    {
        fbSocialController.Connect(completeAction);
    }

    /// <summary>
    /// Posts through the Facebook login; a link goes on its own line under the text.
    /// </summary>
    public void PostFacebook(string text, string url, Texture2D image, Action<bool> completeAction)
    {
        fbSocialController.Post(url == null ? text : text + "\n" + url, image, completeAction);
    }

    /// <summary>
    /// Tweets the game's name, link and first hash tag.
    /// </summary>
    public void PostTwitter(Action<bool> completeAction)
    {
        twSocialController.Post(SaveManager.gameName + "\n" + SaveManager.gameUrl + " " + SaveManager.hashTags[0], null, completeAction);
    }

    /// <summary>
    /// The share plug-in offers no mail here, so the mail is only logged.
    /// </summary>
    public void SendEmail(string subject, string body, string recipient, Texture2D image, Action<bool> completeAction)
    {
        Debug.Log("Send email to " + recipient + ": " + subject + "\n" + body);
    }
}
