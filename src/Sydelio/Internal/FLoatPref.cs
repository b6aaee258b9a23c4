/*
 * Pairs a string key with a float value in a serializable class.
 */
using System;
using Sydelio.Internal;
using UnityEngine;

namespace Sydelio.Internal
{
    [Serializable]

    public class FLoatPref
    {
        public string Key;
        public float Value;
    }

}
