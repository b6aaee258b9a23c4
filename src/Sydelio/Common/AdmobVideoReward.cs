/*
 * Drives rewarded video ads through the SDK's shared RewardBasedVideoAd instance, whose events are
 * subscribed once in the constructor before the first load. Show either plays the loaded video or
 * answers at once with the skip callback. When the video closes, OnAdClosed picks completion or
 * skip depending on whether OnAdRewarded fired during that play, clears that mark and requests the
 * next video. The _isRequesting flag keeps Request from starting a load while one is running.
 */
using System;
using GoogleMobileAds.Api;

namespace Sydelio.Common
{
    class AdmobVideoReward : IAds
    {
        /// <summary>
        /// One shared instance serves the whole app, and each AdmobVideoReward that is built adds
        /// another set of handlers to it.
        /// </summary>
        private readonly RewardBasedVideoAd _rewardBasedVideoAd;
        private readonly string _adUnitId;

        private Action _onSkip;
        private Action _onAdCompleted;
        private Action _onFailed;

        /// <summary>
        /// Static, so it is one mark across every instance of this class; it must be cleared after
        /// each close, or the next close would report completion without a reward.
        /// </summary>
        private static bool isRewarded;
        private bool _isRequesting;
        private string _position;

        public AdmobVideoReward(string adUnitId)
        {
            this._adUnitId = adUnitId;
            this._rewardBasedVideoAd = RewardBasedVideoAd.Instance;

            this._rewardBasedVideoAd.OnAdClosed += this.OnAdClosed;
            this._rewardBasedVideoAd.OnAdStarted += this.OnAdStarted;
            this._rewardBasedVideoAd.OnAdRewarded += this.OnAdRewarded;
            this._rewardBasedVideoAd.OnAdFailedToLoad += this.OnAdFailedToLoad;
            this._rewardBasedVideoAd.OnAdLoaded += this.OnAdLoaded;

            // Starts the first load right away; offline, nothing loads until Show or IsLoaded asks
            // again.
            this.Request();
        }

        private void OnAdLoaded(object sender, EventArgs e)
        {
            Const.LogAds("admob", Const.AdsType.Reward, Const.AdsAction.Loaded, this._position);
            this._isRequesting = false;
        }

        private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            this._isRequesting = false;

            Logs.LogErrorFormat("[ADS] Failed on load {0}_{1}_{2} : {3}", "admob", Const.FastToString(Const.AdsType.Reward), Const.FastToString(Const.AdsAction.Failed), e.Message);
            Const.LogAds("admob", Const.AdsType.Reward, Const.AdsAction.Failed, this._position);
            Const.CallCallBack(this._onFailed, "admob", Const.AdsType.Reward, Const.AdsAction.Failed, this._position);
        }

        private void OnAdRewarded(object sender, Reward e)
        {
            isRewarded = true;
        }

        private void OnAdStarted(object sender, EventArgs e)
        {
        }

        private void OnAdClosed(object sender, EventArgs e)
        {
            // The show has its outcome, so the reload started below answers it no more.
            this._onFailed = null;
            // Example: the user watches to the end, OnAdRewarded sets the mark, and this close
            // runs the completed callback; closing early leaves the mark false and runs the skip
            // callback.
            if (isRewarded)
            {
                Const.LogAds("admob", Const.AdsType.Reward, Const.AdsAction.Completed, this._position);
                Const.CallCallBack(this._onAdCompleted, "admob", Const.AdsType.Reward, Const.AdsAction.Completed, this._position);
            }
            else
            {
                Const.LogAds("admob", Const.AdsType.Reward, Const.AdsAction.Skip, this._position);
                Const.CallCallBack(this._onSkip, "admob", Const.AdsType.Reward, Const.AdsAction.Skip, this._position);
            }
            isRewarded = false;
            this.Request();
        }

        public void Request()
        {
            if (!Networks.IsInternetConnection()) return;

            if (this._isRequesting) return;

            try
            {
                this._isRequesting = true;
                Const.LogAds("admob", Const.AdsType.Reward, Const.AdsAction.Request);
                // The same shared instance is reloaded, with the unit id passed on each call,
                // rather than a new ad object being built as the banner and interstitial do.
                this._rewardBasedVideoAd.LoadAd(Const.GetAdRequest(), this._adUnitId);
            }
            catch (Exception ex)
            {
                // Clearing the flag keeps one throwing load from blocking every later Request.
                this._isRequesting = false;
                Logs.LogErrorFormat("[ADS] Error when request {0}_{1} : {2}", "admob", Const.FastToString(Const.AdsType.Reward), ex.Message);
            }
        }

        public void Close()
        {
        }

        public void Show(string position = null, Action onAdCompleted = null, Action onSkipOrFailed = null)
        {
            try
            {
                UnityEngine.Debug.Log("Open Admob Ads control");
                this._onAdCompleted = onAdCompleted;
                // One caller callback covers skip, unavailable and load failure.
                this._onSkip = onSkipOrFailed;
                this._onFailed = onSkipOrFailed;
                this._position = position;

                // If no video is ready, the game gets the skip callback, tagged Unavailable, and
                // IsLoaded has already started a new load, whose failure answers this Show no more.
                if (!this.IsLoaded(true))
                {
                    this._onFailed = null;
                    Const.CallCallBack(this._onSkip, "admob", Const.AdsType.Reward, Const.AdsAction.Unavailable, this._position);
                    return;
                }

                this._rewardBasedVideoAd.Show();
            }
            catch (Exception ex)
            {
                // A show that throws is answered as a skip, so in that case the caller is not left
                // waiting for a video that never started.
                Const.CallCallBack(this._onSkip, "admob", Const.AdsType.Reward, Const.AdsAction.Skip, this._position);
                Logs.LogErrorFormat("[ADS] Error when show {0}_{1} : {2}", "admob", Const.FastToString(Const.AdsType.Reward), ex.Message);
            }
        }

        public bool IsLoaded(bool logIfNotLoaded = false)
        {
            // Readiness is read from the shared SDK instance, so no loaded flag is kept here.
            var isLoaded = this._rewardBasedVideoAd.IsLoaded();
            if (isLoaded || !logIfNotLoaded)
                return isLoaded;

            if (Networks.IsInternetConnection())
            {
                Const.LogAds("admob", Const.AdsType.Reward, Const.AdsAction.Unavailable, this._position);
            }
            else
            {
                Const.LogNetworkLostConnection("admob", Const.AdsType.Reward);
            }

            this.Request();
            return false;
        }

        public bool IsRequesting()
        {
            return this._isRequesting;
        }
    }
}
