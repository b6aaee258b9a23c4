/*
 * Static delegates used as global notifications. They stay null with no subscriber, so callers
 * null-check them before invoking.
 */
using System;

public class GameEvent
{
        public static Action OnMoveModeChanged;

        public static Action OnMusicStateChanged;
        public static Action OnSoundStateChanged;

        public static Action<int> OnGoldChanged;
        public static Action<int> OnGemChanged;
        public static Action<int, int> OnFuelChanged;
}
