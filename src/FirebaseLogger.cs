/*
 * Sends gameplay analytics to Firebase Analytics through static methods, with every event and
 * parameter name kept as a public static string. Level start, complete and fail share one static
 * dictionary keyed by the padded level name. LogLevelStart records a real-time start there, and
 * LogLevelComplete or LogLevelFail reads it through LogLevelStatus to report play time in whole
 * seconds. The other methods each send one event built from their arguments, and the three video
 * methods route through LogVideoStatus. Level numbers are formatted by FormatLevelName everywhere
 * except the level-up event, which sends the raw integer.
 */
using Firebase.Analytics;
using System.Collections.Generic;
using UnityEngine;

public class FirebaseLogger
{
    //iap
    public static string EVENT_USER_BUY_IAP = "buy_iap_event";
    public static string PARAM_IAP_PACK_NAME = "iap_pack_name_param";
    public static string PARAM_IAP_PACK_VALUE = "iap_pack_value_param";

    // button
    public static string EVENT_BUTTON_CLICK = "button_click_event";
    public static string PARAM_SCREEN_NAME = "screen_name_param";
    public static string PARAM_BUTTON_NAME = "button_name_param";

    // COIN CHANGE
    public static string EVENT_COIN_CHANGE = "coin_change_event";
    public static string PARAM_COIN_NAME = "coin_name_param";
    public static string PARAM_COIN_CHANGE_AMOUNT = "coin_change_amount_param";
    public static string PARAM_COIN_TOTAL_AFTER_CHANGE = "coin_total_after_change_param";
    public static string PARAM_COIN_CHANGE_TYPE = "coin_change_type_param";

    // UPGRADE
    public static string EVENT_UPGRADE_ACTION = "upgrade_event";
    public static string PARAM_PLAYER_ID = "player_id_param";
    public static string PARAM_UPGRADE_NAME = "upgrade_name_param";
    public static string PARAM_UPGRADE_VALUE = "upgrade_value_param";

    // VIDEO REWARD
    public static string EVENT_SHOW_VIDEO = "video_show_event";
    public static string EVENT_COMPLETE_VIDEO = "video_complete_event";
    public static string EVENT_CANCEL_VIDEO = "video_cancel_event";
    public static string PARAM_VIDEO_TYPE = "video_type_param";
    public static string PARAM_VIEW_VIDEO_REASON = "view_video_for_reason_param";

    // LEVELS 
    public static string EVENT_LEVEL_START = "level_start_event";
    public static string EVENT_LEVEL_COMPLETE = "level_complete_event";
    public static string EVENT_LEVEL_FAIL = "level_fail_event";

    /// <summary>
    /// Despite its prefix, this string is used as a parameter name in LogLevelStart and
    /// LogLevelStatus, not as an event name.
    /// </summary>
    public static string EVENT_LEVEL_GAME_MODE = "level_game_mode_event";

    public static string PARAM_LEVEL_PLAY_TIME = "level_play_time_param";
    public static string PARAM_LEVEL_FAIL_POSITION = "level_fail_position_param";
    // adtype
    public static string EVENT_SHOW_FULLSCREEN_ADS = "fullscreen_show_event";
    public static string PARAM_ADS_TYPE = "ads_type_param";

    /// <summary>
    /// FormatLevelName puts this prefix in front of the zero-padded level number.
    /// </summary>
    public static string LEVEL_PREFIX = "level_";


    // coin change type
    public static string COIN_CHANGE_TYPE_VIEW_VIDEO = "view_video_type";
    public static string COIN_CHANGE_TYPE_BUY_IAP = "buy_iap_type";
    public static string COIN_CHANGE_TYPE_FIRST_TIME = "first_time_type";
    public static string COIN_CHANGE_TYPE_ACHIEVEMENT = "achievement_type";
    public static string COIN_CHANGE_TYPE_DAILY_LOGIN = "daily_login_type";

    /// <summary>
    /// Start times in seconds of Time.realtimeSinceStartup, keyed by FormatLevelName output.
    /// LogLevelStart writes them and LogLevelStatus consumes and removes them, so only one pending
    /// start is kept per level key.
    /// </summary>
    private static Dictionary<string, float> timeLog = new Dictionary<string, float>();

