// Stand-in for the online leaderboard and sign-in service: keeps the names and scores it is sent,
// in memory. Sign-in succeeds unless a test says otherwise. No network.
using System.Collections.Generic;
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
            Scores[playerId] = score;
            Debug.Log($"[leaderboard] score {score}");
        }

    }
}
