/*
 * Keeps per-level completion flags in PlayerPrefs under keys built by Events.GetEventName, such as
 * stats_level_completed_w1 for level w1, and passes user properties to Firebase Analytics.
 */
namespace Sydelio.Common
{
  using Firebase.Analytics;
  using UnityEngine;

  public class Users
  {
    public static bool IsCompletedLevel(string levelName)
    {
      return PlayerPrefs.GetInt(Events.GetEventName("stats_level_completed", levelName), 0) > 0;
    }

    public static void SetLevelComplete(string levelName)
    {
      PlayerPrefs.SetInt(Events.GetEventName("stats_level_completed", levelName), 1);
    }

    public static void SetUserProperty(string key, string value)
    {
      FirebaseAnalytics.SetUserProperty(key, value);
    }
  }
}
