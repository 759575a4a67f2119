/*
 * A thin wrapper over PlayerPrefs for ints, floats and strings. An integer read of a missing key
 * first stores a default for the keys InitIntFile knows, so coins start at 100 and the selected
 * and highest levels at 1. An unknown missing int key returns 0 and is not written. Float and
 * string reads only log a missing key and return the PlayerPrefs default.
 */
using UnityEngine;
using SkyGameKit;

public class SaveInfoController : PersistentSingleton<SaveInfoController> {

	public void SaveGameInfoWithInteger(string key,int value){
		PlayerPrefs.SetInt(key,value);
	}

	public int GetGameInfoWithInteger(string key){
		if(PlayerPrefs.HasKey(key) == false){
			InitIntFile(key);
		}
		// The second check catches keys that InitIntFile has no case for and did not write.
		if(PlayerPrefs.HasKey(key)== false)
			return 0;
		else
			return PlayerPrefs.GetInt(key);
	}
	public void SaveGameInfoWithFloat(string key,float value){
		PlayerPrefs.SetFloat(key,value);
	}
	
	public float GetGameInfoWithFloat(string key){
		if(PlayerPrefs.HasKey(key)== false){
            Debug.LogError("No Key Found " + key);
        }
		return PlayerPrefs.GetFloat(key);
	}
	
	public void SaveGameInfoWithString(string key,string value){
		PlayerPrefs.SetString(key,value);
	}
	
	public string GetGameInfoWithString(string key){
		if(PlayerPrefs.HasKey(key)== false){
            Debug.LogError("No Key Found");
        }
		return PlayerPrefs.GetString(key);
	}

    /// <summary>
    /// Overwrites the last chosen level, so the next GetCurrentLevel starts from the highest level
    /// reached.
    /// </summary>
    public void OnApplicationQuit()
    {
        //Remmeber the hightest level
        SaveGameInfoWithInteger("CurrentLevelSelectByUser", GetGameInfoWithInteger("HighestLevel"));
    }

    /// <summary>
    /// Only the keys listed here get a stored default. PlayerUnLock_0 is seeded with 1 and the
    /// other unlock slots with -1.
    /// </summary>
    void InitIntFile(string key)
    {
        switch (key)
        {
            case "UltimateItemCount":
                SaveGameInfoWithInteger("UltimateItemCount", 3);
                break;
            case "ProtectedItemCount":
                SaveGameInfoWithInteger("ProtectedItemCount", 3);
                break;

            case "PlayerCurrentLevel":
                SaveGameInfoWithInteger("PlayerCurrentLevel", 0);
                break;

            case "WingManCurrentLevel":
                SaveGameInfoWithInteger("WingManCurrentLevel", 0);
                break;

            case "PlayerUnLock_0":
                SaveGameInfoWithInteger("PlayerUnLock_0", 1);
                break;

            case "PlayerUnLock_1":
                SaveGameInfoWithInteger("PlayerUnLock_1", -1);
                break;

            case "PlayerUnLock_2":
                SaveGameInfoWithInteger("PlayerUnLock_2", -1);
                break;

            case "PlayerUnLock_3":
                SaveGameInfoWithInteger("PlayerUnLock_3", -1);
                break;

            case "PlayerUnLock_4":
                SaveGameInfoWithInteger("PlayerUnLock_4", -1);
                break;

            case "PlayerUnLock_5":
                SaveGameInfoWithInteger("PlayerUnLock_5", -1);
                break;

            case "CurrentPlayer":
                SaveGameInfoWithInteger("CurrentPlayer", 0);
                break;

            case "GALAXY_SHOOTER_COINS":
                SaveGameInfoWithInteger("GALAXY_SHOOTER_COINS", 100);
                break;

            case "CurrentLevelSelectByUser":
                SaveGameInfoWithInteger("CurrentLevelSelectByUser", 1);
                break;

            case "MA_sfxMute":
                SaveGameInfoWithInteger("MA_sfxMute", 0);
                break;

            case "MA_musicMute":
                SaveGameInfoWithInteger("MA_musicMute", 0);
                break;

            case "Sensivity":
                SaveGameInfoWithInteger("Sensivity", 2);
                break;

            case "touch_type_relative":
                SaveGameInfoWithInteger("touch_type_relative", 1);
                break;

            case "HighestLevel":
                SaveGameInfoWithInteger("HighestLevel", 1);
                break;
        }
    }

   
}
