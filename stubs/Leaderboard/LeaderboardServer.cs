// Stand-in for the online leaderboard and sign-in service: keeps the names and each player's best
// score, in memory, and gives the entries back best first. Sign-in succeeds unless a test says
// otherwise. No network.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Leaderboard
{
    public static class LeaderboardServer
    {
        public static bool SignInAllowed { get; internal set; } = true;
        public static readonly Dictionary<string, string> Names = new Dictionary<string, string>();
        public static readonly Dictionary<string, int> Scores = new Dictionary<string, int>();

        public static bool SignIn(string playerId)
        {
            Debug.Log($"[leaderboard] sign-in {playerId}: {(SignInAllowed ? "ok" : "refused")}");
            return SignInAllowed;
        }

        public static void SetName(string playerId, string name)
        {
            Names[playerId] = name;
            Debug.Log($"[leaderboard] name {name}");
        }

        public static void SubmitScore(string playerId, int score)
        {
            // A lower score does not replace the player's best.
            if (!Scores.TryGetValue(playerId, out int best) || score > best)
                Scores[playerId] = score;
            Debug.Log($"[leaderboard] score {score}");
        }

        /// <summary>The best entries first, at most count: each player's name (the id when no name was sent) and best score.</summary>
        public static List<KeyValuePair<string, int>> GetTop(int count)
        {
            return Scores.OrderByDescending(s => s.Value).Take(count)
                .Select(s => new KeyValuePair<string, int>(Names.TryGetValue(s.Key, out string name) ? name : s.Key, s.Value)).ToList();
        }
    }
}
