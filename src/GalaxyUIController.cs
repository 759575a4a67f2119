/*
 * Runs the in-game HUD: counters for two consumable items and for gems, and the panels for
 * victory, loss, pause, video and endless mode. Start reads the saved item counts and total gems,
 * and subscribes to gem changes, the victory game state, star pickups and the device back button.
 * The button handlers each spend one item, save the new count right away and refresh its text. The
 * running gem value is written into GameStatistics, where the victory screen reads it to work out
 * the reward.
 */
using System;
using UnityEngine;
using SkyGameKit;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

public class GalaxyUIController : SgkSingleton<GalaxyUIController>
{
    [SerializeField] private Text bigBombCounterTxt;
    [SerializeField] private Text shieldCounterTxt;
    [SerializeField] private Text gemCounterTxt;

    [SerializeField] private GameObject bigBombExplosion;
    [SerializeField] private GameObject victoryEffect;
    [SerializeField] private GameObject panelVictory;
    [SerializeField] private GameObject panelLose;
    [SerializeField] private GameObject panelMainGameUI;
    [SerializeField] private GameObject panelShowVideo;
    [SerializeField] private GameObject panelPause;

    [SerializeField] private Text scoreInEndless;
    [SerializeField] private GameObject panelEndless;
    [SerializeField] private GameObject panelEndlessScore;
    [SerializeField] private PlayFabController playFabController;
    
    /// <summary>
    /// Starts at the saved gem total and is later set to the saved total plus the stars collected
    /// this level, so the HUD shows the total the player would have after the level.
    /// </summary>
    ReactiveProperty<int> gemInCurrentLevel;
    /// <summary>
    /// Prevents overlapping punch tweens; while one is playing, the text still updates but no new
    /// punch starts.
    /// </summary>
    private bool isTextInAnim = false;
    //Item Counter
    private int bigBombCounter = 0;
    private int shieldCounter = 0;
    private void Start()
    {
        gemInCurrentLevel = new ReactiveProperty<int>(PersistentSingleton<GameStatistics>.Instance.GetTotalGem());
        bigBombCounter = PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("UltimateItemCount");
        shieldCounter = PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("ProtectedItemCount");
        UpdateUIText(bigBombCounterTxt, bigBombCounter.ToString());
        UpdateUIText(shieldCounterTxt, shieldCounter.ToString());
        
        // A ReactiveProperty emits its current value on subscribe, so the gem text is filled in at
        // once; AddTo ends the subscription when this component is destroyed.
        gemInCurrentLevel.DistinctUntilChanged().Subscribe(x =>
        {
            PersistentSingleton<GameStatistics>.Instance.totalGemCountingInALevel = gemInCurrentLevel.Value;
            UpdateUIText(gemCounterTxt, x.ToString());
            if (isTextInAnim)
                return;
            isTextInAnim = true;
            gemCounterTxt.transform.DOPunchScale(Vector3.one * 0.3f, 0.2f, 10, 1f).OnComplete(() =>
            {
                isTextInAnim = false;
            });
        }).AddTo(this);


        // Spawns the victory effect at (0, 2, 0) one tenth of a second after the game state
        // becomes EndAnimationVictory.
        SgkSingleton<GalaxyGameManager>.Instance.CurrentGameState.Where(x => x == GameState.EndAnimationVictory).Delay(TimeSpan.FromSeconds(0.1f)).Subscribe(state =>
        {
            Fu.SpawnExplosion(victoryEffect, new Vector3(0, 2, 0), Quaternion.identity);
        });
        
        //onplay
        QuickAccess.Player.State.onAddStar += (star) => { gemInCurrentLevel.Value = PersistentSingleton<GameStatistics>.Instance.GetTotalGem()+QuickAccess.Player.State.Star;};
        PersistentSingleton<GalaxyAndroidBackButton>.Instance.SetSceneState(SceneState.MAINGAME);
        // The event is static, so OnDestroy removes this handler to stop it reaching a destroyed
        // controller after the scene changes.
        GalaxyAndroidBackButton.PressBackButton += OnPressDeviceBackButton;
    }

