using System;

namespace Sydelio.Common
{
    /// <summary>
    /// One kind of ad of one network (AdmobBanner, AdmobInterstitial, AdmobVideoReward,
    /// UnityVideoReward), as Ads drives it.
    /// </summary>
    public interface IAds
    {
        void Request();

        void Close();

        void Show(string position = null, Action onAdCompleted = null, Action onSkipOrFailed = null);

        bool IsLoaded(bool logIfNotLoaded = false);

        bool IsRequesting();
    }
}
