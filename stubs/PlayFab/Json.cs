// Stands in for the PlayFab SDK's JSON namespace, which the scripts import but do not use.
namespace PlayFab.Json
{
    internal static class SimpleJson
    {
    }
}
