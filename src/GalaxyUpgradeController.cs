/*
 * Drives the upgrade screen for the currently selected ship and its wingman. It reads the ship
 * kind from GameStatistics and the saved levels from SaveInfoController, then shows either the buy
 * panel for a locked ship or the two upgrade panels. Upgrade buttons take gems according to
 * per-level cost tables, save the new level, animate the gem and cost texts with DOTween, and
 * refresh the warning icons through CheckPosibleUpgrade. A locked ship is unlocked either by
 * paying gems or by an in-app purchase whose completion event is matched against that ship's
 * product id.
 */
using DG.Tweening;
using FalconSDK;
using UnityEngine;
using UnityEngine.UI;

public class GalaxyUpgradeController : MonoBehaviour
{
    [SerializeField] private GameObject shop;
    [SerializeField] private ProgressBarPro playerProgressBar;
    [SerializeField] private ProgressBarPro wingmanProgressBar;
    [SerializeField] private Text gemText;
    [SerializeField] private Text gemNumberToUpgradePlayerText;
    [SerializeField] private Text gemNumberToUpgradeWingManText;
    [SerializeField] private GameObject iconWarningUpgrade;
    [SerializeField] private GameObject iconWarningUpgradePlayer;
    [SerializeField] private GameObject iconWarningUpgradeWingMan;
    [SerializeField] private GameObject buyPlayer;
    [SerializeField] private GameObject upgradePlayer;
    [SerializeField] private GameObject upgradeWingMan;
    /// <summary>
    /// Level cap, also used as the progress bar divisor, so it must be above zero; the player cost
    /// table is read at indices 0 through cap - 1.
    /// </summary>
    [SerializeField] private int playerMaxLevel;
    [SerializeField] private int wingmanMaxLevel;
    [SerializeField] private GameObject[] locksPlayer;
    [SerializeField] private Text gemToBuyPlayerText;
    [SerializeField] private Text moneyIAPToBuyPlayerText;
    [SerializeField] private Text nameOfPlayerOnUIText;

    /// <summary>
    /// Cost of the next upgrade, indexed by the current level: at level 2 the price is entry 2, so
    /// the array needs at least playerMaxLevel entries.
    /// </summary>
    [SerializeField] private int[] gemNumberToUpgradePlayer;
    [SerializeField] private int[] gemNumberToUpgradeWingman;
    /// <summary>
    /// These per-ship tables are indexed by playerKind itself, while shipProducts and productsPrice
    /// are indexed by playerKind - 1.
    /// </summary>
    [SerializeField] private int[] gemToBuyPlayer;
    [SerializeField] private string[] nameOfPlayers;
    /// <summary>
    /// Ratings in star units: 3.5 fills three stars fully and half of the fourth.
    /// </summary>
    [SerializeField] private float[] playerMaxPowerIndexs;
    [SerializeField] private float[] playerHPIndexs;

    [SerializeField] private Image[] starPlayerMaxPowerIndexs;
    [SerializeField] private Image[] starPlayerHPIndexs;

    private int playerCurrentLevel;
    private int wingmanCurrentLevel;
    private int currentGemToBuyPlayer;
    private float currentIAPToBuyPlayer;

    /// <summary>
    /// Store product ids, one per ship kind starting at kind 1, so ClickButtonBuy and
    /// PurchaseCompletedHandler both index it with playerKind - 1.
    /// </summary>
    private readonly string[] shipProducts = new string[] {
             "packageship099",
             "packageship199",
             "packageship399",
             "packageship699",
             "packageship1199",
    };

    string[] productsPrice = new string[5];
    private float duration = 0.3f;
    /// <summary>
    /// Scratch buffer shared by DisplayMaxPowerIndex and DisplayHPIndex; each call overwrites all
    /// five entries before reading them.
    /// </summary>
    private float[] indexOfEachStar = new float[5];

