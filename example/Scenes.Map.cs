/*
 * Builds the MapChoose scene. It creates one map entry per level up to
 * GameStatistics.Instance.maxLevel, a shop panel, a warning icon, a power-up panel with a ship
 * carousel and three mode buttons, and an upgrade panel for the ship on the carousel. The power-up
 * and upgrade controllers share the same ship lock objects. The warning icon is made early on the
 * canvas and later found again by name for the upgrade controller, so it has to exist by then.
 * Every per-ship list is sized to Ships and ordered like ShipNames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// This is the ship count. The ship pages and locks are sized by it, and ShipNames and the
    /// price, power and HP tables given to GalaxyUpgradeController each hold six values.
    /// </summary>
    public const int Ships = 6;

    // ---- MapChoose: the level map, the power-up, upgrade and shop panels ----

    static void BuildMapChoose()
    {
        Common();
        Transform canvas = Ui("Canvas", null).transform;
        GameObject levelMaps = Ui("LevelMaps", canvas);
        levelMaps.AddComponent<SelectLevels>();
        // Level entries are stacked 300 units apart, so Level1 sits at y = 300 and Level3 at y =
        // 900. A maxLevel of 0 or less builds none.
        for (int n = 1; n <= GameStatistics.Instance.maxLevel; n++)
        {
            GameObject level = Ui("Level" + n, levelMaps.transform, 0, n * 300);
            // The level number label sits in a NumberBg 100 below its entry, and the same label is
            // LevelHelper's mapNumber.
            Text number = Label("LevelNumber" + n, Ui("NumberBg", level.transform, 0, -100).transform, "");
            number.gameObject.AddComponent<MapLevelNumber>();
            foreach (string kind in new[] { "RotationNormal", "RotationBoss" })
                Ui(kind, level.transform, 0, 0, false).AddComponent<GalaxyRotate>().enabled = false;
            level.AddComponent<MapLevel>();
            level.AddComponent<DemoButton>();
            Add<LevelHelper>(level, "mapNumber", number);
        }
        GameObject mapChoose = Ui("MapChoose", canvas);
        Label("TextChooseLevel", mapChoose.transform, "Choose a level");
        // The one GemText is shared: MapChoseController gets the Text, and the power-up panel gets
        // its GameObject.
        Text gemText = Label("GemText", canvas, "", 400, 900);
        GameObject shop = Ui("PanelShop", canvas, 0, 0, false);
        Label("TextShop", shop.transform, "Shop");
        // The icon starts hidden, and it is looked up by name when the upgrade controller is
        // filled.
        Label("IconWarningUpgrade", canvas, "!", 300, -900, false);

        // The power-up panel, with the ship carousel in it.
        GameObject powerUp = Ui("PanelPowerUp", canvas, 0, 0, false);
        Transform p = powerUp.transform;
        Transform ships = Ui("Ships", p).transform;
        GameObject[] shipLocks = new GameObject[Ships];
        for (int i = 0; i < Ships; i++)
        {
            // Ship pages sit 1080 apart on x under the carousel's container, so Ship0 is at 0 and
            // Ship5 at 5400.
            Transform ship = Label("Ship" + i, ships, ShipNames[i], i * 1080, 0).transform;
            // Each lock starts hidden, 50 below its ship's label.
            shipLocks[i] = Label("LockShip" + i, ship, "LOCKED", 0, -50, false).gameObject;
        }
        Add<ScrollSnapRect>(Ui("ShipCarousel", p), "pagesContainer", ships);
        // The stars array is flat: star s of mode m goes to index m * 3 + s, so mode 2's last star
        // is stars[8].
        GameObject[] starGroups = new GameObject[3], locks = new GameObject[3], stars = new GameObject[9];
        Image[] modeButtons = new Image[3];
        for (int m = 0; m < 3; m++)
        {
            modeButtons[m] = Picture("Mode" + m, p);
            starGroups[m] = Ui("StarGroup" + m, modeButtons[m].transform);
            for (int s = 0; s < 3; s++)
                stars[m * 3 + s] = Label("Star" + m + "_" + s, starGroups[m].transform, "*").gameObject;
            locks[m] = Label("Lock" + m, modeButtons[m].transform, "LOCKED").gameObject;
        }
        MapChoseController map = Add<MapChoseController>(Obj("MapChoseController"), "gemText", gemText, "powerUpPanel", powerUp);
        // There is one description per mode button, in button order. Unpicked buttons use grey
        // (0.5, 0.5, 0.5) and the picked one uses white.
        Add<GalaxyPowerUpSetting>(powerUp, "levelMaps", levelMaps, "mapChoose", mapChoose, "mapchoseController", map,
            "bigBombNumberText", Label("TextBigBomb", p, ""), "shieldNumberText", Label("TextShield", p, ""),
            "numberOfGemToIncreaseBigBombText", Label("TextBigBombPrice", p, ""),
            "numberOfGemToIncreaseShieldText", Label("TextShieldPrice", p, ""),
            "numberOfGemToIncreaseBigBomb", 50, "numberOfGemToIncreaseShield", 40,
            "shop", shop, "gemText", gemText.gameObject, "levelText", Label("TextLevel", p, ""),
            "description", Label("TextDescription", p, ""), "StarGroups", starGroups, "Locks", locks, "stars", stars,
            "modeButtonImage", modeButtons,
            "descriptionsWhenChooseMode", new[] { "Normal: the enemies as they come", "Hard: enemies with twice the HP", "Crazy: enemies with four times the HP" },
            "locksPlayer", shipLocks, "unpickColor", new Color(0.5f, 0.5f, 0.5f), "pickColor", Color.white,
            "colorTextWhite", Color.white, "colorTextRed", Color.red);

        // The upgrade panel for the ship on the carousel.
        GameObject upgrade = Ui("PanelUpgrade", canvas, 0, 0, false);
        Transform u = upgrade.transform;
        GameObject upgradePlayer = Ui("UpgradePlayer", u), upgradeWingMan = Ui("UpgradeWingMan", u), buyPlayer = Ui("BuyPlayer", u);
        // This panel gets the same shipLocks as the power-up panel. The upgrade prices double at
        // each of the five steps, from 100 for the player and 80 for the wingman, to match the
        // maximum levels of 5. The ship price table starts at 0 for the first entry.
        Add<GalaxyUpgradeController>(upgrade, "shop", shop,
            "playerProgressBar", Ui("PlayerBar", upgradePlayer.transform).AddComponent<ProgressBarPro>(),
            "wingmanProgressBar", Ui("WingManBar", upgradeWingMan.transform).AddComponent<ProgressBarPro>(),
            "gemText", Label("TextUpgradeGem", u, ""),
            "gemNumberToUpgradePlayerText", Label("TextPlayerPrice", upgradePlayer.transform, ""),
            "gemNumberToUpgradeWingManText", Label("TextWingManPrice", upgradeWingMan.transform, ""),
            "iconWarningUpgrade", Engine.Find("IconWarningUpgrade", true),
            "iconWarningUpgradePlayer", Label("IconWarningPlayer", upgradePlayer.transform, "!", 0, 0, false).gameObject,
            "iconWarningUpgradeWingMan", Label("IconWarningWingMan", upgradeWingMan.transform, "!", 0, 0, false).gameObject,
            "buyPlayer", buyPlayer, "upgradePlayer", upgradePlayer, "upgradeWingMan", upgradeWingMan,
            "playerMaxLevel", 5, "wingmanMaxLevel", 5, "locksPlayer", shipLocks,
            "gemToBuyPlayerText", Label("TextShipGemPrice", buyPlayer.transform, ""),
            "moneyIAPToBuyPlayerText", Label("TextShipPrice", buyPlayer.transform, ""),
            "nameOfPlayerOnUIText", Label("TextShipName", u, ""),
            "gemNumberToUpgradePlayer", new[] { 100, 200, 400, 800, 1600 },
            "gemNumberToUpgradeWingman", new[] { 80, 160, 320, 640, 1280 },
            "gemToBuyPlayer", new[] { 0, 1000, 2000, 4000, 7000, 12000 }, "nameOfPlayers", ShipNames,
            "playerMaxPowerIndexs", new[] { 2f, 2.5f, 3f, 3.5f, 4.2f, 5f }, "playerHPIndexs", new[] { 2f, 2.4f, 3f, 3.6f, 4f, 5f },
            "starPlayerMaxPowerIndexs", Enumerable.Range(0, 5).Select(i => Picture("PowerStar" + i, u)).ToArray(),
            "starPlayerHPIndexs", Enumerable.Range(0, 5).Select(i => Picture("HPStar" + i, u)).ToArray());
    }

    /// <summary>
    /// The names are indexed by ship and used both for the carousel labels and as nameOfPlayers.
    /// </summary>
    static readonly string[] ShipNames = { "Falcon", "Viper", "Raven", "Phoenix", "Titan", "Nova" };
}
