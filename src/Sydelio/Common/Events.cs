/*
 * Builds and sends Firebase Analytics events in two ways. EventBuilder is taken from a shared
 * object pool by Create or one of its named factories, collects parameters through chained calls,
 * and Send logs the event and returns the builder to the pool. Send picks the LogEvent overload
 * that fits the parameter count, and a builder must not be touched after Send. The static Events
 * class logs single events directly, printing each one to the Unity console in debug builds and
 * catching any exception Firebase throws. Both share the name-joining rule of GetEventName and the
 * lowercase strings from FastToString.
 */
namespace Sydelio.Common
{
  using Firebase.Analytics;
  using System;
  using System.Collections.Generic;
  using UnityEngine;
  /// <summary>
  /// Every adder and factory returns the same instance, so creation, parameters and Send can be
  /// written as one chained expression on a single pooled object.
  /// </summary>
  public class EventBuilder : IPoolType, IPoolable
  {
    /// <summary>
    /// Item categories; ItemCategory turns them into the item_category value through
    /// Const.FastToString.
    /// </summary>
    public enum Category
    {
      Weapon,
      Revive,
      Ship,
      Character,
      Skin,
      Currency,
      Trading,
      Support
    }

    /// <summary>
    /// Earn sends these as the lowercase strings from Events.FastToString, while Price sends the
    /// enum name from ToString. For example, Gem becomes "gem" in Earn but "Gem" in Price.
    /// </summary>
    public enum Currency
    {
      Iap,
      Usd,
      Coin,
      Gem,
      Gold,
      Silver,
      Diamond,
      Samita,
      Crystal
    }
    /// <summary>
    /// Parameters are kept in the order they were added, and Send passes them in that order.
    /// Nothing here removes duplicates, so adding the same name twice sends it twice.
    /// </summary>
    List<Parameter> _parameters = new List<Parameter>();

    /// <summary>
    /// Create sets this on every allocation, so a pooled builder does not keep the previous event's
    /// name once Create has run.
    /// </summary>
    string eventName;

    public EventBuilder()
    {

    }

    /// <summary>
    /// Empties the collected parameters so that a builder reused from the pool starts without the
    /// previous event's values. eventName is left as it is until Create overwrites it.
    /// </summary>
    public void OnRecycled()
    {
      _parameters.Clear();
    }

    /// <summary>
    /// Only read here, by CheckIsRecycle2Cache. This class never assigns it.
    /// </summary>
    public bool IsRecycled { get; set; }

    public EventBuilder AddParameter(string parameterName, string parameterValue)
    {
      // A null or empty name or value drops the parameter after logging an error, and the builder
      // is still returned. So wrappers such as LevelName(null) leave that parameter out instead of
      // breaking the chain.
      if (string.IsNullOrEmpty(parameterName))
      {
        Logs.LogError("parameterName must not be  empty");
        return this;
      }

      if (string.IsNullOrEmpty(parameterValue))
      {
        Logs.LogErrorFormat("parameterValue of [{0}] must not be  empty", parameterName);
        return this;
      }

      // This only logs when the builder is recycled; the parameter is still added afterwards.
      CheckIsRecycle2Cache();
      _parameters.Add(new Parameter(parameterName, parameterValue));
      return this;
    }

    /// <summary>
    /// The numeric overloads check only the name, because a number cannot be empty; zero and
    /// negative values are added as given. An empty name is reported with Debug.Log rather than as
    /// an error.
    /// </summary>
    public EventBuilder AddParameter(string parameterName, long parameterValue)
    {
      if (string.IsNullOrEmpty(parameterName))
      {
        Debug.Log("parameterName must not be  empty");
        return this;
      }
      CheckIsRecycle2Cache();
      _parameters.Add(new Parameter(parameterName, parameterValue));

      return this;
    }

    /// <summary>
    /// Price and Earn use this overload for amounts. It applies the same name-only check as the
    /// long overload.
    /// </summary>
    public EventBuilder AddParameter(string parameterName, double parameterValue)
    {
      if (string.IsNullOrEmpty(parameterName))
      {
        Debug.Log("parameterValue must not be  empty");
        return this;
      }
      CheckIsRecycle2Cache();
      _parameters.Add(new Parameter(parameterName, parameterValue));
      return this;
    }

