/*
 * Checks saved progress: defaults written on first read, data kept over a restart, the star
 * packing per mode, and gem and level rules. Each test starts a fresh data folder through
 * Play.Start.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class SavedProgressTests
{
    [Fact]
    public void FirstReadsWriteTheirDefaults()
    {
        Play.Start();
        SaveInfoController save = SaveInfoController.Instance;
        Assert.Equal(100, save.GetGameInfoWithInteger("GALAXY_SHOOTER_COINS"));
        Assert.Equal(3, save.GetGameInfoWithInteger("UltimateItemCount"));
        Assert.Equal(3, save.GetGameInfoWithInteger("ProtectedItemCount"));
        Assert.Equal(1, save.GetGameInfoWithInteger("HighestLevel"));
        Assert.Equal(1, save.GetGameInfoWithInteger("PlayerUnLock_0"));
        // Unlock keys with a default are written on first read, even a locked -1, while an unknown
        // key reads 0 and stays unwritten.
        Assert.Equal(-1, save.GetGameInfoWithInteger("PlayerUnLock_5"));
        Assert.True(PlayerPrefs.HasKey("PlayerUnLock_5"));
        Assert.Equal(0, save.GetGameInfoWithInteger("NoSuchKey"));
        Assert.False(PlayerPrefs.HasKey("NoSuchKey"));
    }

    [Fact]
    public void ProgressAndConfigSurviveARestart()
    {
        Play.Start();
        GameStatistics.Instance.SetCurrentLevel(5);
        Play.Run("wait 0.4", "quit");
        // The first use of ConfigManager writes its data through the SaveGamePro stand-in.
        ConfigData first = ConfigManager.Instance.Data;
        Assert.True(SaveLoadHandler.Exist("config_manager_key"));
        // The static ConfigManager instance survives Play.Start, so it is cleared here to make the
        // restart load its data anew.
        typeof(ConfigManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        Play.Start(restart: true);
        Assert.Equal(5, SaveInfoController.Instance.GetGameInfoWithInteger("HighestLevel"));
        Assert.Equal(5, GameStatistics.Instance.GetCurrentLevel());
        Assert.NotSame(first, ConfigManager.Instance.Data);
    }

    [Fact]
    public void StarsPackOneDigitAModeAndKeepTheBest()
    {
        Play.Start();
        GameStatistics stats = GameStatistics.Instance;
        stats.currentLevelTotalStar = 213;
        // 213 holds 2, 1 and 3 stars for modes 0, 1 and 2. Mode 1 with 3 stars raises its digit to
        // 3, giving 233; mode 2 with 1 star keeps its better 3.
        Assert.Equal(new[] { 2, 1, 3 }, stats.ConvertTotalStarToArray());
        stats.gamePlayMode = 1;
        Assert.Equal(233, stats.ConvertStarInCurrent(3));
        stats.gamePlayMode = 2;
        Assert.Equal(233, stats.ConvertStarInCurrent(1));
    }

    [Fact]
    public void TotalGemReloadsAZeroAndHighestLevelOnlyRises()
    {
        Play.Start();
        GameStatistics stats = GameStatistics.Instance;
        stats.SetTotalGem(0);
        PlayerPrefs.SetInt("GALAXY_SHOOTER_COINS", 40);
        // A total set to 0 is reread from prefs, so the 40 planted there comes back.
        Assert.Equal(40, stats.GetTotalGem());
        stats.SetCurrentLevel(6);
        // Setting level 2 after 6 lowers the current level but keeps HighestLevel at 6.
        stats.SetCurrentLevel(2);
        Assert.Equal(2, stats.GetCurrentLevel());
        Assert.Equal(6, PlayerPrefs.GetInt("HighestLevel"));
    }
}
