using System;
using DG.Tweening;

namespace Sydelio.Common
{
    /// <summary>
    /// The game's one door to ads. Videos go to AdMob's rewarded video, or to Unity Ads when only
    /// that one has a video ready; full-screen ads go to AdMob's interstitial. The ad objects are
    /// made on first use, and each starts loading as it is made.
    /// </summary>
    public static class Ads
    {
        // Google's published test ad units and a test Unity Ads game id.
        private const string AdmobRewardId = "ca-app-pub-3940256099942544/5224354917";
        private const string AdmobInterstitialId = "ca-app-pub-3940256099942544/1033173712";
        private const string UnityAdsGameId = "1234567";

        private static IAds _admobVideo;
        private static IAds _unityVideo;
        private static IAds _fullScreen;

        private static IAds AdmobVideo
        {
            get { return _admobVideo ?? (_admobVideo = new AdmobVideoReward(AdmobRewardId)); }
        }

        private static IAds UnityVideo
        {
            get { return _unityVideo ?? (_unityVideo = new UnityVideoReward(UnityAdsGameId)); }
        }

        private static IAds FullScreen
        {
            get { return _fullScreen ?? (_fullScreen = new AdmobInterstitial(AdmobInterstitialId)); }
        }

        /// <summary>Whether a rewarded video is ready to be shown now.</summary>
        public static bool CheckHasVideo()
        {
            return AdmobVideo.IsLoaded() || UnityVideo.IsLoaded();
        }

        /// <summary>
        /// Shows a rewarded video after delay seconds. onCompleted runs when it was watched to the
        /// end; onSkipOrFailed when it was skipped or none could be shown.
        /// </summary>
        public static void ShowVideo(string position, Action onCompleted = null, Action onSkipOrFailed = null, float delay = 0)
        {
            Run(delay, () =>
            {
                // AdMob first. When it has nothing, it also answers the skip itself, so Unity Ads
                // only takes the show when its video is the ready one.
                IAds video = !AdmobVideo.IsLoaded() && UnityVideo.IsLoaded() ? UnityVideo : AdmobVideo;
                video.Show(position, onCompleted, onSkipOrFailed);
            });
        }

        /// <summary>
        /// Shows a full-screen ad after delay seconds. onCompleted runs once it is closed, or at
        /// once when none could be shown, so the game always goes on.
        /// </summary>
        public static void ShowFullScreen(string position, Action onCompleted = null, float delay = 0)
        {
            Run(delay, () => FullScreen.Show(position, onCompleted));
        }

        private static void Run(float delay, Action action)
        {
            if (delay > 0)
            {
                DOVirtual.DelayedCall(delay, () => action());
            }
            else
            {
                action();
            }
        }
    }
}
