/*
 * Lazily created singleton that caches one ConfigData, which is stored through SaveLoadHandler
 * under a fixed key. On the first read of Data, the stored copy is loaded; if none exists, a
 * default ConfigData is created and saved at once. Assigning Data replaces the cache and saves it
 * immediately.
 */
using UnityEngine;

public class ConfigManager
{
    private string KEY = "config_manager_key";

    private static ConfigManager _instance;

    public static ConfigManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ConfigManager();
            }

            return _instance;
        }
    }

    private ConfigData _configData;

    public ConfigData Data
    {
        get
        {
            // After the first read, the cached object is returned without reloading. Changes made
            // to its fields are only saved when Data is assigned again.
            if (_configData == null)
            {
                if (SaveLoadHandler.Exist(KEY))
                {
                    _configData = SaveLoadHandler.Load<ConfigData>(KEY);
                }
                else
                {
                    _configData = new ConfigData();
                    SaveLoadHandler.Save<ConfigData>(KEY, _configData);
                }
            }

            return _configData;
        }

        set
        {
            _configData = value;
            SaveLoadHandler.Save<ConfigData>(KEY, _configData);
        }
    }
}
