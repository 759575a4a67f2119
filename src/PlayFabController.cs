using System.Collections.Generic;
using Leaderboard;
using SkyGameKit;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Signs in to the leaderboard service, sends it the player's name and endless score, and shows
/// its best entries in the leaderboard's rows.
/// </summary>
public class PlayFabController : MonoBehaviour
{
    /// <summary>
    /// The leaderboard's rows, best first.
    /// </summary>
    [SerializeField] private Text[] rows = new Text[0];

    void Start()
    {
        PersistentSingleton<GameStatistics>.Instance.isLoginPlayfab = LeaderboardServer.SignIn(SystemInfo.deviceUniqueIdentifier);
    }

    public void UpdateUserName(string userName)
    {
        PersistentSingleton<SaveInfoController>.Instance.SaveGameInfoWithString("UserName", userName);
        LeaderboardServer.SetName(SystemInfo.deviceUniqueIdentifier, userName);
    }

    public void UpdateScore()
    {
        LeaderboardServer.SubmitScore(SystemInfo.deviceUniqueIdentifier, PersistentSingleton<GameStatistics>.Instance.scoreOfEndless);
        // Each row shows its rank, then the entry's name and score; a row with no entry keeps its rank alone.
        List<KeyValuePair<string, int>> top = LeaderboardServer.GetTop(rows.Length);
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i].text = i < top.Count ? string.Format("{0}. {1} {2}", i + 1, top[i].Key, top[i].Value) : (i + 1) + ".";
        }
        SgkSingleton<GalaxyUIController>.Instance.ShowLeaderBoard();
    }
}
