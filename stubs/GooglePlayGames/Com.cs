// Stand-in for the sign-in and leaderboard plug-in (Google Play Games' Java bindings): bare types that src/Com names.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}

	public class GoogleApiClient
	{
	}

	public class PendingResult<R> where R : Result
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	using Com.Google.Android.Gms.Common.Api;

	public interface PlayerStats
	{
	}

	public class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
	{
		public Status getStatus() { return null; }

		public PlayerStats getPlayerStats() { return null; }
	}
}
