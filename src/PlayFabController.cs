using Leaderboard;
using SkyGameKit;
using UnityEngine;

/// <summary>
/// Signs in to the leaderboard service and sends it the player's name and endless score.
/// </summary>
public class PlayFabController : MonoBehaviour
{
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
        SgkSingleton<GalaxyUIController>.Instance.ShowLeaderBoard();
    }
}