    private void OnPressDeviceBackButton()
    {
        if (PersistentSingleton<GalaxyAndroidBackButton>.Instance.SceneState == SceneState.MAINGAME)
            ClickPause();
    }

    private void OnDestroy()
    {
        GalaxyAndroidBackButton.PressBackButton -= OnPressDeviceBackButton;
    }

    private void UpdateUIText(Text text, string value)
    {
        text.text = value;
    }

    public void ClickButtonBigBomb()
    {
        // With no items left, nothing is spawned, saved or logged, so the counter cannot drop
        // below zero here.
        if (bigBombCounter == 0)
        {
            return;
        }
        Fu.SpawnExplosion(bigBombExplosion, new Vector2(3.5f, 5), Quaternion.identity);
        Fu.SpawnExplosion(bigBombExplosion, new Vector2(0, 1), Quaternion.identity);
        Fu.SpawnExplosion(bigBombExplosion, new Vector2(-3.5f, 5), Quaternion.identity);
        PersistentSingleton<GalaxySoundManager>.Instance.PlaySound(SoundType.BigBomb);
        LevelManager.aliveEnemy.ForEach(e => e.OnTakeDamage(-1));
        bigBombCounter--;
        // Saved right after the decrement, so the spent item stays spent even if the level is left
        // or restarted.
        PersistentSingleton<SaveInfoController>.Instance.SaveGameInfoWithInteger("UltimateItemCount", bigBombCounter);
        UpdateUIText(bigBombCounterTxt, bigBombCounter.ToString());
        FirebaseLogger.LogButtonClick("main_game","BigBomb");
    }

    public void ClickButtonShield()
    {
        // Same guard as the big bomb: an empty counter does nothing.
        if (shieldCounter == 0)
        {
            return;
        }
        QuickAccess.Player.State.SetShieldActive(8);
        shieldCounter--;
        PersistentSingleton<SaveInfoController>.Instance.SaveGameInfoWithInteger("ProtectedItemCount", shieldCounter);
        UpdateUIText(shieldCounterTxt, shieldCounter.ToString());
        FirebaseLogger.LogButtonClick("main_game","ActiveShield");
    }

    public void ClickPause()
    {
        if (panelPause == null)
        {
            Debug.Log("Panel Pause Null");
        }
        panelPause.SetActive(true);
        FirebaseLogger.LogButtonClick("main_game","Pause");

    }


    public void OnApplicationPause(bool pause)
    {
        // Outside battle, an app pause is ignored; a pause during battle opens the pause panel,
        // and resuming leaves it open for the player to close.
        if (!SgkSingleton<GalaxyGameManager>.Instance.inBattle)
        {
            return;
        }
        if (pause)
        {
            panelPause.SetActive(true);
        }
    }

    public void OnVictory()
    {
        panelVictory.SetActive(true);
        panelMainGameUI.SetActive(false);
    }

    public void OnLose()
    {
        panelLose.SetActive(true);
        panelMainGameUI.SetActive(false);
    }

    public void OnShowVideo()
    {
        panelShowVideo.SetActive(true);
    }

    public void OnFinishEndless()
    {
        // A logged-in player's score goes to playFabController; otherwise the local score panel
        // appears after half a second.
        if (PersistentSingleton<GameStatistics>.Instance.isLoginPlayfab)
        {
            playFabController.UpdateScore();
        }
        else
        {
            StartCoroutine(CoroutineShowScore());
            
        }
    }

    //showScoreBoard

    private System.Collections.IEnumerator CoroutineShowScore()
    {
        yield return new WaitForSeconds(0.5f);
        panelEndlessScore.SetActive(true);
    }
    
    //endlessLeaderboard
    public void ShowLeaderBoard()
    {
        panelEndless.SetActive(true);
    }
}
