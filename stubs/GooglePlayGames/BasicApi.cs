// Stands in for the Play Games plugin's BasicApi configuration and player-stats types.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }

    public enum CommonStatusCodes
    {
        Success = 0
    }

    public class PlayerStats
    {
    }
}
