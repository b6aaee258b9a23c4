/*
 * Holds one Google Mobile Ads interstitial and keeps it reloaded: the constructor starts a load at
 * once, and every close of a shown ad starts the next one. Show never blocks the caller, because
 * whenever the ad cannot be shown, including when showing throws, the completion callback runs
 * instead. Readiness comes from the SDK's own IsLoaded on the current ad object rather than from a
 * stored flag. The _isRequesting flag only keeps Request from starting overlapping loads.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Sydelio.Common
{
    class AdmobInterstitial : IAds
    {
        /// <summary>
        /// Null until a Request passes its internet and in-flight guards; each Request destroys the
        /// old ad and builds a new one.
        /// </summary>
        private InterstitialAd _ad;
        private Action _onAdCompleted;
        private Action _onFailed;
        /// <summary>
        /// Set while a load runs, and cleared by OnAdLoaded, by OnAdFailedToLoad or by a load call
        /// that throws.
        /// </summary>
        private bool _isRequesting;
        private readonly string _adUnitId;
        private string _position;

        public AdmobInterstitial(string adUnitId)
        {
            this._adUnitId = adUnitId;
            // Preloading here lets the first Show succeed if the load has finished by then;
            // offline, the object starts with no ad.
            this.Request();
        }

        public void Request()
        {
            if (!Networks.IsInternetConnection()) return;

            if (this._isRequesting) return;

            try
            {
                this._isRequesting = true;
                Const.LogAds("admob", Const.AdsType.FullScreen, Const.AdsAction.Request);
                if (this._ad != null)
                {
                    this._ad.Destroy();
                }

                // A new InterstitialAd is built for each load, and its handlers are attached
                // before LoadAd so that this ad's load events reach the handlers below.
                this._ad = new InterstitialAd(this._adUnitId);

                // Called when the ad is closed.
                this._ad.OnAdClosed += this.OnAdClosed;
                // Called when the user leaves the application after an ad click.
                this._ad.OnAdLeavingApplication += this.OnAdLeavingApplication;
                // Called when an ad is shown.
                this._ad.OnAdOpening += this.OnAdOpening;
                // Called when an ad request failed to load.
                this._ad.OnAdFailedToLoad += this.OnAdFailedToLoad;
                // Called when an ad request has successfully loaded.
                this._ad.OnAdLoaded += this.OnAdLoaded;

                // Load an InterstitialAd
                this._ad.LoadAd(Const.GetAdRequest());
            }
            catch (Exception ex)
            {
                // Clearing the flag keeps a throwing load from blocking every later Request.
                this._isRequesting = false;
                Logs.LogErrorFormat("[ADS] Error when request {0}_{1} : {2}", "admob", Const.FastToString(Const.AdsType.FullScreen), ex.Message);
            }
        }

        private void OnAdLoaded(object sender, EventArgs e)
        {
            Const.LogAds("admob", Const.AdsType.FullScreen, Const.AdsAction.Loaded, this._position);
            this._isRequesting = false;
        }

        private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            Logs.LogErrorFormat("[ADS] Failed on load {0}_{1}_{2} : {3}", "admob", Const.AdsType.FullScreen, Const.AdsAction.Failed, e.Message);
            Const.LogAds("admob", Const.AdsType.FullScreen, Const.AdsAction.Failed, this._position);
            this._isRequesting = false;
            // _onFailed is null before the first Show and once a Show has reported completion, so
            // a failure of the constructor's preload or of a later reload only logs.
            Const.CallCallBack(this._onFailed, "admob", Const.AdsType.FullScreen, Const.AdsAction.Failed, this._position);
        }


        private void OnAdOpening(object sender, EventArgs e)
        {
        }

        private void OnAdLeavingApplication(object sender, EventArgs e)
        {
            Const.LogAds("admob", Const.AdsType.FullScreen, Const.AdsAction.Click, this._position);
        }

        /// <summary>
        /// Completion is reported on close, then a fresh ad is requested so the next Show has one
        /// ready; Request destroys the ad that just closed.
        /// </summary>
        private void OnAdClosed(object sender, EventArgs e)
        {
            Const.LogAds("admob", Const.AdsType.FullScreen, Const.AdsAction.Completed, this._position);
            this._onFailed = null;
            Const.CallCallBack(this._onAdCompleted, "admob", Const.AdsType.FullScreen, Const.AdsAction.Completed, this._position);
            this.Request();
        }

        public void Close()
        {
        }

        public void Show(string position = null, Action onAdCompleted = null, Action onSkipOrFailed = null)
        {
            // Nothing blocks the game here. Whenever no ad can be shown, completion is reported.
            // onSkipOrFailed is dropped as completion is reported, so no later load failure
            // answers this Show a second time.
            this._onAdCompleted = onAdCompleted;
            this._onFailed = onSkipOrFailed;
            this._position = position;

            try
            {
                // Example: when the object is constructed offline, _ad stays null, so Show tries a
                // load and reports completion straight away with an Unavailable log.
                if (this._ad == null)
                {
                    this._onFailed = null;
                    this.Request();
                    Const.CallCallBack(this._onAdCompleted, "admob", Const.AdsType.FullScreen, Const.AdsAction.Completed, this._position);
                    Const.LogAds("admob", Const.AdsType.FullScreen, Const.AdsAction.Unavailable, this._position);
                    return;
                }

                // IsLoaded(true) logs the miss and starts a reload unless one is already in
                // flight.
                if (!this.IsLoaded(true))
                {
                    this._onFailed = null;
                    Const.CallCallBack(this._onAdCompleted, "admob", Const.AdsType.FullScreen, Const.AdsAction.Completed, this._position);
                    return;
                }

                this._ad.Show();
            }
            catch (Exception ex)
            {
                // The catch also reports completion, but it logs Failed rather than Unavailable.
                Const.CallCallBack(this._onAdCompleted, "admob", Const.AdsType.FullScreen, Const.AdsAction.Completed, this._position);
                Const.LogAds("admob", Const.AdsType.FullScreen, Const.AdsAction.Failed);
                Logs.LogErrorFormat("[ADS] Error when show {0}_{1} : {2}", "admob", Const.FastToString(Const.AdsType.FullScreen), ex.Message);
            }
        }

        public bool IsLoaded(bool logIfNotLoaded = false)
        {
            // Before any successful Request there is no ad, and that reads as not loaded.
            var isLoaded = this._ad!= null && this._ad.IsLoaded();
            if (isLoaded || !logIfNotLoaded)
                return isLoaded;

            if (Networks.IsInternetConnection())
            {
                Const.LogAds("admob", Const.AdsType.FullScreen, Const.AdsAction.Unavailable);
            }
            else
            {
                Const.LogNetworkLostConnection("admob", Const.AdsType.FullScreen);
            }

            // This returns false directly rather than a stored flag, so only a later call sees how
            // the reload turned out.
            this.Request();
            return false;
        }

        public bool IsRequesting()
        {
            return this._isRequesting;
        }
    }
}
