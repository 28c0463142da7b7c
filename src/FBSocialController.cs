/*
 * Drives Facebook connect and post requests as a chain of asynchronous steps on the SPFacebook
 * singleton: initialise, log in, then post an image. Connect and Post store the requested
 * operation, the completion callback and the post content, then call FBChainStart, which starts at
 * the first step not yet done. The init, auth and posting events, subscribed in Start, read that
 * shared state to run the next step or report the result through the stored callback. PostNative
 * skips the chain and hands the share to SPShareUtility.
 */
using UnityEngine;
using System;

public class FBSocialController : MonoBehaviour
{
    /// <summary>
    /// The step the chain should finish on; every event handler branches on it, so it must be set
    /// before FBChainStart runs.
    /// </summary>
    FBOperation currentOperation = FBOperation.None;
    Action<bool> currentCallBackAction;
    private string postText;
    private Texture2D postTexure;
    // Use this for initialization
    void Start()
    {
        // Handlers are attached before Init so that its completion event reaches OnInit.
        SA_Singleton<SPFacebook>.Instance.OnInitCompleteAction += OnInit;
        SA_Singleton<SPFacebook>.Instance.OnAuthCompleteAction += OnAuth;
        SA_Singleton<SPFacebook>.Instance.OnPostingCompleteAction += OnPosted;
        SA_Singleton<SPFacebook>.Instance.OnFocusChangedAction += OnFocusChanged;
        SA_Singleton<SPFacebook>.Instance.Init();
    }
    private void FBChainStart()
    {
        Debug.Log("Chain start");
        Debug.Log("Is inited - " + SA_Singleton<SPFacebook>.Instance.IsInited);
        // Each branch resumes at the first unfinished step; later steps then continue from the
        // event handlers.
        if (SA_Singleton<SPFacebook>.Instance.IsInited)
        {
            if (currentOperation == FBOperation.None)
            {
                CallCallbackDelegate(true);
            }
            else
            {
                if (!SA_Singleton<SPFacebook>.Instance.IsLoggedIn)
                {
                    SA_Singleton<SPFacebook>.Instance.Login();
                }
                else
                {
                    if (currentOperation == FBOperation.Connect)
                    {
                        CallCallbackDelegate(true);
                    }
                    else
                    {
                        SA_Singleton<SPFacebook>.Instance.PostImage(postText, postTexure);
                    }
                }
            }
        }
        else
        {
            // Not initialised yet, so OnInit picks the chain up once initialisation finishes.
            SA_Singleton<SPFacebook>.Instance.Init();
        }
    }

    private void CallCallbackDelegate(bool result)
    {
        // The callback is optional; with a null one the result is dropped.
        if (currentCallBackAction != null)
        {
            currentCallBackAction(result);
        }
    }

    public void Connect(Action<bool> completeAction)
    {
        currentOperation = FBOperation.Connect;
        currentCallBackAction = completeAction;
        Debug.Log("FB Connect");
        FBChainStart();
    }

    public void Post(string text, Texture2D image, Action<bool> completeAction)
    {
        currentOperation = FBOperation.Post;
        currentCallBackAction = completeAction;
        postText = text;
        postTexure = image;
        Debug.Log("FB Post");
        FBChainStart();
    }
    public void PostNative(string text,string url, Texture2D image, Action<bool> completeAction)
    {
        SPShareUtility.FacebookShare(text, url, image, completeAction);
    }

    void OnInit()
    {
        Debug.Log("Init completed. Is inited - " + SA_Singleton<SPFacebook>.Instance.IsInited);
        // None means nothing is requested beyond initialisation, so the init result itself is
        // reported.
        if (currentOperation == FBOperation.None)
        {
            CallCallbackDelegate(SA_Singleton<SPFacebook>.Instance.IsInited);
        }
        else
        {
            if (SA_Singleton<SPFacebook>.Instance.IsInited)
            {
                SA_Singleton<SPFacebook>.Instance.Login();
            }
            else
            {
                CallCallbackDelegate(false);
            }
        }
    }

    void OnAuth(FB_Result result)
    {
        Debug.Log("Auth completed. Is logged in - " + SA_Singleton<SPFacebook>.Instance.IsLoggedIn);
        // A Connect ends at login; any other operation goes on to posting only if the login
        // succeeded.
        if (currentOperation == FBOperation.Connect)
        {
            CallCallbackDelegate(SA_Singleton<SPFacebook>.Instance.IsLoggedIn);
        }
        else
        {
            if (SA_Singleton<SPFacebook>.Instance.IsLoggedIn)
            {
                SA_Singleton<SPFacebook>.Instance.PostImage(postText, postTexure);
            }
            else
            {
                CallCallbackDelegate(false);
            }
        }
    }

    void OnPosted(FB_PostResult res)
    {
        Debug.Log("FB Post completed. Result - " + res.IsSucceeded);
        if (!string.IsNullOrEmpty(res.Error))
        {
            Debug.Log("Post Error - " + res.Error);
        }
        // The error text is only logged; the callback receives just the success flag.
        CallCallbackDelegate(res.IsSucceeded);
    }

    void OnFocusChanged(bool focus)
    {
        // Game time stops (timeScale 0) while the app is out of focus and returns to normal speed
        // when focus comes back.
        if (!focus)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
