/*
 * Wraps a single Google Mobile Ads banner behind the IAds contract. Request builds a fresh
 * BannerView, wires its events and starts a load, and the load events set the requesting and
 * loaded flags that Show and IsLoaded read. Show stores the caller's callbacks and position so
 * that later click, close and failure events can answer them. Close only hides the view, and
 * exceptions thrown by the SDK are caught and logged rather than passed on.
 */
using System;
using GoogleMobileAds.Api;

namespace Sydelio.Common
{
    class AdmobBanner : IAds
    {
        private readonly string _adUnitId;
        private readonly AdSize _adSize;
        private readonly AdPosition _adPostion;

        /// <summary>
        /// Null until the first Request gets past its guards; each later Request destroys this view
        /// and replaces it.
        /// </summary>
        private BannerView _bannerView;

        private Action _onSkip;
        private Action _onAdCompleted;
        private Action _onFailed;

        /// <summary>
        /// True from the start of a load until OnAdLoaded or OnAdFailedToLoad fires or the load
        /// call throws; while it is set, Request does nothing, so repeated Show or IsLoaded calls
        /// start at most one load.
        /// </summary>
        private bool _isRequesting;
        /// <summary>
        /// Changed only by the load events; a new Request leaves it as it was until the next event
        /// arrives.
        /// </summary>
        private bool _isIsLoaded;

        private string _position;

        public AdmobBanner(string adUnitId) : this(adUnitId, AdSize.SmartBanner, AdPosition.Bottom)
        {
        }

        public AdmobBanner(string adUnitId, AdSize adSize, AdPosition adPostion)
        {
            this._adUnitId = adUnitId;
            this._adSize = adSize;
            this._adPostion = adPostion;
        }

        public void Request()
        {
            if (!Networks.IsInternetConnection()) return;

            if (this._isRequesting) return;

            try
            {
                Const.LogAds("admob", Const.AdsType.Banner, Const.AdsAction.Request);
                this._isRequesting = true;
                // Destroying the previous view before the reference is overwritten keeps at most
                // one BannerView held by this object.
                if (this._bannerView != null)
                {
                    this._bannerView.Destroy();
                }

                this._bannerView = new BannerView(this._adUnitId, this._adSize, this._adPostion);

                // Called when the ad is closed.
                this._bannerView.OnAdClosed += this.OnAdClosed;
                // Called when the user leaves the application after an ad click.
                this._bannerView.OnAdLeavingApplication += this.OnAdClick;
                // Called when an ad request failed to load.
                this._bannerView.OnAdFailedToLoad += this.OnAdFailedToLoad;
                // Called when an ad request has successfully loaded.
                this._bannerView.OnAdLoaded += this.OnAdLoaded;
                // Called when an ad is opened.
                this._bannerView.OnAdOpening += this.OnAdOpening;

                // Load a banner ad.
                this._bannerView.LoadAd(Const.GetAdRequest());
            }
            catch (Exception ex)
            {
                // Clearing the flag lets a later call try again instead of being blocked for good.
                this._isRequesting = false;
                Logs.LogErrorFormat("[ADS] Error when request {0}_{1} : {2}", "admob", Const.FastToString(Const.AdsType.Banner), ex.Message);
            }
        }

        private void OnAdOpening(object sender, EventArgs e)
        {
           
        }

        private void OnAdLoaded(object sender, EventArgs e)
        {
            Const.LogAds("admob", Const.AdsType.Banner, Const.AdsAction.Loaded);
            this._isRequesting = false;
            this._isIsLoaded = true;
        }

        private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            Const.LogAds("admob", Const.AdsType.Banner, Const.AdsAction.Failed);

            this._isRequesting = false;
            this._isIsLoaded = false;

            Const.CallCallBack(this._onFailed, "admob", Const.AdsType.Banner, Const.AdsAction.Failed);
        }

        /// <summary>
        /// The user leaving the app after a click counts as the banner's completion, tagged with
        /// the position given to the last Show.
        /// </summary>
        private void OnAdClick(object sender, EventArgs e)
        {
            Const.LogAds("admob", Const.AdsType.Banner, Const.AdsAction.Completed, this._position);
            Const.CallCallBack(this._onAdCompleted, "admob", Const.AdsType.Banner, Const.AdsAction.Completed, this._position);
        }

        private void OnAdClosed(object sender, EventArgs args)
        {
            Const.LogAds("admob", Const.AdsType.Banner, Const.AdsAction.Skip);
            Const.CallCallBack(this._onSkip, "admob", Const.AdsType.Banner, Const.AdsAction.Skip);
        }

        public void Close()
        {
            if (this._bannerView == null) return;

            this._bannerView.Hide();
        }

        /// <summary>
        /// Offline, Show only logs and carries on. With no view yet, it starts the first load and
        /// returns without showing. With a view that is not loaded, IsLoaded logs and calls
        /// Request, which replaces that view unless a load is still running.
        /// </summary>
        public void Show(string position = null, Action onAdCompleted = null, Action onSkipOrFailed = null)
        {
            if (!Networks.IsInternetConnection())
            {
                Const.LogNetworkLostConnection("admob", Const.AdsType.Banner);
            }

            this._onAdCompleted = onAdCompleted;
            this._onSkip = onSkipOrFailed;
            // One callback serves both the close (skip) path and the load failure path.
            this._onFailed = onSkipOrFailed;
            this._position = position;

            try
            {
                if (this._bannerView == null)
                {
                    this.Request();
                    return;
                }

                if (!this.IsLoaded(true))
                    return;

                this._bannerView.Show();
            }
            catch (Exception ex)
            {
                // A failure to show is reported to the caller as completion, not as a skip.
                Const.CallCallBack(onAdCompleted, "admob", Const.AdsType.Banner, Const.AdsAction.Completed, this._position);
                Logs.LogErrorFormat("[ADS] Error when show {0}_{1} : {2}", "admob", Const.FastToString(Const.AdsType.Banner), ex.Message);
            }
        }

        public bool IsLoaded(bool logIfNotLoaded = false)
        {
            // With logIfNotLoaded false, this is a plain read of the flag with no side effects.
            if (this._isIsLoaded || !logIfNotLoaded)
                return this._isIsLoaded;

            if (Networks.IsInternetConnection())
            {
                Const.LogAds("admob", Const.AdsType.Banner, Const.AdsAction.Unavailable, this._position);
            }
            else
            {
                Const.LogNetworkLostConnection("admob", Const.AdsType.Banner);
            }
            this.Request();

            return this._isIsLoaded;
        }

        public bool IsRequesting()
        {
            return this._isRequesting;
        }
    }
}
