using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats {
/// An interface for the Stats API.
///
/// @see Games.Stats
public interface Stats {
/// Load the player stats for the user associated with the gameHelper.
///
/// @param forceReload If false, this call will return cached data. If true, this call will
///         skip the cache.
Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
}

/// <summary>
/// Extends Result, so getStatus is available next to getPlayerStats.
/// </summary>
public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result {

PlayerStats getPlayerStats();
}
} // namespace com Google Android Gms Games Stats
