/*
 * Shows a rewarded video through Unity Ads under a fixed placement key. The constructor
 * initializes the SDK with the given id and prepares show options that route results to
 * HandleShowResult. Show stores the position and callbacks for the next result. HandleShowResult
 * then logs the outcome and calls the matching callback through Const. Request and Close do
 * nothing, and load state comes straight from Advertisement.IsReady.
 */
using System;
using UnityEngine.Advertisements;

namespace Sydelio.Common
{
    class UnityVideoReward : IAds
    {
        public UnityVideoReward(string id)
        {
            // The options are built once and reused, so each result reaches whatever callback
            // fields the latest Show set.
            options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Initialize(id);
        }

        private Action onFailed;
        private Action _onSkip;
        private Action onAdCompleted;
        private readonly ShowOptions options;
        private string position;
        const string Key = "rewardedVideo";


        private void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    Const.LogAds("unityads", Const.AdsType.Reward, Const.AdsAction.Completed, position);
                    Const.CallCallBack(onAdCompleted, "unityads", Const.AdsType.Reward, Const.AdsAction.Completed, position);
                    break;
                case ShowResult.Skipped:
                    Const.LogAds("unityads", Const.AdsType.Reward, Const.AdsAction.Skip, position);
                    Const.CallCallBack(_onSkip, "unityads", Const.AdsType.Reward, Const.AdsAction.Skip, position);
                    break;
                case ShowResult.Failed:
                    Const.LogAds("unityads", Const.AdsType.Reward, Const.AdsAction.Failed, position);
                    Const.CallCallBack(onFailed, "unityads", Const.AdsType.Reward, Const.AdsAction.Failed, position);
                    break;
            }
        }

        public void Request()
        {
        }

        public void Close()
        {
        }

        public void Show(string position = null, Action onAdCompleted = null, Action onSkipOrFailed = null)
        {
            this.position = position;
            this.onAdCompleted = onAdCompleted;
            // One callback serves both skip and failure; it is stored in two fields so
            // HandleShowResult can pick by result.
            this._onSkip = onSkipOrFailed;
            this.onFailed = onSkipOrFailed;
            try
            {
                Advertisement.Show(Key, options);
            }
            catch (Exception e)
            {
                // An exception from Show is reported as a skip, and the skip-or-fail callback runs
                // at once.
                Const.LogAds("unityads", Const.AdsType.Reward, Const.AdsAction.Skip, this.position);
                Const.CallCallBack(_onSkip, "unityads", Const.AdsType.Reward, Const.AdsAction.Skip, this.position);
                Logs.LogErrorFormat("[ADS] Error when show {0}_{1} : {2}", "unityads", Const.FastToString(Const.AdsType.Reward), e.Message);
            }
        }

        public bool IsLoaded(bool logIfNotLoaded = false)
        {
            var result = Advertisement.IsReady(Key);
            if (!result && logIfNotLoaded)
            {
                // A missing ad is logged as unavailable only when online; offline, it is logged as
                // a lost connection.
                if (Networks.IsInternetConnection())
                {
                    Const.LogAds("unityads", Const.AdsType.Reward, Const.AdsAction.Unavailable, position);
                }
                else
                {
                    Const.LogNetworkLostConnection("unityads", Const.AdsType.Reward);
                }
            }

            return result;
        }

        public bool IsRequesting()
        {
            // Any not-ready state counts as requesting, and this check never logs.
            return !IsLoaded();
        }
    }
}
