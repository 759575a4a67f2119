/*
 * Builds a ClientData record from the device id, the given fbId, the saved user name, a call
 * counter and five saved integers, and hands it to OSNet.GameServer.Receive.
 */
using UnityEngine;

/// <summary>
/// Sends the player's saved progress to the game server.
/// </summary>
public class AccountManager : PersistentSingleton<AccountManager>
{
    /// <summary>
    /// This counts the calls on this instance, and it starts at 0, so the first record sent carries
    /// 1.
    /// </summary>
    private int sequence;

    public void UpdateToServer(string fbId)
    {
        SaveInfoController save = PersistentSingleton<SaveInfoController>.Instance;
        sequence++;
        ClientData data = new ClientData(SystemInfo.deviceUniqueIdentifier, fbId, PlayerPrefs.GetString("UserName"), sequence,
            save.GetGameInfoWithInteger("GALAXY_SHOOTER_COINS"), save.GetGameInfoWithInteger("HighestLevel"),
            save.GetGameInfoWithInteger("WingManCurrentLevel"), save.GetGameInfoWithInteger("PlayerCurrentLevel"),
            save.GetGameInfoWithInteger("CurrentPlayer"));
        OSNet.GameServer.Receive(data);
    }
}
