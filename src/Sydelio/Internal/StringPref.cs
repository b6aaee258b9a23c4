/*
 * Pairs a string key with a string value; both public fields are serialized.
 */
using System;

namespace Sydelio.Internal
{
    [Serializable]
    public class StringPref
    {
        public string Key;
        public string Value;
    }
}
