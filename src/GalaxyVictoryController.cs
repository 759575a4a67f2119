/*
 * When the victory panel is enabled, it hides the main game UI, labels the level with its mode and
 * works out and credits the gem reward. It then animates the score, gem total and earned stars,
 * records the completion on the level map, logs it and takes over the back button. Next moves to
 * the following level (stopping at maxLevel) and loads the map scene, and Restart reloads the
 * current scene. Update shows the video button only while a rewarded ad is ready.
 */
using DG.Tweening;
using SkyGameKit;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GalaxyVictoryController : MonoBehaviour
{
    [SerializeField] private GameObject panelMainGame;
    [SerializeField] private bl_SceneLoader sceneLoader;
    [SerializeField] private Image[] stars;
    [SerializeField] private Text score;
    [SerializeField] private Text totalGem;
    [SerializeField] private Text textCurrentLevel;
    [SerializeField] private Text[] textStars;
    /// <summary>
    /// Percentage bonus indexed by gamePlayMode, so it needs one entry for each mode value that can
    /// occur.
    /// </summary>
    [SerializeField] private int[] ratioToBonusByMode;
    [SerializeField] private GameObject buttonShowVideo;

    // Private variables
    private int gemToPlus;

    private float duration = 0.5f;

    // Use this for initialization
    void OnEnable()
    {
        panelMainGame.SetActive(false);
        //get variables
        if (PersistentSingleton<GameStatistics>.Instance.gamePlayMode == 0)
        {
            textCurrentLevel.text = "LEVEL " + PersistentSingleton<GameStatistics>.Instance.GetCurrentLevel() + " - NORMAL";
        }
        else if (PersistentSingleton<GameStatistics>.Instance.gamePlayMode == 1)
        {
            textCurrentLevel.text = "LEVEL " + PersistentSingleton<GameStatistics>.Instance.GetCurrentLevel() + " - HARD";
        }
        else
        {
            textCurrentLevel.text = "LEVEL " + PersistentSingleton<GameStatistics>.Instance.GetCurrentLevel() + " - CRAZY";
        }

        // Gems earned this level are the HUD's running total minus the saved total, taken before
        // ShowEffect adds them. Example: saved 100, running 130 gives 30; a 50% bonus adds 30 * 50
        // / 100 = 15 for 45, and integer division truncates, so 33% gives 9.
        gemToPlus = PersistentSingleton<GameStatistics>.Instance.totalGemCountingInALevel - PersistentSingleton<GameStatistics>.Instance.GetTotalGem();
        gemToPlus += gemToPlus * ratioToBonusByMode[PersistentSingleton<GameStatistics>.Instance.gamePlayMode] / 100;

        // Thresholds are fractions shown as percentages, so 0.8 reads "80%".
        string hpStarString = "HP Remain over " + SgkSingleton<GalaxyGameManager>.Instance.GetHealthRemainToGetStar * 100 + "%";
        string gemStarString = "Gem got over " + SgkSingleton<GalaxyGameManager>.Instance.GetGemRatioToGetStar * 100 + "%";
        textStars[0].text = "Complete Level";
        textStars[1].text = hpStarString;
        textStars[2].text = gemStarString;
        // All stars start hidden; each one is shown when its own tween starts.
        EnableStar(false, 0);
        EnableStar(false, 1);
        EnableStar(false, 2);
        ShowEffect();
        HandleWithLevelMap();
        // The level id folds in the mode, so level 7 in mode 1 is logged as 1007 with difficulty
        // 2.
        FirebaseLogger.LogLevelComplete(PersistentSingleton<GameStatistics>.Instance.GetCurrentLevel() + PersistentSingleton<GameStatistics>.Instance.gamePlayMode * 1000, PersistentSingleton<GameStatistics>.Instance.gamePlayMode+1);
        PersistentSingleton<GalaxyAndroidBackButton>.Instance.SetSceneState(SceneState.VICTORY);
        // Removing before adding keeps the handler from being attached twice when the panel is
        // enabled again.
        GalaxyAndroidBackButton.PressBackButton -= OnPressDeviceBackButton;
        GalaxyAndroidBackButton.PressBackButton += OnPressDeviceBackButton;
    }

    public void Next()
    {
        FirebaseLogger.LogButtonClick("game_victory", "Next");

        // At maxLevel the current level stays the same, and the map scene still loads.
        if (PersistentSingleton<GameStatistics>.Instance.GetCurrentLevel() < PersistentSingleton<GameStatistics>.Instance.maxLevel)
        {
            PersistentSingleton<GameStatistics>.Instance.SetCurrentLevel(PersistentSingleton<GameStatistics>.Instance.GetCurrentLevel() + 1);
        }
        sceneLoader.LoadLevel("MapChoose");
    }
    private void OnDestroy()
    {
        GalaxyAndroidBackButton.PressBackButton -= OnPressDeviceBackButton;
    }
    private void OnPressDeviceBackButton()
    {
        if(PersistentSingleton<GalaxyAndroidBackButton>.Instance.SceneState == SceneState.VICTORY)
            Next();
    }
    public void Restart()
    {
        FirebaseLogger.LogButtonClick("game_victory", "Replay");

        sceneLoader.LoadLevel(SceneManager.GetActiveScene().name);
    }

    public void ClickVideoAds()
    {
        FirebaseLogger.LogButtonClick("game_victory", "ShowVideo");
    }

    


    private void ShowEffect()
    {
        // The total is raised before the tweens run, so the gem text counts up from 0 to the new
        // total.
        PersistentSingleton<GameStatistics>.Instance.PlusTotalGem(gemToPlus);
        LogManager.LogResource("source", "play_level", "level_" + textCurrentLevel.text, "gem", gemToPlus);
        FirebaseLogger.LogCoinChange("gem",gemToPlus,PersistentSingleton<GameStatistics>.Instance.GetTotalGem(),"COIN_CHANGE_TYPE_PLAY_LEVEL");
        score.DOTextInt(0, PersistentSingleton<GameStatistics>.Instance.currentLevelscore, duration);
        totalGem.DOTextInt(0, PersistentSingleton<GameStatistics>.Instance.GetTotalGem(), duration);
        StarEffectWhenEnable(PersistentSingleton<GameStatistics>.Instance.currentLevelstar, SgkSingleton<GalaxyGameManager>.Instance.starOfMission);
    }

    /// <summary>
    /// Only slots with a nonzero starOfMission entry animate, and count staggers them by the order
    /// they are earned. If only stars 0 and 2 are earned, they start at 0.5 s and 1.0 s.
    /// </summary>
    private void StarEffectWhenEnable(int numberOfStar, int[] starOfMission)
    {
        var count = 0;
        for (var i = 0; i < 3; i++)
        {
            var index = i;
            if (starOfMission[i] != 0)
            {
                // From(true) makes the star begin scaled up by 4 relative to its set scale and
                // shrink back with an overshoot ease.
                stars[i].transform.DOScale(4f, duration / 2).OnStart(() => { EnableStar(true, index); }).From(true)
                    .SetEase(Ease.OutBack).SetDelay((count + 1) * duration);
                count++;
            }
        }
    }

    private void EnableStar(bool isEnable, int index)
    {
        stars[index].enabled = isEnable;
    }

    private void HandleWithLevelMap()
    {
        // The star count is converted by ConvertStarInCurrent before it is passed to the level
        // map.
        LevelsMap.CompleteLevel(PersistentSingleton<GameStatistics>.Instance.GetCurrentLevel(),
            PersistentSingleton<GameStatistics>.Instance.ConvertStarInCurrent(
                PersistentSingleton<GameStatistics>.Instance.currentLevelstar));
    }
    private void Update()
    {
        // Polled every frame, but SetActive is called only when ad readiness and the button state
        // differ.
        if (FalconSDK.FSDK.Ads.IsRewardedReady)
        {
            if (!buttonShowVideo.activeInHierarchy)
            {
                buttonShowVideo.SetActive(true);
            }
        }
        else
        {
            if (buttonShowVideo.activeInHierarchy)
            {
                buttonShowVideo.SetActive(false);
            }
        }
    }
}
