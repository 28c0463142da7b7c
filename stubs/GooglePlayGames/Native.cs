// Stands in for the Play Games plugin's native-client types that src/GooglePlayGames/IClientImpl.cs names.
namespace GooglePlayGames
{
    public interface TokenClient
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}
