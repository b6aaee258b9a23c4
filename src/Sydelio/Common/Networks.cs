/*
 * Reports whether the device can reach any network, by carrier data or local network.
 */
using UnityEngine;

namespace Sydelio.Common
{
    public static class Networks
    {
        public static bool IsInternetConnection()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}
