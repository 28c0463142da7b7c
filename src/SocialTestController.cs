/*
 * Test screen that fires each SocialController action from a button and prints the outcome in
 * DebugText. Start composes the post text and requests a screenshot, whose texture screenDone
 * stores for later posts and shares.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialTestController : MonoBehaviour
{
    [SerializeField]
    ScreenShotCamera screenShotController;
    [SerializeField]
    Text DebugText;
    [SerializeField]
    string AppLink;
    string postString;
    Texture2D postTexture;
    // Use this for initialization
    void Start()
    {
        postString = "Bramevo \n" + AppLink;
         // Capture is asynchronous; until screenDone runs, postTexture is null and the buttons
         // pass null as the image.
         screenShotController.MakeScreenShot("Screen", "Default", gameObject, screenShotController.gameObject, screenDone);        
    }

    void screenDone(Texture2D texture)
    {
        postTexture = texture;
        Debug.Log("Screen texture - " + texture.width + "x" + texture.height);
    }

    public void FBConnectPressed()
    {
        DebugText.text = "Face book connect";
        SocialController.Instance.ConnectFacebook(CallBackResult);
    }
    public void FBPostPressed()
    {
        DebugText.text = "Face book post";
        SocialController.Instance.PostFacebook(postString, null, postTexture, CallBackResult);
    }

    public void TWPostPressed()
    {
        DebugText.text = "Twitter post";
        SocialController.Instance.PostTwitter(CallBackResult);
    }
    public void SocialSharePressed()
    {
        DebugText.text = "Social share";
        SocialController.Instance.SharePic("Bramevo", postString, "share url", "#hashTag", postTexture, null, null, null);
    }
    public void EmailSharePressed()
    {
        DebugText.text = "Email share";
        SocialController.Instance.SendEmail("Bramevo", postString, "tester@mail.example", postTexture, null);
    }

    /// <summary>
    /// Shared completion callback for the connect, post and tweet buttons; it overwrites the label
    /// set when the button was pressed.
    /// </summary>
    public void CallBackResult(bool result)
    {
        DebugText.text = "Operation complete. Result - " + result;
    }
}
