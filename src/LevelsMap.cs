using System;

/// <summary>
/// The level map's saved stars and its selection event.
/// </summary>
public static class LevelsMap
{
    public static event EventHandler<LevelReachedEventArgs> LevelSelected;

    /// <summary>
    /// Saves the level's stars, packed one digit a mode as GameStatistics.ConvertStarInCurrent
    /// gives them.
    /// </summary>
    public static void CompleteLevel(int number, int stars)
    {
        PersistentSingleton<SaveInfoController>.Instance.SaveGameInfoWithInteger(StarsKey(number), stars);
    }

    public static int GetStars(int number)
    {
        return PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger(StarsKey(number));
    }

    public static void SelectLevel(int number)
    {
        if (LevelSelected != null)
            LevelSelected(null, new LevelReachedEventArgs(number));
    }

    private static string StarsKey(int number)
    {
        return "Level" + number + "_Stars";
    }
}
