// Stand-in for UnityEngine.Social, the game services (a sign-in service): the local user signs in;
// achievements and leaderboard scores are kept and printed, and the boards print what was reported.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Social
    {
        static readonly List<string> achievements = new List<string>();
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static LocalUser localUser { get; } = new LocalUser();

        internal static void Reset()
        {
            achievements.Clear();
            scores.Clear();
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100 && !achievements.Contains(achievementID))
            {
                achievements.Add(achievementID);
                Console.WriteLine("achievement unlocked: " + achievementID);
            }
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            Console.WriteLine($"score reported: {score} to {board}");
            callback(true);
        }

        public static void ShowAchievementsUI() => Console.WriteLine("achievements: " + string.Join(", ", achievements));

        public static void ShowLeaderboardUI() => Console.WriteLine("leaderboard: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
    }

    public class LocalUser
    {
        /// <summary>
        /// Calls back with success at once; in Unity the sign-in answers through the callback later
        /// and can report failure.
        /// </summary>
        public void Authenticate(Action<bool> callback) => callback(true);
    }
}
