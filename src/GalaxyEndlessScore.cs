/*
 * Slides the top-score and score panels to local x 0 on enable. When each move ends, its text
 * counts up from 0 to the saved endless high score or to the current endless score.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GalaxyEndlessScore : MonoBehaviour
{
    [SerializeField] private RectTransform topScoreTrans;
    [SerializeField] private RectTransform scoreTrans;

    [SerializeField] private Text topScoreText;
    [SerializeField] private Text scoreText;
    float durationText = 0.5f;
    float durationMove = 0.2f;

    private void OnEnable()
    {
        topScoreTrans.DOLocalMoveX(0, durationMove).SetEase(Ease.OutBack).OnComplete(() =>
        {
            // The high score is read when the slide completes, not when the panel is enabled.
            topScoreText.DOTextInt(0, PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("EndlessHighscore"), durationText);
        });
        // The 0.2 s delay equals the move duration, so this panel starts moving as the top-score
        // panel stops.
        scoreTrans.DOLocalMoveX(0, durationMove).SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(() =>
        {
            scoreText.DOTextInt(0, PersistentSingleton<GameStatistics>.Instance.scoreOfEndless, durationText);
        });
    }
}
