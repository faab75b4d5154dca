// Stand-in for the Google Play Games plugin's client configuration and the declarations its
// client interface names (no behaviour behind them).
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public bool IsSavedGamesEnabled { get; private set; }

        public class Builder
        {
            private bool savedGames;

            public Builder EnableSavedGames()
            {
                this.savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { IsSavedGamesEnabled = this.savedGames };
            }
        }
    }

    public class PlayerStats
    {
    }

    public enum CommonStatusCodes
    {
        Success
    }
}

namespace GooglePlayGames
{
    public interface TokenClient
    {
    }
}
