using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map screen: shows the gem total and opens the power-up panel for the level clicked.
/// </summary>
public class MapChoseController : MonoBehaviour
{
    [SerializeField] private Text gemText;
    [SerializeField] private GameObject powerUpPanel;

    void Start()
    {
        UpdateGemNumber();
        LevelsMap.LevelSelected += OnLevelSelected;
    }

    void OnDestroy()
    {
        LevelsMap.LevelSelected -= OnLevelSelected;
    }

    public void UpdateGemNumber()
    {
        gemText.text = PersistentSingleton<GameStatistics>.Instance.GetTotalGem().ToString();
    }

    private void OnLevelSelected(object sender, LevelReachedEventArgs e)
    {
        PersistentSingleton<GameStatistics>.Instance.SetCurrentLevel(e.Number);
        // The stars that LevelsMap.CompleteLevel saved, one digit a mode.
        PersistentSingleton<GameStatistics>.Instance.currentLevelTotalStar = LevelsMap.GetStars(e.Number);
        powerUpPanel.SetActive(true);
    }
}
