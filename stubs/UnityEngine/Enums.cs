// Stand-in for Unity's UnityEngine.KeyCode, RuntimePlatform and NetworkReachability enums (the values the
// code names, with Unity's numbers); not Unity's code.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Minus = 45,
        Equals = 61,
        LeftBracket = 91,
        Backslash = 92,
        RightBracket = 93,
        S = 115,
        KeypadMinus = 269,
        KeypadPlus = 270,
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2,
    }
}
