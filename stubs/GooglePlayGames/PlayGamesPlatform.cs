// Stand-in for the sign-in and leaderboard plug-in (Google Play Games): sign-in succeeds, boards are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform sInstance;

		public static bool DebugLogEnabled { get; set; }

		readonly PlayGamesLocalUser mLocalUser = new PlayGamesLocalUser();
		readonly Dictionary<string, List<long>> mBoards = new Dictionary<string, List<long>>();

		// A fresh platform, with empty boards, for each start of the game.
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			sInstance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			if (sInstance == null) {
				sInstance = new PlayGamesPlatform();
			}
			Social.Active = sInstance;
			return sInstance;
		}

		public ILocalUser localUser { get { return mLocalUser; } }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			EngineLoop.Later(() => {
				if (!mBoards.ContainsKey(board)) {
					mBoards[board] = new List<long>();
				}
				mBoards[board].Add(score);
				callback?.Invoke(true);
			});
		}

		// Prints the board, best score first, one line a score.
		public void ShowLeaderboardUI(string board)
		{
			List<long> scores = mBoards.ContainsKey(board) ? mBoards[board] : new List<long>();
			int rank = 1;
			Console.WriteLine("Leaderboard " + board + ":");
			foreach (long score in scores.OrderByDescending(s => s)) {
				Console.WriteLine("Leaderboard " + board + " #" + rank + ": " + score);
				rank++;
			}
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		public void Authenticate(Action<bool> callback)
		{
			EngineLoop.Later(() => callback?.Invoke(true));
		}
	}
}
