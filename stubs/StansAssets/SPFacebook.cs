// Stands in for Stan's Assets SPFacebook and its results: a Facebook client that logs what would be posted.
using System;
using UnityEngine;

public class SPFacebook : SA_Singleton<SPFacebook>
{
    public event Action OnInitCompleteAction = delegate { };
    public event Action<FB_Result> OnAuthCompleteAction = delegate { };
    public event Action<FB_PostResult> OnPostingCompleteAction = delegate { };
    // Raised when a Facebook window covers the game; the stand-in shows none.
    public event Action<bool> OnFocusChangedAction = delegate { };

    public bool IsInited { get; private set; }

    public bool IsLoggedIn { get; private set; }

    public void Init()
    {
        Debug.Log("[SPFacebook] Init");
        IsInited = true;
        OnInitCompleteAction();
    }

    public void Login()
    {
        Debug.Log("[SPFacebook] Login");
        IsLoggedIn = true;
        OnAuthCompleteAction(new FB_Result { IsSucceeded = true });
    }

    public void PostImage(string caption, Texture2D image)
    {
        Debug.Log("[SPFacebook] PostImage " + caption);
        OnPostingCompleteAction(new FB_PostResult { IsSucceeded = true });
    }
}

public class FB_Result
{
    public bool IsSucceeded { get; set; }

    public string Error { get; set; }
}

public class FB_PostResult : FB_Result
{
}
