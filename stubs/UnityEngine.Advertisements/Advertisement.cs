// Stand-in for Unity's ads service (namespace UnityEngine.Advertisements); not Unity's code.
// No ad network is reached: once initialised every placement is ready, and showing one plays it to
// the end and reports Finished. Each show logs a line.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static string _gameId;

        public static void Initialize(string gameId)
        {
            _gameId = gameId;
        }

        public static bool IsReady(string placementId)
        {
            return _gameId != null;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result;
            if (IsReady(placementId))
            {
                Debug.Log("[UnityAds] placement " + placementId + " shown and watched to the end");
                result = ShowResult.Finished;
            }
            else
            {
                Debug.Log("[UnityAds] placement " + placementId + " not ready");
                result = ShowResult.Failed;
            }

            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
