/*
 * Drives the pre-game panel for buying power-ups and picking a game mode. OnEnable hides the level
 * map, map chooser and gem text, loads the saved big-bomb and shield counts into their texts, and
 * calls Init then CheckStar to rebuild the mode locks and stars. CheckStar unlocks modes from the
 * per-mode star totals and preselects a mode through ChooseMode. The two buy methods spend gems,
 * save the new count and refresh the gem display, or switch to the shop through NotEnoughMoney.
 * CheckPlayerInfo is tied to ScrollSnapRect.OnLerp between OnEnable and OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GalaxyPowerUpSetting : MonoBehaviour
{
    #region OBJECT_LEVEL
    [SerializeField]
    private GameObject levelMaps;
    [SerializeField]
    private GameObject mapChoose;
    [SerializeField]
    private MapChoseController mapchoseController;
    #endregion

    #region TEXT
    [SerializeField]
    private Text bigBombNumberText;
    [SerializeField]
    private Text shieldNumberText;
    [SerializeField]
    private Text numberOfGemToIncreaseBigBombText;
    [SerializeField]
    private Text numberOfGemToIncreaseShieldText;
    #endregion

    /// <summary>
    /// These flags stop a second punch-scale from starting on a text while one is still playing;
    /// each is cleared in the tween's OnComplete.
    /// </summary>
    private bool isTextBigBombInAnim = false;
    private bool isTextShieldInAnim = false;

    [SerializeField]
    private string thisModeLockedString = "This mode has not been opened!";

    [SerializeField]
    private int numberOfGemToIncreaseBigBomb;

    [SerializeField]
    private int numberOfGemToIncreaseShield;

    private int bigBombNumber;
    private int shieldNumber;

    [SerializeField]
    private GameObject shop;
    [SerializeField]
    private GameObject gemText;
    [SerializeField]
    private Text levelText;



    #region GAME_MODE
    [Header("GAME MODE")]
    [SerializeField]
    private Text description;
    [SerializeField]
    private GameObject[] StarGroups;
    [SerializeField]
    private GameObject[] Locks;
    [SerializeField]
    private GameObject[] stars;
    [SerializeField]
    private Image[] modeButtonImage;
    [SerializeField]
    private string[] descriptionsWhenChooseMode;
    #endregion

    #region CHOOSE_SPACESHIP
    [Header("CHOOSE SPACESHIP")]
    [SerializeField]
    private GameObject[] locksPlayer;
    #endregion

    #region BUTTON_COLORS
    [SerializeField]
    private Color unpickColor;
    [SerializeField]
    private Color pickColor;
    
    #endregion

    #region TEXT_COLORS
    [SerializeField]
    private Color colorTextWhite;
    [SerializeField]
    private Color colorTextRed;
    
   
    #endregion

    void OnEnable()
    {
        levelMaps.SetActive(false);
        mapChoose.SetActive(false);
        gemText.SetActive(false);

        bigBombNumber = SaveInfoController.Instance.GetGameInfoWithInteger("UltimateItemCount");
        shieldNumber = SaveInfoController.Instance.GetGameInfoWithInteger("ProtectedItemCount");

        numberOfGemToIncreaseBigBombText.text = numberOfGemToIncreaseBigBomb.ToString();
        numberOfGemToIncreaseShieldText.text = numberOfGemToIncreaseShield.ToString();

        bigBombNumberText.text = bigBombNumber.ToString();
        shieldNumberText.text = shieldNumber.ToString();

        levelText.text = string.Format("Level - {0}", GameStatistics.Instance.GetCurrentLevel());

        // Init must come first: it locks every mode and hides every star, and CheckStar then turns
        // on only what the saved stars earn.
        Init();
        CheckStar();
        // Subscribed on each enable and removed in OnDisable, so only one handler is attached at a
        // time.
        ScrollSnapRect.OnLerp += CheckPlayerInfo;

        GalaxyAndroidBackButton.Instance.SetSceneState(SceneState.POWERUP);
    }
    private void CheckPlayerInfo()
    {
        // A saved unlock value of 0 or less shows the lock over the ship at index playerKind; any
        // positive value hides it.
        if(SaveInfoController.Instance.GetGameInfoWithInteger("PlayerUnLock_"+GameStatistics.Instance.playerKind)<=0)
        {
            locksPlayer[GameStatistics.Instance.playerKind].SetActive(true);
        }
        else
        {
            locksPlayer[GameStatistics.Instance.playerKind].SetActive(false);
        }
        
    }
    #region OBJECT_LEVEL
    public void IncreaseBigBombNumber()
    {
        // The >= check lets an exact balance buy: with 100 gems and a cost of 100 the count rises
        // and the balance drops to 0.
        if (GameStatistics.Instance.GetTotalGem() >= numberOfGemToIncreaseBigBomb)
        {
            bigBombNumber += 1;
            bigBombNumberText.text = bigBombNumber.ToString();
            SaveInfoController.Instance.SaveGameInfoWithInteger("UltimateItemCount", bigBombNumber);
            GameStatistics.Instance.PlusTotalGem(-numberOfGemToIncreaseBigBomb);

            LogManager.LogResource("sink", "buy_skill", "buy_powerup", "gem", numberOfGemToIncreaseBigBomb);

            // A click during a running punch still adds the item and updates the text; it only
            // skips the extra animation.
            if (!isTextBigBombInAnim)
            {
                isTextBigBombInAnim = true;
                bigBombNumberText.transform.DOPunchScale(Vector3.one * 0.3f, 0.2f, 10, 1).OnComplete(() => { isTextBigBombInAnim = false; });
            }

            mapchoseController.UpdateGemNumber();

            FirebaseLogger.LogCoinChange("gem", -numberOfGemToIncreaseBigBomb, GameStatistics.Instance.GetTotalGem(), "COIN_CHANGE_TYPE_UPGRAGE_BIGBOMB");
            FirebaseLogger.LogUpgrade("power_up", "bomb", bigBombNumber, SaveInfoController.Instance.GetGameInfoWithInteger("HighestLevel"));
        }
        else
        {
            NotEnoughMoney();
        }
        // The click sound and the click log run whether or not the purchase went through.
        GalaxySoundManager.Instance.PlaySound(SoundType.Button_Click);
        FirebaseLogger.LogButtonClick("power_up", "BigBomb");
    }

    public void IncreaseShildeNumber()
    {
        if (GameStatistics.Instance.GetTotalGem() >= numberOfGemToIncreaseShield)
        {
            shieldNumber += 1;
            shieldNumberText.text = shieldNumber.ToString();
            SaveInfoController.Instance.SaveGameInfoWithInteger("ProtectedItemCount", shieldNumber);
            GameStatistics.Instance.PlusTotalGem(-numberOfGemToIncreaseShield);

            LogManager.LogResource("sink", "buy_skill", "buy_shield", "gem", numberOfGemToIncreaseShield);

            if (!isTextShieldInAnim)
            {
                isTextShieldInAnim = true;
                shieldNumberText.transform.DOPunchScale(Vector3.one * 0.3f, 0.2f, 10, 1).OnComplete(() => { isTextShieldInAnim = false; });
            }
            mapchoseController.UpdateGemNumber();

            FirebaseLogger.LogCoinChange("gem", -numberOfGemToIncreaseShield, GameStatistics.Instance.GetTotalGem(), "COIN_CHANGE_TYPE_UPGRAGE_SHIELD");
            FirebaseLogger.LogUpgrade("power_up", "shield", shieldNumber, SaveInfoController.Instance.GetGameInfoWithInteger("HighestLevel"));
        }
        else
        {
            NotEnoughMoney();
        }
        GalaxySoundManager.Instance.PlaySound(SoundType.Button_Click);
        FirebaseLogger.LogButtonClick("power_up", "Shield");
    }
    #endregion



    private void CheckStar()
    {
        int[] starArray = GameStatistics.Instance.ConvertTotalStarToArray();

        // Each mode is unlocked in order until the first one with 0 stars, which is itself
        // unlocked and ends the loop. With stars {2,0,0}, modes 0 and 1 unlock and mode 2 stays
        // locked.
        for (int i = 0; i < starArray.Length; i++)
        {
            StarGroups[i].SetActive(true);
            Locks[i].SetActive(false);
            if (starArray[i] == 0)
                break;
        }
        for (int i = 0; i < starArray.Length; i++)
        {
            for (int j = 0; j < starArray[i]; j++)
            {
                // Stars are laid out three per mode, so star j of mode i sits at index i*3+j; for
                // stars {3,1,0} that lights indices 0, 1, 2 and 3.
                stars[i * 3 + j].SetActive(true);
            }
        }

        // chooseMode counts the leading modes with all three stars, giving the first mode not yet
        // perfected. With {3,3,1} it picks 2; {3,3,3} gives 3, which is clamped to 2.
        int chooseMode = 0;
        for (int i = 0; i < starArray.Length; i++)
        {
            if (starArray[i] == 3)
            {
                chooseMode = i + 1;
            }
            else
                break;
        }
        if (chooseMode >= 3)
            chooseMode = 2;
        ChooseMode(chooseMode);
    }

    public void ChooseMode(int index)
    {
        // Picking a locked mode only shows a red message and keeps the current selection and
        // gamePlayMode. For index 0 the text is left unchanged and only its colour turns red.
        if (Locks[index].activeInHierarchy)
        {
            if (index == 1)
            {
                description.text = "Pass Normal Mode First";
            }
            else if (index == 2)
            {
                description.text = "Pass Hard Mode First";
            }
            description.color = colorTextRed;
        }
        else
        {
            // Only an unlocked mode changes the highlight: the chosen button gets pickColor and
            // every other button gets unpickColor.
            description.text = descriptionsWhenChooseMode[index];
            description.color = colorTextWhite;
            for (int i = 0; i < modeButtonImage.Length; i++)
            {
                if (i == index)
                    modeButtonImage[i].color = pickColor;
                else
                    modeButtonImage[i].color = unpickColor;
            }
            // The chosen mode index is stored on GameStatistics as the gameplay mode.
            GameStatistics.Instance.gamePlayMode = index;
        }
    }
    private void Init()
    {
        for (int i = 0; i < StarGroups.Length; i++)
        {
            StarGroups[i].SetActive(false);
            Locks[i].SetActive(true);
        }
        for (int j = 0; j < stars.Length; j++)
        {
            stars[j].SetActive(false);
        }
    }

    private void NotEnoughMoney()
    {
        // Disabling this panel runs OnDisable, which detaches CheckPlayerInfo before the shop and
        // gem text are shown.
        this.gameObject.SetActive(false);
        shop.SetActive(true);
        gemText.SetActive(true);
    }

    private void OnDisable()
    {
        ScrollSnapRect.OnLerp -= CheckPlayerInfo;
    }

}