    /// <summary>
    /// AddParameter rejects a null or empty levelName, so LevelStart() with its default null sends
    /// the event without a level name.
    /// </summary>
    public EventBuilder LevelName(string levelName)
    {
      AddParameter(FirebaseAnalytics.ParameterLevelName, levelName);
      return this;
    }


    public EventBuilder ItemName(string itemName)
    {
      AddParameter(FirebaseAnalytics.ParameterItemName, itemName);

      return this;
    }

    public EventBuilder Location(string location)
    {
      AddParameter(FirebaseAnalytics.ParameterLocation, location);

      return this;
    }

    /// <summary>
    /// The category string comes from Const.FastToString and then goes through the string
    /// overload's empty-value check.
    /// </summary>
    public EventBuilder ItemCategory(Category category)
    {
      return ItemCategory(Const.FastToString(category));
    }

    public EventBuilder ItemCategory(string category)
    {
      AddParameter(FirebaseAnalytics.ParameterItemCategory, category);
      return this;
    }

    public EventBuilder ItemClass(string itemClass)
    {
      return AddParameter(FirebaseAnalytics.ParameterItemVariant, itemClass);
    }

    public EventBuilder ItemClass(double price)
    {
      return AddParameter(FirebaseAnalytics.ParameterCurrency, price);
    }
    public EventBuilder Score(string score)
    {
      return AddParameter(FirebaseAnalytics.ParameterScore, score);
    }


    public EventBuilder Price(double price, Currency currency = Currency.Coin)
    {
      return Price(price, currency.ToString());
    }

    /// <summary>
    /// Adds up to two parameters, the currency name first and the amount second. With both present,
    /// Send takes the array path of LogEvent.
    /// </summary>
    public EventBuilder Price(double price, string currencyName)
    {
      AddParameter(FirebaseAnalytics.ParameterVirtualCurrencyName, currencyName);
      AddParameter(FirebaseAnalytics.ParameterCurrency, price);
      return this;
    }

    public EventBuilder Quantity(long quantity)
    {
      AddParameter(FirebaseAnalytics.ParameterQuantity, quantity);

      return this;
    }
    /// <summary>
    /// The int literal 1 binds to the long overload, so the flag is sent as the integer 1 under
    /// first_time.
    /// </summary>
    public EventBuilder FirstTime()
    {
      return AddParameter("first_time", 1);
    }

    /// <summary>
    /// Reports use of a builder that is already back in the pool. It only logs, so callers carry on
    /// after the message.
    /// </summary>
    private void CheckIsRecycle2Cache()
    {
      if (IsRecycled)
      {
        Debug.LogError("Object is Recycled please create one");
        return;
      }
    }



    /// <summary>
    /// Every event starts here, with a builder taken from SafeObjectPool and given its name. The
    /// caller owns the builder until Send or Recycle2Cache hands it back to the pool.
    /// </summary>
    public static EventBuilder Create(string eventName)
    {
      EventBuilder e = SafeObjectPool<EventBuilder>.Instance.Allocate();
      e.eventName = eventName;
      return e;
    }

    public static EventBuilder Earn(double price, Currency currency = Currency.Coin)
    {
      return Earn(price, currency.FastToString());
    }




    /// <summary>
    /// The amount goes under the Firebase value parameter and the currency under the virtual
    /// currency name. For example, Earn(50, Currency.Gem) builds earn_virtual_currency with
    /// value=50 and virtual_currency_name="gem".
    /// </summary>
    public static EventBuilder Earn(double price, string currencyName)
    {
      return Create(FirebaseAnalytics.EventEarnVirtualCurrency)
      .AddParameter(FirebaseAnalytics.ParameterValue, price)
      .AddParameter(FirebaseAnalytics.ParameterVirtualCurrencyName, currencyName);
    }

    /// <summary>
    /// The event name is item_ plus the action, so action "equip" gives item_equip. The fixed
    /// factories below use the same item_ prefix.
    /// </summary>
    public static EventBuilder ItemAction(string action, string itemName)
    {
      return Create("item_" + action).ItemName(itemName);
    }
    public static EventBuilder InAppPurchase(string itemName)
    {
      return Create("iap").ItemName(itemName);
    }

