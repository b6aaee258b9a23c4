/*
 * Fixed build flags: debug checks always read false, release checks always read true.
 */
using UnityEngine;

namespace Sydelio.Common
{
    public class Build
    {
        public static bool IsDebug => false;
        public static bool IsRelease => true;
    }
}
