namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// DataSource
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read cached or network.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Read from network only.
        /// </summary>
        ReadNetworkOnly,
    }
}