    public static void LogLevelStart(int level, int game_mode = 0)
    {
        string levelFormatName = FormatLevelName(level);
        // realtimeSinceStartup ignores Time.timeScale, so time spent paused with a zero time scale
        // still counts toward play time.
        float now = Time.realtimeSinceStartup;
        // Removing first lets a restart overwrite an unfinished start for the same level, because
        // Dictionary.Add throws on a duplicate key. Remove on a missing key just returns false.
        timeLog.Remove(levelFormatName);
        timeLog.Add(levelFormatName, now);
        FirebaseAnalytics.LogEvent(
          EVENT_LEVEL_START,
          new Parameter(
            FirebaseAnalytics.ParameterLevel,
            levelFormatName),
            new Parameter(EVENT_LEVEL_GAME_MODE, game_mode)
       );
        // The property name is the event name, so this user property always holds the last level
        // started.
        FirebaseAnalytics.SetUserProperty(EVENT_LEVEL_START, levelFormatName);
    }
    public static void LogLevelComplete(int level, int game_mode = 0)
    {
        string levelFormatName = FormatLevelName(level);
        // With no position given, LogLevelStatus takes the branch without the fail-position
        // parameter.
        LogLevelStatus(level, EVENT_LEVEL_COMPLETE, game_mode: game_mode);

        // A second event, Firebase's standard level-up, carries the raw integer level rather than
        // the "level_0007" form.
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp,
            new Parameter(FirebaseAnalytics.ParameterLevel, level)
        );

