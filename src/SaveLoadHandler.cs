/*
 * Thin static wrapper that forwards save, load, existence check and delete by string key to
 * SaveGamePro's SaveGame; ConfigManager uses it for persistence.
 */
using UnityEngine;
using BayatGames.SaveGamePro;

public class SaveLoadHandler
{
    public static void Save<T>(string key, T obj)
    {
        SaveGame.Save<T>(key, obj);
    }

    public static T Load<T>(string key)
    {
        return SaveGame.Load<T>(key);
    }

    public static bool Exist(string key)
    {
        return SaveGame.Exists(key);
    }

    public static void DeleteKey(string key)
    {
        SaveGame.Delete(key);
    }
}
