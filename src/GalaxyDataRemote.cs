/*
 * Holds two gem amounts read from Unity Remote Settings, each with a coded default used when the
 * key is absent. Start reads them once and subscribes to RemoteSettings.Updated so later fetches
 * overwrite them, and OnDestroy removes that handler.
 */
using UnityEngine;

public class GalaxyDataRemote : PersistentSingleton<GalaxyDataRemote>
{
    private const string KEY_GEM_RECEIVE_VIDEO  = "GEM_RECEIVE_WHEN_CLICK_VIDEO_ADS";
    private const string KEY_GEM_BONUS_COMPLETE_MISSION = "GEM_BONUS_WHEN_COMPLETE_MISSION";

    private int DEFAULT_GEM_RECEIVE_VIDEO = 500;
    private int DEFAULT_GEM_BONUS_COMPLETE_MISSION = 50;
    public int GemReceiveWhenClickVideo { get; private set; }
    public int GemBonuWhenCompleteMission { get; private set; }


    void Start()
    {
        // The values kept from the last fetch, or the defaults, hold until an update comes.
        HandleRemoteUpdate();
        RemoteSettings.Updated += HandleRemoteUpdate;
    }

    void HandleRemoteUpdate()
    {
        GemReceiveWhenClickVideo = RemoteSettings.GetInt(KEY_GEM_RECEIVE_VIDEO, DEFAULT_GEM_RECEIVE_VIDEO);
        // A remote value of 0 also falls back to the default of 500; the mission bonus below has
        // no such check, so a remote 0 stays 0.
        if (GemReceiveWhenClickVideo == 0)
        {
            GemReceiveWhenClickVideo = DEFAULT_GEM_RECEIVE_VIDEO;
        }
        GemBonuWhenCompleteMission = RemoteSettings.GetInt(KEY_GEM_BONUS_COMPLETE_MISSION, DEFAULT_GEM_BONUS_COMPLETE_MISSION);
    }

    private void OnDestroy()
    {
        RemoteSettings.Updated -= HandleRemoteUpdate;
    }


}
