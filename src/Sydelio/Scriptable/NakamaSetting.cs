using UnityEngine;

namespace Sydelio.Scriptable
{
    /// <summary>
    /// Where the Nakama server is; loaded from Resources/NakamaSetting.
    /// </summary>
    public class NakamaSetting : ScriptableObject
    {
        public string ApiKey;
        public string ServerAddress;
        public int Port;
        public bool Secure;
    }
}
