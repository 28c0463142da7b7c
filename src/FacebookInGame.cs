/*
 * Wraps the Facebook SDK to share a feed post, send friend app requests and record that the player
 * has connected. The public entry points store the wanted action in status and then call
 * CheckCanAction. That method moves through init, then login, then ActionByStatus. FB.Init and
 * FB.Login finish in callbacks (OnInitComplete, LoginCallback), which call ActionByStatus again,
 * so status must still hold the pending action when they run. Whether the player has ever
 * connected is kept in a static flag backed by PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook;
using System.Linq;

public class FacebookInGame : MonoBehaviour
{
    /// <summary>
    /// Read in Awake from "facebook_firstTime", which defaults to 1 (true); only
    /// ConnectFacebookResult sets it to false, and only after a login.
    /// </summary>
    public static bool firstTime;

    /// <summary>
    /// Holds the pending action name that ActionByStatus matches. CallAppRequestAsFriendSelector
    /// can also overwrite it with an exception message, which matches no case.
    /// </summary>
    protected string status = "Ready";
    protected string lastResponse = string.Empty;
    protected bool init = false;
    protected Texture2D lastResponseTexture;

    private string FriendSelectorTitle = string.Empty;
    private string FriendSelectorMessage = "Byte Master";
    private string[] FriendFilterTypes = new[] { "None (default)", "app_users", "app_non_users" };
    /// <summary>
    /// Index into FriendFilterTypes, so 2 filters requests to "app_non_users"; 0 adds no type
    /// filter.
    /// </summary>
    private int FriendFilterSelection = 2;
    private List<string> FriendFilterGroupNames = new List<string>();
    private List<string> FriendFilterGroupIDs = new List<string>();
    /// <summary>
    /// Number of entries read from both FriendFilterGroupNames and FriendFilterGroupIDs, so it must
    /// not exceed either list's length; with 0, no groups are added.
    /// </summary>
    private int NumFriendFilterGroups = 0;
    private string FriendSelectorData = "{}";
    private string FriendSelectorExcludeIds = string.Empty;
    private string FriendSelectorMax = string.Empty;

    private static FacebookInGame _instance = null;
    public static FacebookInGame Instance { get { return _instance; } }
    private void Awake()
    {
        // The component of the most recent Awake becomes the static instance, so a later copy
        // replaces an earlier one.
        _instance = GetComponent<FacebookInGame>();
        firstTime = PlayerPrefs.GetInt("facebook_firstTime", 1) == 1;
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Picks a single message by precedence: error first, then text, then texture, and otherwise
    /// reports an empty response.
    /// </summary>
    protected void Callback(FBResult result)
    {
        lastResponseTexture = null;

        if (!String.IsNullOrEmpty(result.Error))
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!String.IsNullOrEmpty(result.Text))
        {
            lastResponse = "Success Response:\n" + result.Text;
        }
        else if (result.Texture != null)
        {
            lastResponseTexture = result.Texture;
            lastResponse = "Success Response: texture\n";
        }
        else
        {
            lastResponse = "Empty Response\n";
        }
    }
    /// <summary>
    /// Only the step still missing runs here. Init and login each complete in a callback that
    /// reaches ActionByStatus later; when both are already done, the action runs at once.
    /// </summary>
    protected void CheckCanAction()
    {
        Debug.Log("FB: CheckCanAction init = " + init);
        if (!init)
        {
            CallFBInit();
        }
        else if (!FB.IsLoggedIn)
        {
            CallFBLogin();
        }
        else
        {
            Debug.Log("FB: IsLoggedIn = " + FB.IsLoggedIn);
            ActionByStatus();
        }
    }
    protected void ActionByStatus()
    {
        Debug.Log("FB: ActionByStatus status = " + status);
        // Any unmatched value, including the initial "Ready", does nothing.
        switch (status)
        {
            case "ShareDialog":
                CallFBFeed();
                break;

            case "InvateFriends":
                CallAppRequestAsFriendSelector();
                break;

            case "Connect":
                ConnectFacebookResult();
                break;

            default:
                break;
        }
    }
    // =====> Facebook Login
    public void CallFBInit()
    {
        FB.Init(OnInitComplete, OnHideUnity);
    }
    public void OnInitComplete()
    {
        // Setting init makes later CheckCanAction calls skip FB.Init. A session may already exist,
        // so the action can run without a new login.
        init = true;

        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        if (!FB.IsLoggedIn)
        {
            CallFBLogin();
        }
        else
        {
            ActionByStatus();
        }
    }


    public void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    public void CallFBLogin()
    {
        FB.Login("public_profile", LoginCallback);
    }

    void CallFBLoginForPublish()
    {
        FB.Login("publish_actions", LoginCallback);
    }

    /// <summary>
    /// Only a successful login runs the pending action. An error or a cancel only logs and leaves
    /// status unchanged, so the next entry call replaces it.
    /// </summary>
    void LoginCallback(FBResult result)
    {
        Debug.Log("LoginCallback - IsLoggedIn = " + FB.IsLoggedIn);

        if (!String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:\n" + result.Error);
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.Log("Login cancelled by Player");
        }
        else
        {
            Debug.Log("Login was successful!");
            ActionByStatus();
        }
    }

    public void CallFBLogout()
    {
        FB.Logout();
    }
    // =====> End  Facebook Login

    // =====> Facebook Share
    public void ShareDialog()
    {
        status = "ShareDialog";
        CheckCanAction();
    }
    public void CallFBFeed()
    {
        // The post links to SaveManager.gameUrl, and FeedCallback handles the result.
        FB.Feed(
            link: SaveManager.gameUrl,
            linkName: "Are you ready for the challenge?",
            linkCaption: "Bramevo",
            linkDescription: "Try to be a Hero!",
            picture: "https://cdn.example/oneset/BramevoPostBanner.png",
            callback: FeedCallback
        );
    }
    /// <summary>
    /// Graph API post to the user's feed; like ApiName and ApiScore, it reports to FeedCallback.
    /// </summary>
    public void ApiFeed()
    {
        var query = new Dictionary<string, string>();
        query["access_token"] = FB.AccessToken;
        query["message"] = "Test";
        FB.API("/me/feed", HttpMethod.POST, FeedCallback, query);
    }
    public void ApiName()
    {
        var query = new Dictionary<string, string>();
        query["fields"] = "last_name";
        FB.API("/me", HttpMethod.GET, FeedCallback, query);
    }
    public void ApiScore()
    {
        // Posts a fixed score of 10000, sent as the string "10000".
        int score = 10000;
        var scoreData = new Dictionary<string, string>();
        scoreData["score"] = score.ToString();
        FB.API("/me/scores", HttpMethod.POST, FeedCallback, scoreData);
    }
    /// <summary>
    /// Uses the same precedence as Callback. An error is only logged, and any non-empty text leads
    /// to ShareResult(true).
    /// </summary>
    protected void FeedCallback(FBResult result)
    {
        lastResponseTexture = null;

        if (!String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Feed Error Response:\n" + result.Error);
        }
        else if (!String.IsNullOrEmpty(result.Text))
        {
            Debug.Log("Feed Success Response:\n" + result.Text);
            if (result.Text.Contains("post"))
            {
                ShareResult(true);
            }
            else
            {
                ShareResult(true);
            }
        }
        else if (result.Texture != null)
        {
            lastResponseTexture = result.Texture;
            this.lastResponse = "Feed Success Response: texture\n";
        }
        else
        {
            Debug.Log("Empty Response\n");
        }
    }
    public void ShareResult(bool result)
    {
        if (result) {
        }
    }
    // =====> End  Facebook Share

    // =====> Facebook Invate
    public void CallAppRequestAsFriendSelector()
    {
        // parse user inputs
        int? maxRecipients = null;
        // An empty string means no limit, so null is passed on. For example, "5" gives 5, while
        // non-numeric text leaves null and puts the exception message into status.
        if (this.FriendSelectorMax != string.Empty)
        {
            try
            {
                maxRecipients = int.Parse(this.FriendSelectorMax);
            }
            catch (Exception e)
            {
                this.status = e.Message;
            }
        }

        // For example, "1,2" becomes ["1","2"]; an empty string passes null instead of an empty
        // array.
        string[] excludeIds = (this.FriendSelectorExcludeIds == string.Empty) ? null : this.FriendSelectorExcludeIds.Split(',');

        List<object> filters = new List<object>();
        if (FriendFilterSelection > 0)
        {
            filters.Add(FriendFilterTypes[FriendFilterSelection]);
        }
        if (NumFriendFilterGroups > 0)
        {
            for (int i = 0; i < NumFriendFilterGroups; i++)
            {
                // Each group pairs the name at index i with the comma-split IDs at the same index.
                filters.Add(new FBAppRequestsFilterGroup(FriendFilterGroupNames[i], FriendFilterGroupIDs[i].Split(',').ToList<string>()));
            }
        }

        // An empty filter list is passed as null rather than as an empty list.
        FB.AppRequest(
            message: this.FriendSelectorMessage,
            filters: (filters.Count > 0) ? filters : null,
            excludeIds: excludeIds,
            maxRecipients: maxRecipients,
            data: this.FriendSelectorData,
            title: this.FriendSelectorTitle,
            callback: this.InvateFriendsCallback
        );
    }
    public void InvateFriends()
    {
        status = "InvateFriends";
        CheckCanAction();
    }

    protected void InvateFriendsCallback(FBResult result)
    {
        lastResponseTexture = null;

        // Some platforms return the empty string instead of null.
        if (!String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Invate Friends Error Response:\n" + result.Error);
        }
        else if (!String.IsNullOrEmpty(result.Text))
        {
            Debug.Log("Invate Friends Success Response:\n" + result.Text);
            // The invite counts as sent only when the response text contains "request"; any other
            // text reports failure.
            if (result.Text.Contains("request"))
            {
                InvateFriendsResult(true);
            }
            else
            {
                InvateFriendsResult(false);
            }
        }
        else if (result.Texture != null)
        {
            lastResponseTexture = result.Texture;
            lastResponse = "Success Response: texture\n";
        }
        else
        {
            Debug.Log("Empty Response\n");
        }
    }
    public void InvateFriendsResult(bool result)
    {
        if (result)
        {
            Debug.Log("Invate Friends Success Response");
        }
        else
        {
            Debug.Log("Invate Friends Error Response");
        }
    }
    // =====> Facebook Invate


    // =====> Facebook Connect
    public void ConnectFacebook()
    {
        status = "Connect";
        CheckCanAction();
    }
    /// <summary>
    /// Saves the connection so that the next Awake reads firstTime as false. If the player is not
    /// logged in, nothing changes.
    /// </summary>
    protected void ConnectFacebookResult()
    {
        if (FB.IsLoggedIn)
        {
            firstTime = false;
            PlayerPrefs.SetInt("facebook_firstTime", 0);
        }
    }
    // =====> End Facebook Connect
}
