/*
 * Pairs a string key with an int value; both public fields are serialized.
 */
using System;

namespace Sydelio.Internal
{
    [Serializable]
    public class IntPref
    {
        public string Key;
        public int Value;
    }
}
