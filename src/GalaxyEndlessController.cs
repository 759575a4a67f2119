/*
 * Drives the endless-mode result screen. On enable it slides each numberOrder entry to local x 0,
 * one after another. Its buttons either reload scenes through the scene loader or swap between the
 * leaderboard background and the username panel. That panel is prefilled from the saved
 * "UserName", and its text is handed to the PlayFab controller on update.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GalaxyEndlessController : MonoBehaviour
{
    [SerializeField] private RectTransform[] numberOrder;
    float duration = 0.2f;
    float delayNextNumberOrder = 0.2f;
    [SerializeField] private bl_SceneLoader sceneLoader;
    [SerializeField] GameObject panelUpdateUserName;
    [SerializeField] GameObject bgLeaderBoard;
    [SerializeField] InputField userNameInput;

    [SerializeField] PlayFabController playFabController;

    private void OnEnable()
    {
        for (int i = 0; i < numberOrder.Length; i++)
        {
            // Each entry is delayed by i times 0.2 s with a 0.2 s move, so each starts as the
            // previous one finishes; the third starts at 0.4 s. OutBack overshoots slightly before
            // settling.
            numberOrder[i].DOLocalMoveX(0, duration).SetEase(Ease.OutBack).SetDelay(i * delayNextNumberOrder);
        }
    }

    public void ClickHome()
    {
        sceneLoader.LoadLevel("Home");
    }

    public void ClickReplay()
    {
        // Replay reloads whichever scene is active, by its name.
        sceneLoader.LoadLevel(SceneManager.GetActiveScene().name);
    }

    public void ClickEditUserName()
    {
        userNameInput.text = PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithString("UserName");
        panelUpdateUserName.SetActive(true);
        bgLeaderBoard.SetActive(false);
    }
    public void ClickCancel()
    {
        panelUpdateUserName.SetActive(false);
        bgLeaderBoard.SetActive(true);
    }

    public void ClickUpdate()
    {
        // The panel closes right after the name is handed over; nothing here checks the outcome.
        playFabController.UpdateUserName(userNameInput.text);
        panelUpdateUserName.SetActive(false);
        bgLeaderBoard.SetActive(true);
    }

}