    public static EventBuilder BuyItem(string itemName)
    {
      return Create("item_buy").ItemName(itemName);
    }
    public static EventBuilder BuildItem(string itemName)
    {
      return Create("item_build").ItemName(itemName);
    }
    public static EventBuilder SellItem(string itemName)
    {
      return Create("item_sell").ItemName(itemName);
    }
    public static EventBuilder UseItem(string itemName)
    {
      return Create("item_use").ItemName(itemName);
    }
    public static EventBuilder UpgradeItem(string itemName)
    {
      return Create("item_up").ItemName(itemName);
    }


    /// <summary>
    /// 玩家获得道具
    /// </summary>
    public static EventBuilder RewardItem(string itemName)
    {
      return Create("item_reward").ItemName(itemName);
    }

    /// <summary>
    /// 玩家每日礼包 building_reward_coin_1
    /// </summary>
    public static EventBuilder DailyReward(string itemName)
    {
      return Create("reward_daily").ItemName(itemName);
    }

    /// <summary>
    /// 界面的各种广告: building_building_daily_reward
    /// </summary>
    public static EventBuilder Ads(string location)
    {
      return Create("ads").Location(location);
    }



    /// <summary>
    /// itemName defaults to null, which AddParameter rejects with an error log. Calling this
    /// without a name therefore sends tutorial_begin with no parameters.
    /// </summary>
    public static EventBuilder TutorialBegin(string itemName = null)
    {
      return Create(FirebaseAnalytics.EventTutorialBegin)
      .ItemName(itemName);
    }

    public static EventBuilder TutorialComplete(string itemName)
    {
      return Create(FirebaseAnalytics.EventTutorialComplete)
      .ItemName(itemName);
    }

    public static EventBuilder LevelStart(string levelName = null)
    {
      return Create(FirebaseAnalytics.EventLevelStart)
      .LevelName(levelName);
    }
    public static EventBuilder LevelReplay(string levelName = null)
    {
      return Create("level_replay")
      .LevelName(levelName);
    }
    public static EventBuilder LevelGameOver(string levelName = null)
    {
      return Create("level_failed")
      .LevelName(levelName);
    }

    /// <summary>
    /// Marks the first completion of each level. For level "w1" with no flag under
    /// stats_level_completed_w1, it stores the flag and adds first_time=1; later calls omit
    /// first_time. A null level shares the single key stats_level_completed.
    /// </summary>
    public static EventBuilder LevelComplete(string levelName = null)
    {
      EventBuilder builder = Create(FirebaseAnalytics.EventLevelEnd)
        .LevelName(levelName);

      bool isFirstTime = !Users.IsCompletedLevel(levelName);
      if (isFirstTime)
      {
        // The flag is written while the event is being built, not at Send, so it is recorded even
        // if the returned builder is never sent.
        Users.SetLevelComplete(levelName);
        builder.FirstTime();

      }
      return builder;
    }
    /// <summary>
    /// 发送事件 在此之前
    /// </summary>
    public void Send()
    {
      // Zero parameters log the bare name. One parameter is passed directly as that Parameter. Two
      // or more are sent as an array copy of the list.
      CheckIsRecycle2Cache();
      int paraCount = _parameters.Count;
      if (paraCount < 1)
      {
        FirebaseAnalytics.LogEvent(eventName);
      }
      else if (paraCount < 2)
      {
        FirebaseAnalytics.LogEvent(eventName, _parameters[0]);
      }
      else
      {
        FirebaseAnalytics.LogEvent(eventName, _parameters.ToArray());
      }

      // Returning to the pool ends this builder's use; the caller must not reuse the reference
      // after Send.
      Recycle2Cache();
    }
    /// <summary>
    /// Calling this instead of Send discards a built event without logging it.
    /// </summary>
    public void Recycle2Cache()
    {
      SafeObjectPool<EventBuilder>.Instance.Recycle(this);
    }
  }

  /// <summary>
  /// One-call logging helpers. Each Log overload writes a console trace in debug builds and catches
  /// any exception from LogEvent, reporting only its message, so a failing analytics call does not
  /// reach the caller.
  /// </summary>
  public static class Events
  {
    /// <summary>
    /// Screen names for LogOpenScreen, which FastToString maps to snake_case strings.
    /// </summary>
    public enum Screen
    {
      GamePlay,
      Pause,
      Home,
      Shop,
      Setting
    }

    /// <summary>
    /// 存储默认参数 真正的值存储在eventname中
    /// </summary>
    static int DefaultParameterValue = 1;


