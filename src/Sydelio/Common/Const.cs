/*
 * Gives the ad wrappers fixed lowercase names for ad types, ad steps and event categories, builds
 * the AdMob request, and writes each ad step to the log. LogAds and CallCallBack both build their
 * text from the FastToString names, so the normal line and the error line for the same step name
 * it the same way. CallCallBack runs the game's callback and sends any exception it throws to Logs
 * instead of letting it go on.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Sydelio.Common
{
    /// <summary>
    /// Names, logging and callback calling shared by the ad wrappers.
    /// </summary>
    public static class Const
    {
        public enum AdsType
        {
            Banner,
            FullScreen,
            Reward
        }

        public enum AdsAction
        {
            Request,
            Loaded,
            Failed,
            Completed,
            Skip,
            Unavailable,
            Click
        }

        /// <summary>
        /// Each named case returns a fixed string. A value outside the three, such as one cast from
        /// an int, falls through to the enum's own text in lower case.
        /// </summary>
        public static string FastToString(AdsType type)
        {
            switch (type)
            {
                case AdsType.Banner:
                    return "banner";
                case AdsType.FullScreen:
                    return "fullscreen";
                case AdsType.Reward:
                    return "reward";
            }
            return type.ToString().ToLower();
        }

        /// <summary>
        /// Same pattern for the seven ad steps. Any other value falls back to the enum's own text
        /// in lower case.
        /// </summary>
        public static string FastToString(AdsAction action)
        {
            switch (action)
            {
                case AdsAction.Request:
                    return "request";
                case AdsAction.Loaded:
                    return "loaded";
                case AdsAction.Failed:
                    return "failed";
                case AdsAction.Completed:
                    return "completed";
                case AdsAction.Skip:
                    return "skip";
                case AdsAction.Unavailable:
                    return "unavailable";
                case AdsAction.Click:
                    return "click";
            }
            return action.ToString().ToLower();
        }

        /// <summary>
        /// Category values not listed in this switch fall back to their enum name in lower case, so
        /// a new category still logs without an entry here.
        /// </summary>
        public static string FastToString(EventBuilder.Category category)
        {
            switch (category)
            {
                case EventBuilder.Category.Weapon:
                    return "weapon";
                case EventBuilder.Category.Revive:
                    return "revive";
                case EventBuilder.Category.Ship:
                    return "ship";
                case EventBuilder.Category.Character:
                    return "character";
                case EventBuilder.Category.Skin:
                    return "skin";
                case EventBuilder.Category.Currency:
                    return "currency";
                case EventBuilder.Category.Trading:
                    return "trading";
                case EventBuilder.Category.Support:
                    return "support";
            }
            return category.ToString().ToLower();
        }

        /// <summary>
        /// Every call builds a new request with no extra settings.
        /// </summary>
        public static AdRequest GetAdRequest()
        {
            return new AdRequest.Builder().Build();
        }

        /// <summary>
        /// One log line per ad step: "[ADS] admob_reward_completed (Watch_Coin)".
        /// </summary>
        public static void LogAds(string network, AdsType type, AdsAction action, string position = null)
        {
            // With no position, LogAds("admob", AdsType.Reward, AdsAction.Completed) writes "[ADS]
            // admob_reward_completed" with no parentheses. An empty string counts the same as
            // null.
            Debug.Log("[ADS] " + network + "_" + FastToString(type) + "_" + FastToString(action)
                      + (string.IsNullOrEmpty(position) ? string.Empty : " (" + position + ")"));
        }

        public static void LogNetworkLostConnection(string network, AdsType type)
        {
            Debug.Log("[ADS] " + network + "_" + FastToString(type) + ": no internet connection");
        }

        /// <summary>
        /// Calls the game's callback, if any. An exception thrown by it is logged as an error with
        /// the ad step it answered, and goes no further into the ad network's code.
        /// </summary>
        public static void CallCallBack(Action callback, string network, AdsType type, AdsAction action, string position = null)
        {
            // A missing callback is not an error: nothing runs and nothing is logged.
            if (callback == null) return;

            try
            {
                callback();
            }
            catch (Exception ex)
            {
                // A null position prints as empty parentheses. The exception prints with its full
                // text.
                Logs.LogErrorFormat("[ADS] Error in callback {0}_{1}_{2} ({3}) : {4}", network, FastToString(type), FastToString(action), position, ex);
            }
        }
    }
}
