// Stand-in for Unity's Social API (Game Center on iOS): the local player signs in at once, and every
// score, achievement report and UI call is logged on the "social" channel, e.g.
// `ReportScore(1200, "com.brivaren.airshooter.lbhightestscore")`,
// `ReportProgress("com.brivaren.airshooter.achrankup1", 100)`, `ShowAchievementsUI()`.
// Callbacks run at once (true; false for a report before sign-in).
using System;
using System.Globalization;
using UnityEngine.SocialPlatforms;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Social
	{
		static LocalUser user = new LocalUser();

		public static ILocalUser localUser
		{
			get { return user; }
		}

		public static void ShowLeaderboardUI()
		{
			Runtime.Log("social", "ShowLeaderboardUI()");
		}

		public static void ShowAchievementsUI()
		{
			Runtime.Log("social", "ShowAchievementsUI()");
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Report("ReportScore(" + score + ", \"" + board + "\")", callback);
		}

		public static IAchievement CreateAchievement()
		{
			return new Achievement();
		}

		internal static void Reset()
		{
			user = new LocalUser();
		}

		static void Report(string call, Action<bool> callback)
		{
			bool ok = user.authenticated;
			Runtime.Log("social", ok ? call : call + " refused: not signed in");
			if (callback != null) {
				callback(ok);
			}
		}

		sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Runtime.Log("social", "Authenticate()");
				if (callback != null) {
					callback(true);
				}
			}
		}

		sealed class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }

			public void ReportProgress(Action<bool> callback)
			{
				Report("ReportProgress(\"" + id + "\", " + percentCompleted.ToString(CultureInfo.InvariantCulture) + ")", callback);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		void ReportProgress(Action<bool> callback);
	}
}
