/*
 * Holds constant category and parameter names for the Normal, Endless and Boss modes as
 * compile-time strings on an otherwise empty component.
 */
using UnityEngine;

public class FirebaseName : MonoBehaviour
{
    //NORMAL
    public const string CataloryNormal = "Normal";

    public const string ParaFinish = "Finish";

    public const string ParaReplay = "Replay";

    public const string ParaLose = "Lose";

    //ENDLESS

    public const string CataloryEndless = "Endless";

    public const string EndlessWave = "EndlessWave";

    //BOSS
    public const string CataloryBoss = "Boss";
}