    private void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so purchase completions only reach this
        // handler while the screen is enabled.
        FSDK.InApp.PurchaseCompleted += PurchaseCompletedHandler;
        // Refresh once right away, then again each time the ship carousel raises OnLerp.
        CheckCurrentPlayerUpgradeInfo();
        ScrollSnapRect.OnLerp += CheckCurrentPlayerUpgradeInfo;
        PersistentSingleton<GalaxyAndroidBackButton>.Instance.SetSceneState(SceneState.UPGRADE);
    }

    public void ClickButtonBuy()
    {
        // Only starts the store flow for the shown ship; the unlock happens later in
        // PurchaseCompletedHandler.
        FSDK.InApp.Purchase(shipProducts[PersistentSingleton<GameStatistics>.Instance.playerKind-1], null, null);
        PersistentSingleton<GalaxySoundManager>.Instance.PlaySound(SoundType.Button_Click);

    }

    private void PurchaseCompletedHandler(string product_id)
    {
        int kind = PersistentSingleton<GameStatistics>.Instance.playerKind;
        // Completions for other products, or a playerKind outside 1 to shipProducts.Length, are
        // ignored, so only the product of the shown ship unlocks it.
        if (kind < 1 || kind > shipProducts.Length || product_id != shipProducts[kind - 1])
        {
            return;
        }
        BuyPlayerByIAP();
    }

    private void CheckCurrentPlayerUpgradeInfo()
    {
        // Rebuilds the whole panel from saved state: name and stars for the shown kind, both saved
        // levels, then the buy-or-upgrade branch chosen by the unlock key.
        nameOfPlayerOnUIText.text = nameOfPlayers[PersistentSingleton<GameStatistics>.Instance.playerKind];
        DisplayMaxPowerIndex(playerMaxPowerIndexs[PersistentSingleton<GameStatistics>.Instance.playerKind]);
        DisplayHPIndex(playerHPIndexs[PersistentSingleton<GameStatistics>.Instance.playerKind]);
        playerCurrentLevel = PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("PlayerCurrentLevel");
        wingmanCurrentLevel = PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("WingManCurrentLevel");
        UpdatePlayerLevel(playerCurrentLevel);
        UpdateWingManLevel(wingmanCurrentLevel);
        // A negative saved value marks the ship as locked; UnLockPlayer writes 1.
        if (PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("PlayerUnLock_" + PersistentSingleton<GameStatistics>.Instance.playerKind) < 0)
        {
            upgradePlayer.SetActive(false);
            upgradeWingMan.SetActive(false);
            buyPlayer.SetActive(true);
            locksPlayer[PersistentSingleton<GameStatistics>.Instance.playerKind].SetActive(true);
            // The gem price counts up from currentGemToBuyPlayer to this kind's price, and the IAP
            // price text comes from productsPrice at kind - 1.
            gemToBuyPlayerText.DOTextInt(currentGemToBuyPlayer, gemToBuyPlayer[PersistentSingleton<GameStatistics>.Instance.playerKind], duration);
            moneyIAPToBuyPlayerText.text = productsPrice[PersistentSingleton<GameStatistics>.Instance.playerKind - 1];
        }
        else
        {
            upgradePlayer.SetActive(true);
            upgradeWingMan.SetActive(true);
            buyPlayer.SetActive(false);
            locksPlayer[PersistentSingleton<GameStatistics>.Instance.playerKind].SetActive(false);
            // Passing level - 1 as the previous level lets the cost text tween from the last price
            // to the next one; at level 0 that argument is not used.
            UpdateGemNumberToUpgradePlayerOnUI(playerCurrentLevel-1, playerCurrentLevel);
            UpdateGemNumberToUpgradeWingManrOnUI(wingmanCurrentLevel-1, wingmanCurrentLevel);
        }
    }

    private void DisplayMaxPowerIndex(float index)
    {
        // Splits the rating over five stars: for 2.4, stars 0 and 1 get 1, star 2 gets about 0.4,
        // and stars 3 and 4 get 0.
        for (int i = 0; i < indexOfEachStar.Length; i++)
        {
            if(index - i >= 1)
            {
                indexOfEachStar[i] = 1;
            }else if(index - i > 0)
            {
                indexOfEachStar[i] = index - i;
            }else
            {
                indexOfEachStar[i] = 0;
            }
        }
        for (int i = 0; i < starPlayerMaxPowerIndexs.Length; i++)
        {
            starPlayerMaxPowerIndexs[i].fillAmount = indexOfEachStar[i];
        }
    }

    private void DisplayHPIndex(float index)
    {
        // Same fill rule as DisplayMaxPowerIndex, applied to the HP stars.
        for (int i = 0; i < indexOfEachStar.Length; i++)
        {
            if (index - i >= 1)
            {
                indexOfEachStar[i] = 1;
            }
            else if (index - i > 0)
            {
                indexOfEachStar[i] = index - i;
            }
            else
            {
                indexOfEachStar[i] = 0;
            }
        }
        for (int i = 0; i < starPlayerHPIndexs.Length; i++)
        {
            starPlayerHPIndexs[i].fillAmount = indexOfEachStar[i];
        }
    }

    public void UpgradePlayerLevel()
    {
        FirebaseLogger.LogButtonClick("upgrade", "UpgradePlayer");
        PersistentSingleton<GalaxySoundManager>.Instance.PlaySound(SoundType.Button_Click);
        // At the cap there is nothing to buy, and the player warning icon is cleared so it does
        // not stay lit.
        if (playerCurrentLevel >= playerMaxLevel)
        {
            if (iconWarningUpgradePlayer.activeInHierarchy) iconWarningUpgradePlayer.SetActive(false);
            return;
        }

        // Without enough gems nothing is charged and the shop opens instead.
        if (PersistentSingleton<GameStatistics>.Instance.GetTotalGem() < gemNumberToUpgradePlayer[playerCurrentLevel])
        {
            NotEnoughMoney();
            return;
        }
        // The charge uses the current level as the index before the level is raised, so it is the
        // price of the step being bought.
        PersistentSingleton<GameStatistics>.Instance.PlusTotalGem(-gemNumberToUpgradePlayer[playerCurrentLevel]);

        //Log Resource
        LogManager.LogResource("sink", "upgrade",
            "upgrade_aircraft", "gem", gemNumberToUpgradePlayer[playerCurrentLevel]);

        // After this call playerCurrentLevel is one higher, which is why the lines below use
        // playerCurrentLevel - 1 to find the cost just paid.
        UpdatePlayerLevel(playerCurrentLevel + 1);
        UpdateGemNumberToUpgradePlayerOnUI(playerCurrentLevel - 1, playerCurrentLevel);
        // Adding the paid cost back to the new total rebuilds the old total, so after paying 20
        // out of 120 the counter animates from 120 down to 100.
        UpdateGemOnUI(PersistentSingleton<GameStatistics>.Instance.GetTotalGem() + gemNumberToUpgradePlayer[playerCurrentLevel-1], PersistentSingleton<GameStatistics>.Instance.GetTotalGem());
        CheckPosibleUpgrade();
        FirebaseLogger.LogCoinChange("gem", -gemNumberToUpgradePlayer[playerCurrentLevel-1], PersistentSingleton<GameStatistics>.Instance.GetTotalGem(), "COIN_CHANGE_TYPE_UPGRADE_PLAYER");
        FirebaseLogger.LogUpgrade("player", "dame", playerCurrentLevel, PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("HighestLevel"));
    }

    public void UpgradePlayerMax()
    {
        FirebaseLogger.LogButtonClick("upgrade","UpgradePlayerToMax");
        PersistentSingleton<GalaxySoundManager>.Instance.PlaySound(SoundType.Button_Click);
        int gemToUpgradeToMax = 0;
        // Sums every remaining step: from level 3 with a cap of 5, entries 3 and 4 are added; at
        // or above the cap the loop adds nothing.
        for (int i = playerCurrentLevel; i < playerMaxLevel; i++)
        {
            gemToUpgradeToMax += gemNumberToUpgradePlayer[i];
        }
        if (playerCurrentLevel >= playerMaxLevel)
        {
            if (iconWarningUpgradePlayer.activeInHierarchy) iconWarningUpgradePlayer.SetActive(false);
            return;
        }

        if (PersistentSingleton<GameStatistics>.Instance.GetTotalGem() < gemToUpgradeToMax)
        {
            NotEnoughMoney();
            return;
        }
        PersistentSingleton<GameStatistics>.Instance.PlusTotalGem(-gemToUpgradeToMax);

        //Log Resource
        LogManager.LogResource("sink", "upgrade",
            "upgrade_aircraft", "gem", gemToUpgradeToMax);

        // Jumps straight to the cap and saves it.
        UpdatePlayerLevel(playerMaxLevel);
        // With the level now at the cap, the cost text takes its "Done" branch.
        UpdateGemNumberToUpgradePlayerOnUI(playerCurrentLevel - 1, playerCurrentLevel);
        UpdateGemOnUI(PersistentSingleton<GameStatistics>.Instance.GetTotalGem() + gemToUpgradeToMax,  PersistentSingleton<GameStatistics>.Instance.GetTotalGem());
        CheckPosibleUpgrade();
        FirebaseLogger.LogCoinChange("gem", -gemToUpgradeToMax, PersistentSingleton<GameStatistics>.Instance.GetTotalGem(), "COIN_CHANGE_TYPE_UPGRADE_PLAYER_TO_MAX");
        FirebaseLogger.LogUpgrade("player", "dame", playerCurrentLevel, PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("HighestLevel"));
    }

    /// <summary>
    /// The one place the player level is set: it updates the field, sets the bar to level over cap
    /// (3 of 10 gives 0.3) and saves the value, keeping UI and save in step.
    /// </summary>
    private void UpdatePlayerLevel(int playerCurrentLevel)
    {
        this.playerCurrentLevel = playerCurrentLevel;
        playerProgressBar.Value = (float)this.playerCurrentLevel / (float)playerMaxLevel;
        PersistentSingleton<SaveInfoController>.Instance.SaveGameInfoWithInteger("PlayerCurrentLevel", this.playerCurrentLevel);
    }

    public void UpgradeWingManLevel()
    {
        FirebaseLogger.LogButtonClick("upgrade", "UpgradeWingMan");
        PersistentSingleton<GalaxySoundManager>.Instance.PlaySound(SoundType.Button_Click);
        // Same flow as UpgradePlayerLevel, using the wingman cap, cost table, icon and save key.
        if (wingmanCurrentLevel >= wingmanMaxLevel)
        {
            if (iconWarningUpgradeWingMan.activeInHierarchy) iconWarningUpgradeWingMan.SetActive(false);
            return;
        }

        if (PersistentSingleton<GameStatistics>.Instance.GetTotalGem() < gemNumberToUpgradeWingman[wingmanCurrentLevel])
        {
            NotEnoughMoney();
            return;
        }
        PersistentSingleton<GameStatistics>.Instance.PlusTotalGem(-gemNumberToUpgradeWingman[wingmanCurrentLevel]);

        //Log Resource
        LogManager.LogResource("sink", "upgrade",
            "upgrade_wingman", "gem", gemNumberToUpgradeWingman[wingmanCurrentLevel]);

        // As with the player, the lines below use the raised level minus one to find the cost just
        // paid.
        UpdateWingManLevel(wingmanCurrentLevel + 1);
        UpdateGemNumberToUpgradeWingManrOnUI(wingmanCurrentLevel - 1, wingmanCurrentLevel);
        UpdateGemOnUI(PersistentSingleton<GameStatistics>.Instance.GetTotalGem() + gemNumberToUpgradeWingman[wingmanCurrentLevel-1], PersistentSingleton<GameStatistics>.Instance.GetTotalGem());
        CheckPosibleUpgrade();
        FirebaseLogger.LogCoinChange("gem", -gemNumberToUpgradeWingman[wingmanCurrentLevel-1], PersistentSingleton<GameStatistics>.Instance.GetTotalGem(), "COIN_CHANGE_TYPE_UPGRADE_WINGMAN");
        FirebaseLogger.LogUpgrade("wingman", "dame", wingmanCurrentLevel, PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("HighestLevel"));
    }

    /// <summary>
    /// Wingman counterpart of UpdatePlayerLevel: field, bar fraction and saved value change
    /// together.
    /// </summary>
    private void UpdateWingManLevel(int currentLevel)
    {
        wingmanCurrentLevel = currentLevel;
        wingmanProgressBar.Value = (float)wingmanCurrentLevel / (float)wingmanMaxLevel;
        PersistentSingleton<SaveInfoController>.Instance.SaveGameInfoWithInteger("WingManCurrentLevel", wingmanCurrentLevel);
    }

    public void UpgradeWingManMax()
    {
        FirebaseLogger.LogButtonClick("upgrade","UpgradeWingManToMax");
        PersistentSingleton<GalaxySoundManager>.Instance.PlaySound(SoundType.Button_Click);
        int gemToUpgradeToMax = 0;
        // Adds every remaining wingman step from the current level up to the cap.
        for (int i = wingmanCurrentLevel; i < wingmanMaxLevel; i++)
        {
            gemToUpgradeToMax += gemNumberToUpgradeWingman[i];
        }
        if (wingmanCurrentLevel >= wingmanMaxLevel)
        {
            if (iconWarningUpgradeWingMan.activeInHierarchy) iconWarningUpgradeWingMan.SetActive(false);
            return;
        }

        if (PersistentSingleton<GameStatistics>.Instance.GetTotalGem() < gemToUpgradeToMax)
        {
            NotEnoughMoney();
            return;
        }
        PersistentSingleton<GameStatistics>.Instance.PlusTotalGem(-gemToUpgradeToMax);

        //Log Resource
        LogManager.LogResource("sink", "upgrade",
            "upgrade_wingman", "gem", gemToUpgradeToMax);

        UpdateWingManLevel(wingmanMaxLevel);
        UpdateGemNumberToUpgradeWingManrOnUI(wingmanCurrentLevel - 1, wingmanCurrentLevel);
        UpdateGemOnUI(PersistentSingleton<GameStatistics>.Instance.GetTotalGem() + gemToUpgradeToMax, PersistentSingleton<GameStatistics>.Instance.GetTotalGem());
        CheckPosibleUpgrade();
        FirebaseLogger.LogCoinChange("gem", -gemToUpgradeToMax, PersistentSingleton<GameStatistics>.Instance.GetTotalGem(), "COIN_CHANGE_TYPE_UPGRADE_WINGMAN_TO_MAX");
        FirebaseLogger.LogUpgrade("wingman", "dame", wingmanCurrentLevel, PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("HighestLevel"));
    }

    /// <summary>
    /// At level 0 the text counts up from 0 to the first price; below the cap it tweens from the
    /// previous price to the next; at or above the cap it shows "Done", since the table holds no
    /// entry for that level.
    /// </summary>
    private void UpdateGemNumberToUpgradePlayerOnUI(int lastLevel, int currentLevel)
    {
        if (currentLevel == 0)
        {
            gemNumberToUpgradePlayerText.DOTextInt(0, gemNumberToUpgradePlayer[currentLevel], duration);
            return;
        }
        else if(currentLevel < playerMaxLevel)
        {
            gemNumberToUpgradePlayerText.DOTextInt(gemNumberToUpgradePlayer[lastLevel], gemNumberToUpgradePlayer[currentLevel], duration);
            return;
        }
        else
        {
            gemNumberToUpgradePlayerText.text = "Done";
        }

    }

    /// <summary>
    /// Same three cases as the player cost text, bounded by wingmanMaxLevel.
    /// </summary>
    private void UpdateGemNumberToUpgradeWingManrOnUI(int lastLevel, int currentLevel)
    {

        if (currentLevel == 0)
        {
            gemNumberToUpgradeWingManText.DOTextInt(0, gemNumberToUpgradeWingman[currentLevel], duration);
            return;
        }
        else if (currentLevel < wingmanMaxLevel)
        {
            gemNumberToUpgradeWingManText.DOTextInt(gemNumberToUpgradeWingman[lastLevel], gemNumberToUpgradeWingman[currentLevel], duration);
            return;
        }
        else
        {
            gemNumberToUpgradeWingManText.text = "Done";
        }
    }

    /// <summary>
    /// Animates the gem counter and writes the current total to the saved coin key, so every
    /// spending path that calls this method also saves the balance.
    /// </summary>
    private void UpdateGemOnUI(int last , int current)
    {
        gemText.DOTextInt(last, current, duration);
        PersistentSingleton<SaveInfoController>.Instance.SaveGameInfoWithInteger("GALAXY_SHOOTER_COINS", PersistentSingleton<GameStatistics>.Instance.GetTotalGem());
    }

    /// <summary>
    /// The shared warning icon ends up off unless the player or the wingman can afford the next
    /// step; check tracks whether either did.
    /// </summary>
    public void CheckPosibleUpgrade()
    {
        bool check = false;
        // Reads the saved level rather than the field; the level update methods save first, so
        // both match after any upgrade.
        if (PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("PlayerCurrentLevel") < playerMaxLevel)
        {
            if (PersistentSingleton<GameStatistics>.Instance.GetTotalGem() >= gemNumberToUpgradePlayer[PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("PlayerCurrentLevel")])
            {
                iconWarningUpgrade.SetActive(true);
                iconWarningUpgradePlayer.SetActive(true);
                check = true;
            }else
            {
                if (iconWarningUpgradePlayer.activeInHierarchy) iconWarningUpgradePlayer.SetActive(false);
            }
        }else
        {
            if (iconWarningUpgradePlayer.activeInHierarchy) iconWarningUpgradePlayer.SetActive(false);
        }
        if (PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("WingManCurrentLevel") < wingmanMaxLevel)
        {
            if (PersistentSingleton<GameStatistics>.Instance.GetTotalGem() >= gemNumberToUpgradeWingman[PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("WingManCurrentLevel")])
            {
                iconWarningUpgrade.SetActive(true);
                iconWarningUpgradeWingMan.SetActive(true);
                check = true;
            }
            else
            {
                if (iconWarningUpgradeWingMan.activeInHierarchy) iconWarningUpgradeWingMan.SetActive(false);
            }
        }
        else
        {
            if (iconWarningUpgradeWingMan.activeInHierarchy) iconWarningUpgradeWingMan.SetActive(false);
        }
        if (!check)
        {
            iconWarningUpgrade.SetActive(false);
        }
    }

    /// <summary>
    /// Hides this screen and opens the shop; every gem purchase path calls this when the balance is
    /// short.
    /// </summary>
    public void NotEnoughMoney()
    {
        gameObject.SetActive(false);
        shop.SetActive(true);
    }

    private void OnDisable()
    {
        // Removes both handlers added in OnEnable, so a hidden screen no longer refreshes or
        // unlocks.
        ScrollSnapRect.OnLerp -= CheckCurrentPlayerUpgradeInfo;
        FSDK.InApp.PurchaseCompleted -= PurchaseCompletedHandler;
    }

    public void BuyPlayerByGem()
    { 
        // The price is read with playerKind directly, unlike the IAP product index.
        if (PersistentSingleton<GameStatistics>.Instance.GetTotalGem() < gemToBuyPlayer[PersistentSingleton<GameStatistics>.Instance.playerKind])
        {
            NotEnoughMoney();
            return;
        }
        else
        {
            PersistentSingleton<GameStatistics>.Instance.PlusTotalGem(-gemToBuyPlayer[PersistentSingleton<GameStatistics>.Instance.playerKind]);
            //Log Resource
            LogManager.LogResource("sink", "buy_aircraft",
                "buy_" + PersistentSingleton<GameStatistics>.Instance.playerKind, "gem", gemToBuyPlayer[PersistentSingleton<GameStatistics>.Instance.playerKind]);

            // Old total is the new total plus the price, so the counter counts down by the ship
            // price.
            UpdateGemOnUI(PersistentSingleton<GameStatistics>.Instance.GetTotalGem() + gemToBuyPlayer[PersistentSingleton<GameStatistics>.Instance.playerKind], PersistentSingleton<GameStatistics>.Instance.GetTotalGem());

            // The unlock is saved before the refresh, so CheckCurrentPlayerUpgradeInfo sees the
            // ship as owned and switches to the upgrade panels.
            UnLockPlayer();
            CheckCurrentPlayerUpgradeInfo();
        }
    }

    /// <summary>
    /// Unlock step after a completed store purchase; no gems are charged.
    /// </summary>
    public void BuyPlayerByIAP()
    {       
        UnLockPlayer();
        CheckCurrentPlayerUpgradeInfo();
    }

    private void UnLockPlayer()
    {
        // Stores 1 under a key built from the ship kind, and any value that is not negative counts
        // as unlocked.
        PersistentSingleton<SaveInfoController>.Instance.SaveGameInfoWithInteger("PlayerUnLock_" + PersistentSingleton<GameStatistics>.Instance.playerKind, 1);
    }
}
