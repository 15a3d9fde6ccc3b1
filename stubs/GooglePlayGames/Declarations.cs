// Stand-in for the sign-in and leaderboard plug-in (Google Play Games): bare types that src/GooglePlayGames names.
namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
		Success = 0,
	}

	public enum ResponseStatus
	{
		Success = 1,
	}

	public class PlayerStats
	{
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	internal class PlatformConfiguration
	{
	}
}