        FirebaseAnalytics.SetUserProperty(EVENT_LEVEL_COMPLETE, levelFormatName);
    }

    public static void LogLevelFail(int level, string currentPosition, int game_mode = 0)
    {
        string levelFormatName = FormatLevelName(level);
        // A non-null currentPosition selects the branch that adds the fail-position parameter. A
        // null position is logged like a completion, without it.
        LogLevelStatus(level, EVENT_LEVEL_FAIL, currentPosition, game_mode);

        FirebaseAnalytics.SetUserProperty(EVENT_LEVEL_FAIL, levelFormatName);
    }

    /// <summary>
    /// The three video methods differ only in the event name they pass to LogVideoStatus.
    /// </summary>
    public static void LogVideoShowStart(int level, string video_type, string screen_name, string view_for_reason)
    {
        LogVideoStatus(EVENT_SHOW_VIDEO, level, video_type, screen_name, view_for_reason);
    }

    public static void LogVideoComplete(int level, string video_type, string screen_name, string view_for_reason)
    {
        LogVideoStatus(EVENT_COMPLETE_VIDEO, level, video_type, screen_name, view_for_reason);
    }

    public static void LogVideoCancel(int level, string video_type, string screen_name, string view_for_reason)
    {
        LogVideoStatus(EVENT_CANCEL_VIDEO, level, video_type, screen_name, view_for_reason);
    }

    public static void LogButtonClick(string screen_name, string button_name)
    {
        FirebaseAnalytics.LogEvent(EVENT_BUTTON_CLICK,
          new Parameter(PARAM_SCREEN_NAME, screen_name),
          new Parameter(PARAM_BUTTON_NAME, button_name)
          );
    }

    public static void LogCoinChange(string coin_name, int coin_change_amount, int coin_total_after_change, string coin_change_type)
    {
        FirebaseAnalytics.LogEvent(EVENT_COIN_CHANGE,
          new Parameter(PARAM_COIN_NAME, coin_name),
          new Parameter(PARAM_COIN_CHANGE_AMOUNT, coin_change_amount),
          new Parameter(PARAM_COIN_TOTAL_AFTER_CHANGE, coin_total_after_change),
          new Parameter(PARAM_COIN_CHANGE_TYPE, coin_change_type)
        );
    }

    public static void LogUpgrade(string player_id, string upgrade_name, float upgrade_value, int level)
    {
        FirebaseAnalytics.LogEvent(EVENT_UPGRADE_ACTION,
          new Parameter(PARAM_PLAYER_ID, player_id),
          new Parameter(PARAM_UPGRADE_NAME, upgrade_name),
          new Parameter(PARAM_UPGRADE_VALUE, upgrade_value),
          new Parameter(FirebaseAnalytics.ParameterLevel, FormatLevelName(level))
        );
    }

    public static void LogIAP(string iap_pack_name, float iap_pack_value, int level)
    {
        FirebaseAnalytics.LogEvent(EVENT_USER_BUY_IAP,
          new Parameter(PARAM_IAP_PACK_NAME, iap_pack_name),
          new Parameter(PARAM_IAP_PACK_VALUE, iap_pack_value),
          new Parameter(FirebaseAnalytics.ParameterLevel, FormatLevelName(level))
        );
    }

    public static void LogShowFullScreenAds(string ads_type, string screen_name)
    {
        FirebaseAnalytics.LogEvent(EVENT_SHOW_FULLSCREEN_ADS,
          new Parameter(PARAM_SCREEN_NAME, screen_name),
          new Parameter(PARAM_ADS_TYPE, ads_type)
          );
    }

    /// <summary>
    /// Used by every video event. The level goes out formatted, so 7 is sent as "level_0007".
    /// </summary>
    private static void LogVideoStatus(string eventName, int level, string video_type, string screen_name, string view_for_reason)
    {
        FirebaseAnalytics.LogEvent(eventName,
          new Parameter(FirebaseAnalytics.ParameterLevel, FormatLevelName(level)),
          new Parameter(PARAM_VIDEO_TYPE, video_type),
          new Parameter(PARAM_SCREEN_NAME, screen_name),
          new Parameter(PARAM_VIEW_VIDEO_REASON, view_for_reason)
          );
    }

    private static void LogLevelStatus
      (int level, string eventName, string currentPosition = null, int game_mode = 0)
    {
        // The end time is taken before the lookup, so the measured span ends at the moment of the
        // call.
        float levelEndTime = Time.realtimeSinceStartup;

        string levelFormatName = FormatLevelName(level);

        float levelStartTime = -1;
        // When no start is recorded, TryGetValue sets levelStartTime to 0. The > 0 test then keeps
        // elapsedTime at -1, and the event reports a play time of -1.
        bool foundStartTime = timeLog.TryGetValue(levelFormatName, out levelStartTime);
        float elapsedTime = -1;
        if (foundStartTime && levelStartTime > 0)
        {
            // For example, a start of 12.5 and an end of 95.9 give 83.4, which the (int) cast
            // below truncates to 83.
            elapsedTime = levelEndTime - levelStartTime;
            // The entry is removed only when it is used, so a second complete or fail without a
            // new start reports -1.
            timeLog.Remove(levelFormatName);
        }

        // The two calls differ only in the fail-position parameter.
        if (currentPosition == null)
        {
            FirebaseAnalytics.LogEvent(eventName,
          new Parameter(FirebaseAnalytics.ParameterLevel, levelFormatName),
          new Parameter(PARAM_LEVEL_PLAY_TIME, (int)elapsedTime),
          new Parameter(EVENT_LEVEL_GAME_MODE, game_mode)
        );
        }
        else
        {
            FirebaseAnalytics.LogEvent(eventName,
        new Parameter(FirebaseAnalytics.ParameterLevel, levelFormatName),
        new Parameter(PARAM_LEVEL_PLAY_TIME, (int)elapsedTime),
        new Parameter(PARAM_LEVEL_FAIL_POSITION, currentPosition),
        new Parameter(EVENT_LEVEL_GAME_MODE, game_mode)
      );
        }
    }

    /// <summary>
    /// Pads to at least four digits: 7 becomes "level_0007", 123 becomes "level_0123", and 12345
    /// stays "level_12345". A negative value pads around its sign, so -5 becomes "level_00-5".
    /// </summary>
    public static string FormatLevelName(int level)
    {
        string levelFormatName = level.ToString();
        levelFormatName = LEVEL_PREFIX + levelFormatName.PadLeft(4, '0');
        return levelFormatName;
    }
}
