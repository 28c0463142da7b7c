// Stands in for the PlayFab client SDK: a game server that logs in by custom id, serves title data and takes events.
using System;
using System.Collections.Generic;
using System.IO;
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
        // The title's data on the server, as its operator sets it: one `key<TAB>value` a line in this file of the
        // persistent data folder.
        public const string TitleDataFile = "TitleData.txt";

        private static readonly Dictionary<string, string> accounts = new Dictionary<string, string>();
        private static bool loggedIn;

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, ErrorCallback errorCallback, object customData)
        {
            string id;
            // CreateAccount is ignored: an unknown CustomId always gets a new account, whereas
            // PlayFab reports an error when CreateAccount is false.
            bool created = !accounts.TryGetValue(request.CustomId, out id);
            if (created)
            {
                // Accounts live only in memory, so ids restart each run.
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
            Dictionary<string, string> data = new Dictionary<string, string>();
            string file = Path.Combine(Application.persistentDataPath, TitleDataFile);
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] pair = line.Split(new[] { '\t' }, 2);
                    if (pair.Length == 2)
                        data[pair[0]] = pair[1];
                }
            Debug.Log("[PlayFab] GetTitleData - " + data.Count + " keys");
            resultCallback(new GetTitleDataResult { Data = data });
        }

        public static void WriteTitleEvent(WriteTitleEventRequest request, Action<WriteEventResponse> resultCallback, ErrorCallback errorCallback, object customData)
        {
            Debug.Log("[PlayFab] WriteTitleEvent " + request.EventName);
            // CustomData gets the event name instead of the customData argument, which PlayFab
            // returns as given.
            if (resultCallback != null) resultCallback(new WriteEventResponse { CustomData = request.EventName });
        }
    }
}
