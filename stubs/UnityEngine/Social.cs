// Part of the plain stand-in for the Unity engine: the social platform API with no signed-in user (reports and loads answer false or empty).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		sealed class LocalUser : ILocalUser { public bool authenticated => false; }

		sealed class Leaderboard : ILeaderboard
		{
			public string id { get; set; }
			public SocialPlatforms.Range range { get; set; }
			public IScore localUserScore => null;
			public IScore[] scores => new IScore[0];
			public void LoadScores(Action<bool> callback) => callback?.Invoke(false);
		}

		/// <summary>
		/// This user never becomes authenticated, and the stub's ILocalUser has only the
		/// authenticated flag, unlike Unity's, which also has Authenticate, so nothing here can
		/// sign in.
		/// </summary>
		public static ILocalUser localUser { get; } = new LocalUser();
		public static ILeaderboard CreateLeaderboard() => new Leaderboard();
		public static void LoadAchievements(Action<IAchievement[]> callback) => callback?.Invoke(new IAchievement[0]);
		public static void LoadScores(string leaderboardID, Action<IScore[]> callback) => callback?.Invoke(new IScore[0]);
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
		public static void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
		public static void ShowAchievementsUI() { }
		public static void ShowLeaderboardUI() { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser { bool authenticated { get; } }

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
		bool completed { get; }
	}

	public interface IScore
	{
		string userID { get; }
		string formattedValue { get; }
		int rank { get; }
		DateTime date { get; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		Range range { get; set; }
		IScore localUserScore { get; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}

	public struct Range
	{
		public int from, count;
		public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ResetAllAchievements(Action<bool> callback) => callback?.Invoke(false);
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
	}
}
