/*
 * Checks the level map and the panels reached from it: level locks, the power-up shop, mode
 * choice, the ship carousel, upgrades and ship purchases. Each test starts from Play.Map on a
 * fresh save and may plant prefs or gems before clicking Level1. Results are read back from panel
 * texts and active objects, saved prefs and the messages the game server received.
 */
using System.Linq;
using FalconSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
    [Fact]
    public void LevelMapShowsNumbersLocksAndSpinners()
    {
        Play.Start();
        // The highest level is saved before the map loads, so level 2 is open and level 3 still
        // hides its number.
        PlayerPrefs.SetInt("HighestLevel", 2);
        Play.Run("wait 0.4", "call HomeController ClickStory", "wait 0.6");
        Assert.Equal("2", Play.Text("LevelNumber2"));
        Assert.True(Play.Find<Text>("LevelNumber2").enabled);
        Assert.False(Play.Find<Text>("LevelNumber3").enabled);
        Transform level3 = Engine.Find("Level3", true).transform, level4 = Engine.Find("Level4", true).transform;
        // Level 3 shows the boss spinner and level 4 the normal one; rotation toggles only the
        // GalaxyRotate on that spinner.
        Assert.True(level3.Find("RotationBoss").gameObject.activeSelf);
        Assert.False(level3.Find("RotationNormal").gameObject.activeSelf);
        Assert.True(level4.Find("RotationNormal").gameObject.activeSelf);
        Play.Run("call Level3 RotateThisMap");
        Assert.True(level3.Find("RotationBoss").GetComponent<GalaxyRotate>().enabled);
        Play.Run("call Level3 UnRotateThisMap");
        Assert.False(level3.Find("RotationBoss").GetComponent<GalaxyRotate>().enabled);

        // Clicking the locked level 3 does nothing; the open level 2 hides the map and opens the
        // power-up panel set to level 2.
        Play.Run("call Level3 OnMouseUpAsButton");
        Assert.False(Play.Active("PanelPowerUp"));
        Play.Run("call Level2 OnMouseUpAsButton");
        Assert.True(Play.Active("PanelPowerUp"));
        Assert.False(Play.Active("LevelMaps"));
        Assert.Equal(2, GameStatistics.Instance.GetCurrentLevel());
        Assert.Equal("Level - 2", Play.Text("TextLevel"));
    }

    [Fact]
    public void PowerUpPanelBuysBombsAndShieldsUntilTheGemsRunOut()
    {
        Play.Map();
        Play.Run("call Level1 OnMouseUpAsButton");
        // A fresh save holds 3 bombs and 3 shields; a bomb costs 50 gems and a shield 40.
        Assert.Equal(new[] { "3", "3", "50", "40" }, new[] { "TextBigBomb", "TextShield", "TextBigBombPrice", "TextShieldPrice" }.Select(Play.Text));
        // The bomb takes 100 gems down to 50 and logs the spend to the server as buy_powerup.
        Play.Run("call PanelPowerUp IncreaseBigBombNumber");
        Assert.Equal("4", Play.Text("TextBigBomb"));
        Assert.Equal(4, PlayerPrefs.GetInt("UltimateItemCount"));
        Assert.Equal(50, PlayerPrefs.GetInt("GALAXY_SHOOTER_COINS"));
        Assert.Equal("50", Play.Text("GemText"));
        Assert.Contains(OSNet.GameServer.Received, m => m is OSNet.CSResourceLog r && r.itemId == "buy_powerup" && r.amount == 50);
        Play.Run("call PanelPowerUp IncreaseShildeNumber");
        Assert.Equal(4, PlayerPrefs.GetInt("ProtectedItemCount"));
        // One shield leaves 10 gems, below the 40 needed, so the second try keeps the count at 4
        // and opens the shop instead.
        Play.Run("call PanelPowerUp IncreaseShildeNumber");
        Assert.Equal(4, PlayerPrefs.GetInt("ProtectedItemCount"));
        Assert.False(Play.Active("PanelPowerUp"));
        Assert.True(Play.Active("PanelShop"));
        Assert.True(Play.Active("GemText"));
    }

    /// <summary>
    /// Saved stars pack one digit per mode, with normal mode in the hundreds. 100 opens hard but
    /// picks normal, 300 picks hard, 330 picks crazy, and 333 leaves nothing below full, so crazy
    /// stays picked. The shown normal-mode stars equal savedStars / 100.
    /// </summary>
    [Theory]
    [InlineData(0, 0, false, false)]
    [InlineData(300, 1, true, false)]
    [InlineData(100, 0, true, false)]
    [InlineData(330, 2, true, true)]
    [InlineData(333, 2, true, true)]
    public void ModesOpenInOrderAndTheFirstNotFullyStarredIsPicked(int savedStars, int picked, bool hardOpen, bool crazyOpen)
    {
        Play.Map();
        LevelsMap.CompleteLevel(1, savedStars);
        Play.Run("call Level1 OnMouseUpAsButton");
        Assert.Equal(picked, GameStatistics.Instance.gamePlayMode);
        Assert.Equal(!hardOpen, Play.Active("Lock1"));
        Assert.Equal(!crazyOpen, Play.Active("Lock2"));
        Assert.Equal(savedStars / 100, Enumerable.Range(0, 3).Count(i => Play.Active("Star0_" + i)));
    }

    [Fact]
    public void ALockedModeSaysWhatToPassAndKeepsTheChoice()
    {
        Play.Map();
        // Choosing a locked mode shows a red hint naming the mode to pass and leaves mode 0
        // chosen.
        Play.Run("call Level1 OnMouseUpAsButton", "call PanelPowerUp ChooseMode 2");
        Assert.Equal("Pass Hard Mode First", Play.Text("TextDescription"));
        Assert.Equal(Color.red, Play.Find<Text>("TextDescription").color);
        Assert.Equal(0, GameStatistics.Instance.gamePlayMode);
        Play.Run("call PanelPowerUp ChooseMode 1");
        Assert.Equal("Pass Normal Mode First", Play.Text("TextDescription"));
    }

    [Fact]
    public void CarouselShowsTheLockOfAShipNotOwnedAndKeepsTheLastOwned()
    {
        Play.Map();
        PlayerPrefs.SetInt("PlayerUnLock_1", 1);
        // Ship 1 is owned and ship 3 is not, so the carousel shows ship 3 with its lock while
        // CurrentPlayer stays 1.
        Play.Run("call Level1 OnMouseUpAsButton", "call ShipCarousel SnapToPage 1", "call ShipCarousel SnapToPage 3", "wait 1");
        Assert.Equal(3, GameStatistics.Instance.playerKind);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentPlayer"));
        Assert.True(Play.Active("LockShip3"));
        Play.Run("call ShipCarousel SnapToPage 0", "wait 1");
        Assert.False(Play.Active("LockShip0"));
    }

    [Fact]
    public void UpgradesTakeThePriceAndMaxTakesTheSumOfTheRest()
    {
        Play.Map();
        GameStatistics.Instance.SetTotalGem(3100);
        // 3100 gems cover the first upgrade and the whole wingman max, leaving 520.
        Play.Run("call Level1 OnMouseUpAsButton", "show PanelUpgrade", "wait 0.5");
        Assert.Equal("Falcon", Play.Text("TextShipName"));
        Assert.Equal(new[] { 1f, 1f, 0f, 0f, 0f }, Enumerable.Range(0, 5).Select(i => Play.Find<Image>("PowerStar" + i).fillAmount));
        Assert.Equal("100", Play.Text("TextPlayerPrice"));
        // The upgrade takes 100, fills one fifth of the bar, and doubles the next price to 200,
        // still affordable, so the warning icon stays.
        Play.Run("call PanelUpgrade UpgradePlayerLevel", "wait 0.5");
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerCurrentLevel"));
        Assert.Equal(3000, PlayerPrefs.GetInt("GALAXY_SHOOTER_COINS"));
        Assert.Equal(0.2f, Play.Find<ProgressBarPro>("PlayerBar").Value);
        Assert.Equal("200", Play.Text("TextPlayerPrice"));
        Assert.True(Play.Active("IconWarningPlayer"));
        Play.Run("call PanelUpgrade UpgradeWingManMax", "wait 0.5");
        Assert.Equal(5, PlayerPrefs.GetInt("WingManCurrentLevel"));
        // Wingman levels 1 to 5 cost 80, 160, 320, 640 and 1280, 2480 in all, leaving 520.
        Assert.Equal(3000 - (80 + 160 + 320 + 640 + 1280), PlayerPrefs.GetInt("GALAXY_SHOOTER_COINS"));
        Assert.Equal("Done", Play.Text("TextWingManPrice"));
        Assert.False(Play.Active("IconWarningWingMan"));
        Assert.True(Play.Active("IconWarningPlayer"));
        // 200 + 400 + 800 + 1600 is more than is left: the shop opens instead.
        Play.Run("call PanelUpgrade UpgradePlayerMax");
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerCurrentLevel"));
        Assert.True(Play.Active("PanelShop"));
    }

    [Fact]
    public void ALockedShipIsBoughtWithGemsButNotWithAnUnpaidPurchase()
    {
        Play.Map();
        GameStatistics.Instance.SetTotalGem(1500);
        Play.Run("call Level1 OnMouseUpAsButton", "call ShipCarousel SnapToPage 2", "wait 1", "show PanelUpgrade", "wait 0.5");
        Assert.True(Play.Active("BuyPlayer"));
        Assert.Equal("2000", Play.Text("TextShipGemPrice"));
        // Starting the 2000-gem purchase of ship 2 unlocks nothing while the purchase is unpaid.
        Play.Run("call PanelUpgrade ClickButtonBuy");
        Assert.Equal(-1, Play.Saved("PlayerUnLock_2"));
        Play.Run("call ShipCarousel SnapToPage 1", "wait 1", "call PanelUpgrade BuyPlayerByGem");
        Assert.Equal(1, Play.Saved("PlayerUnLock_1"));
        // Ship 1 is bought with gems: 1500 less 1000 leaves 500, and the upgrade view replaces the
        // buy view.
        Assert.Equal(500, PlayerPrefs.GetInt("GALAXY_SHOOTER_COINS"));
        Assert.True(Play.Active("UpgradePlayer"));
        Assert.False(Play.Active("BuyPlayer"));
    }

    [Fact]
    public void ACompletedPurchaseUnlocksTheSelectedShipOnly()
    {
        Play.Map();
        Play.Run("call Level1 OnMouseUpAsButton", "call ShipCarousel SnapToPage 3", "wait 1", "show PanelUpgrade");
        // A completed purchase of another product leaves ships 1 and 3 locked; only the selected
        // ship's product unlocks ship 3, and ship 4 stays locked.
        FSDK.InApp.CompletePurchase("packageship099");
        Assert.Equal(-1, Play.Saved("PlayerUnLock_1"));
        Assert.Equal(-1, Play.Saved("PlayerUnLock_3"));
        FSDK.InApp.CompletePurchase("packageship399");
        Assert.Equal(1, Play.Saved("PlayerUnLock_3"));
        Assert.Equal(-1, Play.Saved("PlayerUnLock_4"));
    }
}
