// Stands in for Stan's Assets SPTwitter and TWResult: a Twitter client that logs what would be posted.
using System;
using UnityEngine;

public class SPTwitter : SA_Singleton<SPTwitter>
{
    public event Action<TWResult> OnTwitterInitedAction = delegate { };
    public event Action<TWResult> OnAuthCompleteAction = delegate { };
    public event Action<TWResult> OnPostingCompleteAction = delegate { };

    public bool IsInited { get; private set; }

    public bool IsAuthed { get; private set; }

    public void Init()
    {
        Debug.Log("[SPTwitter] Init");
        IsInited = true;
        OnTwitterInitedAction(new TWResult(true));
    }

    public void AuthenticateUser()
    {
        Debug.Log("[SPTwitter] AuthenticateUser");
        IsAuthed = true;
        OnAuthCompleteAction(new TWResult(true));
    }

    /// <summary>
    /// Ignores the texture and reports success at once; the real client sends the tweet over the
    /// network, where it can fail.
    /// </summary>
    public void Post(string status, Texture2D texture)
    {
        Debug.Log("[SPTwitter] Post " + status);
        OnPostingCompleteAction(new TWResult(true));
    }

    public void PostWithAuthCheck(string status, Texture2D texture)
    {
        if (!IsAuthed)
        {
            AuthenticateUser();
        }
        Post(status, texture);
    }
}

public class TWResult
{
    public TWResult(bool isSucceeded)
    {
        IsSucceeded = isSucceeded;
    }

    public bool IsSucceeded { get; private set; }
}
