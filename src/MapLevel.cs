using UnityEngine;

/// <summary>
/// A level on the map; its object is named "Level" plus its number.
/// </summary>
public class MapLevel : MonoBehaviour
{
    public int Number
    {
        get { return int.Parse(name.Replace("Level", "")); }
    }

    /// <summary>
    /// Levels beyond the highest reached are locked.
    /// </summary>
    public bool IsLocked
    {
        get { return Number > PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("HighestLevel"); }
    }

    public void OnMouseUpAsButton()
    {
        if (!IsLocked)
        {
            LevelsMap.SelectLevel(Number);
        }
    }
}
