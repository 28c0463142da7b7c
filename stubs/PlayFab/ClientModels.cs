// Stands in for the PlayFab client SDK's request and result models.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string TitleId;
        public string CustomId;
        public bool? CreateAccount;
    }

    /// <summary>
    /// Carries only two fields; the SDK's LoginResult also holds a SessionTicket and more.
    /// </summary>
    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
    }

    public class GetTitleDataRequest
    {
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    public class LogEventRequest
    {
        public string EventName;
        public Dictionary<string, object> Body;
    }

    public class WriteTitleEventRequest
    {
        public string EventName;
        public Dictionary<string, object> Body;
    }

    public class WriteEventResponse
    {
        public object CustomData;
    }
}
