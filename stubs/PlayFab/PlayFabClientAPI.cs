// Stands in for the PlayFab client SDK: a game server that logs in by custom id, serves title data and takes events.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public delegate void ErrorCallback(PlayFabError error);

    public class PlayFabError
    {
        public string ErrorMessage;
    }

    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    public static class PlayFabClientAPI
    {
        // The title's data on the server: empty until given in code.
        public static readonly Dictionary<string, string> TitleData = new Dictionary<string, string>();

        private static readonly Dictionary<string, string> accounts = new Dictionary<string, string>();
        private static bool loggedIn;

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, ErrorCallback errorCallback, object customData)
        {
            string id;
            bool created = !accounts.TryGetValue(request.CustomId, out id);
            if (created)
            {
                id = (accounts.Count + 1).ToString("X16");
                accounts[request.CustomId] = id;
            }
            loggedIn = true;
            Debug.Log("[PlayFab] LoginWithCustomID title " + request.TitleId + " - " + id);
            resultCallback(new LoginResult { PlayFabId = id, NewlyCreated = created });
        }

        public static bool IsClientLoggedIn()
        {
            return loggedIn;
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, ErrorCallback errorCallback, object customData)
        {
            Debug.Log("[PlayFab] GetTitleData - " + TitleData.Count + " keys");
            resultCallback(new GetTitleDataResult { Data = new Dictionary<string, string>(TitleData) });
        }

        public static void WriteTitleEvent(WriteTitleEventRequest request, Action<WriteEventResponse> resultCallback, ErrorCallback errorCallback, object customData)
        {
            Debug.Log("[PlayFab] WriteTitleEvent " + request.EventName);
            if (resultCallback != null) resultCallback(new WriteEventResponse { CustomData = request.EventName });
        }
    }
}
