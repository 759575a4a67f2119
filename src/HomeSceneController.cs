/*
 * Runs the home screen. It slides the title and corner buttons in with staggered tweens and routes
 * the device back button to a quit-confirmation popup. It starts story or endless mode by setting
 * the game mode and loading the matching scene after half a second. A burst of five or more taps
 * toggles a hack flag in GameStatistics, and turning it on writes a large saved coin balance.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using System;
using UniRx;
using UniRx.Triggers;
using System.Collections;

public class HomeSceneController : MonoBehaviour
{
    [SerializeField] private RectTransform textGalaxyTrans;
    [SerializeField] private RectTransform settingButtonTrans;
    [SerializeField] private RectTransform rateButtonTrans;
    [SerializeField] private Transform buttonStoryTrans;
    [SerializeField] private Transform buttonSurviralTrans;
    [SerializeField] private Transform buttonStart;


    [SerializeField] private RectTransform leaderBoardButtonTrans;

    [SerializeField] bl_SceneLoader sceneLoader;

    [SerializeField] private GameObject panelPopUpQuitGame;
    private float duration = 0.5f;
    private float durationButtonMode = 0.2f;

    private float endPosOfText;
    private float endPosOfButtons = -870;
    private int startPosXButton = 1290;
    private int endPosXButtonMode;

    private string idToRate = "com.os.galaxy.defender";

    private void Start()
    {
        // Caps rendering at 60 frames per second from here on.
        Application.targetFrameRate = 60;
        textGalaxyTrans.DOMoveX(endPosOfText, duration).SetEase(Ease.OutQuint);
        // Delays of 0, 0.2 and 0.4 seconds stagger the three corner buttons.
        settingButtonTrans.DOLocalMoveY(endPosOfButtons, duration).SetDelay(0).SetEase(Ease.OutQuint);
        rateButtonTrans.DOLocalMoveY(endPosOfButtons, duration).SetDelay(0.2f).SetEase(Ease.OutQuint);
        leaderBoardButtonTrans.DOLocalMoveY(endPosOfButtons, duration).SetDelay(0.4f).SetEase(Ease.OutQuint);

        //Back button
        PersistentSingleton<GalaxyAndroidBackButton>.Instance.SetSceneState(SceneState.HOME);
        // Removed again in OnDestroy, so the handler does not outlive this scene.
        GalaxyAndroidBackButton.PressBackButton += OnPressDeviceBackButton;
        PersistentSingleton<GalaxyAndroidBackButton>.Instance.isAvailableClickBack = true;

        //Easter egg
        var clickStream = this.UpdateAsObservable()
            .Where(_ => Input.GetMouseButtonDown(0));

        // Throttle emits once taps pause for 300 ms, which closes the buffer: five taps 200 ms
        // apart form one buffer of 5 and toggle the flag. AddTo ties the subscription to this
        // object.
        clickStream.Buffer(clickStream.Throttle(TimeSpan.FromMilliseconds(300)))//Lien tiep nhau
            .Where(xs => xs.Count >= 5)//5 cham lien tiep
            .Subscribe(xs =>
            {
                PersistentSingleton<GameStatistics>.Instance.hack = !PersistentSingleton<GameStatistics>.Instance.hack;
                Debug.Log(PersistentSingleton<GameStatistics>.Instance.hack);
                if (PersistentSingleton<GameStatistics>.Instance.hack)
                {
                    print("You are in hack mode now! Be careful with your power!");
                    // Turning the flag on overwrites the saved coin key with 500000; turning it
                    // off leaves the balance as it is.
                    PersistentSingleton<SaveInfoController>.Instance.SaveGameInfoWithInteger("GALAXY_SHOOTER_COINS", 500000);
                }
                else
                {
                    print("You are back to normal mode! Good guy!");
                }
            })
            .AddTo(this);
    }

    public void ClickLeaderBoard()
    {
        PersistentSingleton<GalaxySoundManager>.Instance.PlaySound(SoundType.Button_Click);
        Debug.Log("LeaderBoard đang sửa");
        FirebaseLogger.LogButtonClick("home", "LeaderBoard");
    }

    public void ClickSetting()
    {
        PersistentSingleton<GalaxySoundManager>.Instance.PlaySound(SoundType.Button_Click);
        buttonStart.gameObject.SetActive(false);
        FirebaseLogger.LogButtonClick("home", "Setting");
    }

    public void ClickRate()
    {
        PersistentSingleton<GalaxySoundManager>.Instance.PlaySound(SoundType.Button_Click);
        // Builds a market link from the package id so the store app can open the rating page.
        Application.OpenURL("market://details?id=" + idToRate);
        FirebaseLogger.LogButtonClick("home", "Rate");
    }

    private void OnDestroy()
    {
        GalaxyAndroidBackButton.PressBackButton -= OnPressDeviceBackButton;
    }

    private void ShowPopUpAskingQuitGame()
    {
        // The POPUPASKING state makes the next back press close the popup; the start button stays
        // hidden until HidePopUpQuitGame shows it again.
        PersistentSingleton<GalaxyAndroidBackButton>.Instance.SetSceneState(SceneState.POPUPASKING);
        panelPopUpQuitGame.SetActive(true);
        buttonStart.gameObject.SetActive(false);
    }

    public void HidePopUpQuitGame()
    {
        PersistentSingleton<GalaxyAndroidBackButton>.Instance.SetSceneState(SceneState.HOME);
        panelPopUpQuitGame.SetActive(false);
        buttonStart.gameObject.SetActive(true);
    }

    public void ClickButtonNoOnPopUpQuitGame()
    {
        HidePopUpQuitGame();
        FirebaseLogger.LogButtonClick("PopUpQuitGame", "No");
    }

    private void OnPressDeviceBackButton()
    {
        // A back press toggles between the home state and the popup; any other state is ignored
        // here.
        if (PersistentSingleton<GalaxyAndroidBackButton>.Instance.SceneState == SceneState.HOME)
        {
            ShowPopUpAskingQuitGame();
        }else if (PersistentSingleton<GalaxyAndroidBackButton>.Instance.SceneState == SceneState.POPUPASKING)
        {
            HidePopUpQuitGame();
        }
    }

    public void QuitGame()
    {
        FirebaseLogger.LogButtonClick("PopUpQuitGame", "Yes");
        Application.Quit();
    }

    public void ClickStory()
    {
        // The mode is set before the delayed load, so it is already in place when the next scene
        // starts.
        PersistentSingleton<GameStatistics>.Instance.mode = ModeState.NORMAL;
        EffectOut();
        StartCoroutine(CoroutineLoadLevelMapChoose());
    }

    IEnumerator CoroutineLoadLevelMapChoose()
    {
        // Waits half a second after the press before MapChoose loads.
        yield return new WaitForSeconds(0.5f);

        sceneLoader.LoadLevel("MapChoose");
    }

    public void ClickSurviral()
    {
        PersistentSingleton<GameStatistics>.Instance.mode = ModeState.ENDLESS;
        EffectOut();
        StartCoroutine(CoroutineLoadLevelSurviral());
    }

    IEnumerator CoroutineLoadLevelSurviral()
    {
        yield return new WaitForSeconds(0.5f);
        sceneLoader.LoadLevel("EndlessBoss");
    }

    private void EffectOut()
    {
    }
}
