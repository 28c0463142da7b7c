/*
 * Posts text and an image to Twitter through the SPTwitter singleton, running initialization and
 * authentication first when they are needed. Post stores the text, image and callback, then starts
 * at the first step still missing. Each completion handler either moves on to the next step or
 * reports false to the stored callback. The posting event then reports the final result. The
 * handlers are subscribed in Start, so the chain can only advance after Start has run. PostNative
 * skips this chain and hands everything to SPShareUtility instead.
 */
using UnityEngine;
using System;

public class TWSocialController : MonoBehaviour {

	private Action<bool> currentCallBackAction;

	private string postText;
	private Texture2D postImage;

	void Start() {

		SA_Singleton<SPTwitter>.Instance.OnPostingCompleteAction += OnPostingCompleteAction;
		SA_Singleton<SPTwitter>.Instance.OnAuthCompleteAction += OnAuthCompleteAction;
		SA_Singleton<SPTwitter>.Instance.OnTwitterInitedAction += OnInitCompleteAction;
	}

	public void PostNative(string text, string url, Texture2D image, Action<bool> completeAction) {
		
		SPShareUtility.TwitterShare(text, url, image, completeAction);
	}

	public void Post(string text, Texture2D image, Action<bool> completeAction) {

		// Kept for OnAuthCompleteAction, which posts these once authentication has finished.
		postText = text;
		postImage = image;

		currentCallBackAction = completeAction;

		if(SA_Singleton<SPTwitter>.Instance.IsInited)
		{
			if(SA_Singleton<SPTwitter>.Instance.IsAuthed)
				SA_Singleton<SPTwitter>.Instance.Post(text, image);
			else
				SA_Singleton<SPTwitter>.Instance.AuthenticateUser();
		}
		else
			SA_Singleton<SPTwitter>.Instance.Init();
	}

	public void PostWithAuth(string text, Texture2D image, Action<bool> completeAction) {

		currentCallBackAction = completeAction;

		if(SA_Singleton<SPTwitter>.Instance.IsInited)
			SA_Singleton<SPTwitter>.Instance.PostWithAuthCheck(text, image);
		else
			Post(text, image, completeAction);
	}

	
	private void OnInitCompleteAction(TWResult result) {
		
		if(result.IsSucceeded) {
			SA_Singleton<SPTwitter>.Instance.AuthenticateUser();
		} else {
			currentCallBackAction(false);
		}
	}
	
	private void OnAuthCompleteAction(TWResult result) {
		
		if(result.IsSucceeded) {
			SA_Singleton<SPTwitter>.Instance.Post(postText, postImage);
		} else {
			currentCallBackAction(false);
		}
	}
	
	
	private void OnPostingCompleteAction(TWResult result) {
		
		Debug.Log ("TW Social Post complete - " + result.IsSucceeded);
		
		if(currentCallBackAction != null) {
			currentCallBackAction(result.IsSucceeded);
		}
	}

}
