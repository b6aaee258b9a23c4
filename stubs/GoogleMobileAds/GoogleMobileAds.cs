// Stand-in for Google's mobile ads plugin (namespace GoogleMobileAds.Api); not Google's code.
// No ad network is reached: a load succeeds at once, and showing an ad raises the events a player
// who watches it to the end would cause (opening, rewarded for videos, closed). Each show logs a line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize("smart banner");

        private readonly string _name;

        private AdSize(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return _name;
        }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class Reward : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private readonly string _adUnitId;
        private readonly AdSize _adSize;
        private readonly AdPosition _position;
        private bool _loaded;
        private bool _destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            _adUnitId = adUnitId;
            _adSize = adSize;
            _position = position;
        }

        public void LoadAd(AdRequest request)
        {
            if (_destroyed) return;
            _loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (_destroyed || !_loaded) return;
            Debug.Log("[GoogleMobileAds] banner " + _adUnitId + " (" + _adSize + ") shown at " + _position);
        }

        public void Hide()
        {
            if (_destroyed || !_loaded) return;
            Debug.Log("[GoogleMobileAds] banner " + _adUnitId + " hidden");
        }

        public void Destroy()
        {
            _destroyed = true;
            _loaded = false;
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private readonly string _adUnitId;
        private bool _loaded;
        private bool _destroyed;

        public InterstitialAd(string adUnitId)
        {
            _adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (_destroyed) return;
            _loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        /// <summary>
        /// Shows the loaded ad, which the player watches and closes. An ad is shown once; the next
        /// show needs a new load.
        /// </summary>
        public void Show()
        {
            if (_destroyed || !_loaded) return;
            _loaded = false;
            Debug.Log("[GoogleMobileAds] interstitial " + _adUnitId + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            _destroyed = true;
            _loaded = false;
        }
    }

    /// <summary>
    /// One shared rewarded-video object for the whole app, as the plugin has.
    /// </summary>
    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private string _adUnitId;
        private bool _loaded;

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            _adUnitId = adUnitId;
            _loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        /// <summary>
        /// Plays the loaded video to its end: started, rewarded, closed. A video is shown once; the
        /// next show needs a new load.
        /// </summary>
        public void Show()
        {
            if (!_loaded) return;
            _loaded = false;
            Debug.Log("[GoogleMobileAds] rewarded video " + _adUnitId + " shown and watched to the end");
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