    /// <summary>
    /// The switch returns fixed lowercase names. The fallback lowercases the enum name and is
    /// reached only for a value outside the declared members, such as a cast integer.
    /// </summary>
    public static string FastToString(this EventBuilder.Currency type)
    {
      switch (type)
      {

        case EventBuilder.Currency.Iap:
          return "iap";
        case EventBuilder.Currency.Usd:
          return "usd";
        case EventBuilder.Currency.Coin:
          return "coin";
        case EventBuilder.Currency.Gem:
          return "gem";
        case EventBuilder.Currency.Gold:
          return "gold";
        case EventBuilder.Currency.Silver:
          return "silver";
        case EventBuilder.Currency.Diamond:
          return "diamond";
        case EventBuilder.Currency.Samita:
          return "samita";
        case EventBuilder.Currency.Crystal:
          return "crystal";
      }
      return type.ToString().ToLower();
    }



    /// <summary>
    /// Same pattern as the currency mapping. GamePlay maps to game_play here, whereas the fallback
    /// would give gameplay.
    /// </summary>
    public static string FastToString(this Screen type)
    {
      switch (type)
      {
        case Screen.GamePlay:
          return "game_play";
        case Screen.Pause:
          return "pause";
        case Screen.Home:
          return "home";
        case Screen.Shop:
          return "shop";
        case Screen.Setting:
          return "setting";
      }
      return type.ToString().ToLower();
    }

    /// <summary>
    /// The string, double, long and int overloads differ only in which LogEvent overload they
    /// reach; LogCount uses the int one.
    /// </summary>
    public static void Log(string name, string parameterName, string parameterValue)
    {
      if (Build.IsDebug)
      {
        Debug.LogFormat("[FIREBASE-EVENT] [{0}]->[{1}={2}]", name, parameterName, parameterValue);
      }
      try
      {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
      }
      catch (Exception e)
      {
        LogErrorDebug(e);
      }
    }

    public static void Log(string name, string parameterName, double parameterValue)
    {
      if (Build.IsDebug)
      {
        Debug.LogFormat("[FIREBASE-EVENT] [{0}]->[{1}={2}]", name, parameterName, parameterValue);
      }
      try
      {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
      }
      catch (Exception e)
      {
        LogErrorDebug(e);
      }
    }

    /// <summary>
    /// This is the shared catch handler. Only the exception message is logged, not the stack trace.
    /// </summary>
    private static void LogErrorDebug(Exception e)
    {
      Debug.LogErrorFormat("Error when LogEvent firebase {0}", e.Message);
    }

    public static void Log(string name, string parameterName, long parameterValue)
    {
      if (Build.IsDebug)
      {
        Debug.LogFormat("[FIREBASE-EVENT] [{0}]->[{1}={2}]", name, parameterName, parameterValue);
      }
      try
      {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
      }
      catch (Exception e)
      {
        LogErrorDebug(e);
      }

    }

    /// <summary>
    /// Counts one occurrence. With a parameter name it sends that parameter set to
    /// DefaultParameterValue; otherwise it sends the bare event. For example,
    /// LogCount("select_content", "play") logs play=1.
    /// </summary>
    public static void LogCount(string name, string parameterName)
    {
      if (string.IsNullOrEmpty(parameterName))
      {
        Log(name);
      }
      else
      {
        Log(name, parameterName, DefaultParameterValue);
      }
    }

    public static void Log(string name, string parameterName, int parameterValue)
    {
      if (Build.IsDebug)
      {
        Debug.LogFormat("[FIREBASE-EVENT] [{0}]->[{1}={2}]", name, parameterName, parameterValue);
      }
      try
      {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
      }
      catch (Exception e)
      {
        LogErrorDebug(e);
      }
    }

    public static void Log(string name)
    {
      if (Build.IsDebug)
      {
        Debug.LogFormat("[FIREBASE-EVENT] [{0}]", name);
      }
      try
      {
        FirebaseAnalytics.LogEvent(name);
      }
      catch (Exception e)
      {
        LogErrorDebug(e);
      }

    }

    public static void Log(string name, params Parameter[] parameters)
    {
      if (Build.IsDebug)
      {
        Debug.LogFormat("[FIREBASE-EVENT] [{0}] parameters count = {1}", name, parameters.Length);
      }
      try
      {

        FirebaseAnalytics.LogEvent(name, parameters);
      }
      catch (Exception e)
      {
        LogErrorDebug(e);
      }
    }

