// Stand-in for Unity 4's Social API (GameCenter / Google Play sign-in): a local platform that keeps reported
// scores and achievement progress in memory and answers every request at once with success.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static LocalPlatform platform = new LocalPlatform();

		public static ISocialPlatform Active { get { return platform; } }

		// Forgets the sign-in, the scores and the achievements (EngineHost.Reset).
		internal static void Reset() { platform = new LocalPlatform(); }

		internal static LocalPlatform Local { get { return platform; } }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
		string userName { get; }
		bool isFriend { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		IUserProfile[] friends { get; }
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}

	public interface IScore
	{
		string userID { get; }
		long value { get; set; }
		int rank { get; }
		string formattedValue { get; }
	}

	public interface ILeaderboard
	{
		void LoadScores(Action<bool> callback);
		IScore localUserScore { get; }
		IScore[] scores { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
		void LoadFriends(ILocalUser user, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	class LocalUser : ILocalUser
	{
		public string id { get { return "local"; } }
		public string userName { get { return "Player"; } }
		public bool isFriend { get { return false; } }
		public Texture2D image { get { return null; } }
		public bool authenticated { get; private set; }
		public IUserProfile[] friends { get { return new IUserProfile[0]; } }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}

	class LocalAchievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100.0; } }
	}

	class LocalPlatform : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser();
		readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
		internal readonly Dictionary<string, LocalAchievement> achievements = new Dictionary<string, LocalAchievement>();

		public ILocalUser localUser { get { return user; } }

		// Keeps the best score of each board.
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (!bestScores.TryGetValue(board, out best) || score > best)
				bestScores[board] = score;
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			LocalAchievement a;
			if (!achievements.TryGetValue(achievementID, out a))
				achievements[achievementID] = a = new LocalAchievement { id = achievementID };
			// A service keeps an achievement at no more than 100%.
			a.percentCompleted = Math.Min(progress, 100.0);
			callback(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback) { callback(achievements.Values.ToArray<IAchievement>()); }

		// Only the local user is known.
		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			// IDs other than "local" are dropped rather than looked up, so the array can be
			// shorter than userIDs.
			callback(userIDs.Where(id => id == user.id).Select(id => (IUserProfile)user).ToArray());
		}

		/// <summary>
		/// The user argument is ignored and nothing is loaded, so friends stays empty.
		/// </summary>
		public void LoadFriends(ILocalUser user, Action<bool> callback) { callback(true); }

		/// <summary>
		/// Writes the achievements to the log instead of opening the platform's achievements
		/// overlay as Unity does.
		/// </summary>
		public void ShowAchievementsUI()
		{
			Debug.Log("Achievements: " + (achievements.Count == 0 ? "none" :
				string.Join(", ", achievements.Values.Select(a => a.id + " " + a.percentCompleted + "%"))));
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("Leaderboards: " + (bestScores.Count == 0 ? "none" :
				string.Join(", ", bestScores.Select(s => s.Key + " " + user.userName + " " + s.Value))));
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		/// <summary>
		/// Unlike Game Center's reset, this clears only the in-memory achievements of this session,
		/// and reported scores stay.
		/// </summary>
		public static void ResetAllAchievements(Action<bool> callback)
		{
			Social.Local.achievements.Clear();
			callback(true);
		}
	}
}
