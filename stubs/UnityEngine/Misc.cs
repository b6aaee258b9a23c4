// Stand-in for Unity's Time, Input (fed by Host), Application, Screen and SystemInfo; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;

        /// <summary>Scaled seconds since the start (or since the last Host.Clear).</summary>
        public static float time => (float)timeD;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public struct Touch
    {
        public Vector2 position { get; }
    }

    /// <summary>Mouse-style input fed by Host.PointerDown/Move/Up and Host.KeyDown; edges last one frame.</summary>
    public static class Input
    {
        internal static Vector3 mousePos;
        internal static bool held, down, up;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition => mousePos;
        /// <summary>
        /// Always 0 and no touches in this stub, unlike Unity, which reports the fingers currently
        /// on a touch screen.
        /// </summary>
        public static int touchCount => 0;
        public static Touch[] touches => Array.Empty<Touch>();

        /// <summary>
        /// Only button 0 is ever held, down or up in this stub; Unity also reports the right (1)
        /// and middle (2) buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        /// <summary>By Unity's key names: "a", "escape", "=", "-", "[", "]", "\\", "[+]", "[-]".</summary>
        public static bool GetKeyDown(string name)
        {
            foreach (KeyCode k in keys)
                if (KeyName(k) == name) return true;
            return false;
        }

        static string KeyName(KeyCode k)
        {
            string s = k.ToString();
            switch (s)
            {
                case "Equals": return "=";
                case "Minus": return "-";
                case "LeftBracket": return "[";
                case "RightBracket": return "]";
                case "Backslash": return "\\";
                case "KeypadPlus": return "[+]";
                case "KeypadMinus": return "[-]";
                default: return s.ToLowerInvariant();
            }
        }

        internal static void EndFrame()
        {
            down = false;
            up = false;
            keys.Clear();
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Host.PersistentDataPath;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only logs the URL here; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 by 1280 here, unlike Unity, which gives the current window or screen size in
        /// pixels.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public static class SystemInfo
    {
        static string id, idPath;

        /// <summary>A stable id for this data folder: made once and kept in the file "device-id" there.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "device-id");
                if (id == null || idPath != path)
                {
                    id = File.Exists(path) ? File.ReadAllText(path).Trim() : null;
                    if (string.IsNullOrEmpty(id))
                    {
                        id = Guid.NewGuid().ToString("N");
                        File.WriteAllText(path, id);
                    }
                    idPath = path;
                }
                return id;
            }
        }
    }
}