    private static int Length(string value)
    {
      if (string.IsNullOrEmpty(value))
      {
        return 0;
      }
      return value.Length;
    }




    /// <summary>
    /// Sends two count parameters so the name alone and the name-value pair can both be tallied.
    /// For example, name "tab" and value "gems" give tab=1 and tab_gems=1. An empty value makes the
    /// second name equal to the first.
    /// </summary>
    public static void LogNameValue(string eventName, string name, string value)
    {
      Log(eventName,
       new Parameter(name, DefaultParameterValue),
       new Parameter(GetEventName(name, value), DefaultParameterValue)
       );
    }

    /// <summary>
    /// Joins the non-empty strings with underscores and skips null or empty entries anywhere. ("a",
    /// null, "b") gives a_b, and (null, "", "x") gives x. Null, an empty array or all-empty entries
    /// give the empty string.
    /// </summary>
    public static string GetEventName(params string[] names)
    {
      if (names == null || names.Length < 1)
      {
        return string.Empty;
      }
      int index = 0;
      var result = new System.Text.StringBuilder();
      for (; index < names.Length; index++)
      {
        var item = names[index];
        if (!string.IsNullOrEmpty(item))
        {
          result.Append(item);
          break;
        }
      }
      // Steps past the first kept entry. If none was found, index is already at Length, so this
      // moves past the end and the second loop does not run.
      index++;
      for (; index < names.Length; index++)
      {
        var item = names[index];
        if (!string.IsNullOrEmpty(item))
        {
          result.Append('_').Append(item);
        }
      }
      return result.ToString();
    }

    /// <summary>
    /// 游戏中出现的错误次数（建议不要有任何错误）
    /// </summary>
    public static void LogError()
    {
      Log("log_error");
    }

    /// <summary>
    /// 游戏中发生异常的次数(发生这个需要上报bug并修复，一过出现的意义重大)
    /// </summary>
    public static void LogException()
    {
      Log("log_exception");
    }

    /// <summary>
    /// 警告比错误好点，最好也不要有
    /// </summary>
    public static void LogWarning()
    {
      Log("log_warning");
    }

    /// <summary>
    /// Counts select_content with the clicked element's name as a parameter set to 1. A null or
    /// empty name sends the bare event.
    /// </summary>
    public static void LogClickOnUI(string name = null)
    {
      LogCount(FirebaseAnalytics.EventSelectContent, name);
    }

    public static void LogOpenScreen(Screen name)
    {
      LogOpenScreen(name.FastToString());
    }



    /// <summary>
    /// Sets the current screen name with a null screen class; exceptions are caught and logged as
    /// in Log.
    /// </summary>
    public static void LogOpenScreen(string name = null)
    {
      if (Build.IsDebug)
      {
      }
      try
      {
        FirebaseAnalytics.SetCurrentScreen(name, null);
      }
      catch (Exception e)
      {
        LogErrorDebug(e);
      }
    }

    public static void LogUserLogin(string signUpMethod = null)
    {
      LogCount(FirebaseAnalytics.EventLogin, signUpMethod);
    }

    /// <summary>
    /// The first two entries of eventAction become parameter names, the first carrying message and
    /// the second currency. With fewer than two entries the event is sent with an empty parameter
    /// list, and entries beyond the second are ignored.
    /// </summary>
    public static void GaLogEvent(string eventCategory, string[] eventAction, string message, int currency)
    {
      List<Parameter> parameters = new List<Parameter>();
      if (eventAction.Length >= 2)
      {
        parameters.Add(new Parameter(eventAction[0], message));
        parameters.Add(new Parameter(eventAction[1], currency));
      }
      Log(eventCategory, parameters.ToArray());
    }

    /// <summary>
    /// value is sent as text through ToString, so it must be non-null.
    /// </summary>
    public static void GaLogEvent<T>(string eventCategory, string action, T value)
    {
      Log(eventCategory, action, value.ToString());
    }

    /// <summary>
    /// Sends value unchanged as a string parameter, whereas LogCount always sends the constant 1.
    /// </summary>
    public static void GaLogEventCount(string eventCategory, string action, string value)
    {
      Log(eventCategory, action, value);
    }


    public static void GaLogEvent(string eventAction)
    {
      Log(eventAction);
    }
  }
}
