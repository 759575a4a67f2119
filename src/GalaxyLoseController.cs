/*
 * Runs the game-over panel. On enable it counts up the total gem text, stops every alive enemy
 * from shooting and logs a level failure named after the current wave. It also sets the
 * back-button state to GAMEOVER and subscribes to the device back button. Each frame, the
 * rewarded-video button is shown only while a rewarded ad is ready. The menu and replay buttons
 * log a click before loading a scene.
 */
using FalconSDK;
using SkyGameKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GalaxyLoseController : MonoBehaviour
{
    [SerializeField] private bl_SceneLoader sceneLoader;
    [SerializeField] Text gemText;
    [SerializeField] GameObject buttonShowVideo;
    float duration = 0.5f;
    void OnEnable()
    {
        gemText.DOTextInt(0, PersistentSingleton<GameStatistics>.Instance.GetTotalGem(), duration);

        // Each alive enemy is expected to be a GalaxyEnemy; any other type gives null from the
        // as-cast, and the member access then throws.
        foreach (BaseEnemy enemy in LevelManager.aliveEnemy)
        {
            (enemy as GalaxyEnemy).enemyShooting.StopShooting();
        }

        var currentWave = SgkSingleton<LevelManagerCore>.Instance.GetCurrentWave() as WaveManager;
        // The mode is folded into the logged level: level 12 in mode 1 becomes 1012
        // ("level_1012"), and mode 0 leaves it as 12. game_mode is sent as mode + 1.
        FirebaseLogger.LogLevelFail(PersistentSingleton<GameStatistics>.Instance.GetCurrentLevel()
            + PersistentSingleton<GameStatistics>.Instance.gamePlayMode * 1000,
            currentWave.name, PersistentSingleton<GameStatistics>.Instance.gamePlayMode + 1);
        PersistentSingleton<GalaxyAndroidBackButton>.Instance.SetSceneState(SceneState.GAMEOVER);
        // Removed first, so showing it again keeps a single handler.
        GalaxyAndroidBackButton.PressBackButton -= OnPressDeviceBackButton;
        GalaxyAndroidBackButton.PressBackButton += OnPressDeviceBackButton;
    }

    void OnPressDeviceBackButton()
    {
        // Back presses are ignored unless the state is still GAMEOVER.
        if (PersistentSingleton<GalaxyAndroidBackButton>.Instance.SceneState == SceneState.GAMEOVER)
        {
            BackToMenu();
        }
    }

    private void OnDestroy()
    {
        // PressBackButton is static, so without this unsubscribe it would keep calling into a
        // destroyed component.
        GalaxyAndroidBackButton.PressBackButton -= OnPressDeviceBackButton;
    }

    public void BackToMenu()
    {
        FirebaseLogger.LogButtonClick("game_over", "Menu");
        sceneLoader.LoadLevel("MapChoose");
    }

    public void Restart()
    {
        FirebaseLogger.LogButtonClick("game_over", "Replay");
        sceneLoader.LoadLevel(SceneManager.GetActiveScene().name);
    }

    void Update()
    {
        // The activeInHierarchy checks skip calling SetActive on frames where the ad readiness has
        // not changed.
        if (!FSDK.Ads.IsRewardedReady)
        {
            if (!buttonShowVideo.activeInHierarchy) return;
            buttonShowVideo.SetActive(false);
        }
        else
        {
            if (buttonShowVideo.activeInHierarchy) return;
            buttonShowVideo.SetActive(true);
        }
    }
    public void ClickVideoAds()
    {
        FirebaseLogger.LogButtonClick("game_over", "ShowVideo");
    }
}
