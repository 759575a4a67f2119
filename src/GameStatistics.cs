/*
 * Holds session-wide game state in a persistent singleton. It caches the gem total, the selected
 * level and the last video watch time, reloads each one from PlayerPrefs or SaveInfoController
 * when the cache looks unset, and writes it back on every set. Star records for a level are packed
 * as a three-digit number, one decimal digit per play mode.
 */
using UnityEngine;
using SkyGameKit;
using System;

[System.Serializable]
public enum ModeState
{
    NONE = 0,
    ENDLESS = 1,
    NORMAL = 2,
    TIMEMODE = 3
}
public class GameStatistics:PersistentSingleton<GameStatistics>
{
    public int FirstTimeSession = -1;
    public int maxLevel = 70;
    public int currentLevelscore;
    public int currentLevelstar;
    public int countShowAds = -1;
    
    private int totalGem;
    public int totalGemCountingInALevel;

    public int gamePlayMode;
    public int currentLevelTotalStar;
    [NonSerialized]
    public bool hack = false;
    public ModeState mode = ModeState.NONE;
    public int scoreOfEndless;
    public bool isLoginPlayfab;

    private int currentLevel = -1;
    private int[] currentTotalStarInArray = new int[3];
    public int playerKind;
    public int[] currentLevelStarInCurrentModeArray = new int[3];
    private bool isFirstTimeUserSession = false;

    private long timeWatchedVideo = 0;
    public const string TIME_WATCHED_KEY = "time_watched";

    void Start()
    {
        // 999 can only come back when the key is missing. The key is then set to 0, so later
        // launches are not flagged as first sessions.
        FirstTimeSession = PlayerPrefs.GetInt("FirstTimeSession",999);
        totalGem = PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("GALAXY_SHOOTER_COINS");
        if(FirstTimeSession == 999)
        {
            isFirstTimeUserSession = true;
            PlayerPrefs.SetInt("FirstTimeSession", 0);
        }
        playerKind = PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("CurrentPlayer");
    }

    public void PlusTotalGem(int plus)
    {
        totalGem += plus;
        PersistentSingleton<SaveInfoController>.Instance.SaveGameInfoWithInteger("GALAXY_SHOOTER_COINS", totalGem);
        AccountManager.Instance.UpdateToServer("");
    }

    public void SetTotalGem(int total)
    {
        totalGem = total;
        PersistentSingleton<SaveInfoController>.Instance.SaveGameInfoWithInteger("GALAXY_SHOOTER_COINS", totalGem);
    }

    public int GetTotalGem()
    {
        // Zero counts as unset, so a real total of zero is read again from storage on every call.
        if (totalGem == 0)
        {
            if (PlayerPrefs.HasKey("GALAXY_SHOOTER_COINS"))
            {
                totalGem = PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("GALAXY_SHOOTER_COINS");
            }
        }
        return totalGem;
    }

    public int GetCurrentLevel()
    {
        // -1 marks a level not yet loaded.
        if (currentLevel == -1)
        {
            currentLevel = PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("CurrentLevelSelectByUser");
        }
        return currentLevel;
    }

    public void SetCurrentLevel(int level)
    {
        currentLevel = level;
        PersistentSingleton<SaveInfoController>.Instance.SaveGameInfoWithInteger("CurrentLevelSelectByUser", level);
        // HighestLevel only grows: with a highest of 5, selecting 3 leaves it at 5.
        if (PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("HighestLevel") < currentLevel)
        {
            PersistentSingleton<SaveInfoController>.Instance.SaveGameInfoWithInteger("HighestLevel", currentLevel);
        }
    }

    /// <summary>
    /// Splits the packed star value into hundreds, tens and ones: 213 gives [2, 1, 3].
    /// </summary>
    public int[] ConvertTotalStarToArray()
    {
        currentTotalStarInArray[0] = currentLevelTotalStar / 100;
        currentTotalStarInArray[1] = (currentLevelTotalStar - currentTotalStarInArray[0] * 100) / 10;
        currentTotalStarInArray[2] = currentLevelTotalStar - currentTotalStarInArray[0] * 100 - currentTotalStarInArray[1] * 10;
        return currentTotalStarInArray;
    }

    /// <summary>
    /// Keeps the better star count in the gamePlayMode digit and repacks all three digits. It reads
    /// the array that ConvertTotalStarToArray last filled: [2, 1, 3] in mode 1 with 3 stars becomes
    /// [2, 3, 3], returned as 233.
    /// </summary>
    public int ConvertStarInCurrent(int starInCurrentLevel)
    {
        if (starInCurrentLevel > currentTotalStarInArray[gamePlayMode])
        {
            currentTotalStarInArray[gamePlayMode] = starInCurrentLevel;           
        }
        
        return currentTotalStarInArray[0] * 100 + currentTotalStarInArray[1] * 10 + currentTotalStarInArray[2];
    }

    public long GetTimeWatchedVideo()
    {
        // Zero or less counts as unset and is reloaded from PlayerPrefs.
        if (timeWatchedVideo <= 0)
        {
            if (PlayerPrefs.HasKey(TIME_WATCHED_KEY))
            {
                // On a failed parse TryParse sets the value to 0, so it stays unset.
                long.TryParse(PlayerPrefs.GetString(TIME_WATCHED_KEY), out timeWatchedVideo);
            }
        }

        return timeWatchedVideo;
    }

    public void SetTimeWatchedVideo()
    {
        timeWatchedVideo = GetSystemTime();
        // Kept as text: a float would round a time this large by over an hour.
        PlayerPrefs.SetString(TIME_WATCHED_KEY, timeWatchedVideo.ToString());
    }

    public long GetSystemTime()
    {
        // Ticks are 100 ns each, so dividing by 1000 gives local time in units of 0.1 ms.
        return DateTime.Now.Ticks / 1000;
    }
}
