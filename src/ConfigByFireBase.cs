using System.Collections.Generic;
using Firebase.RemoteConfig;
using UnityEngine;

/// <summary>
/// Settings read from Firebase Remote Config when the scene wakes. SwitchMode names the game type
/// to play (TestMenu shows it); the default is the type the game starts with.
/// </summary>
public class ConfigByFireBase : MonoBehaviour
{
    public static ConfigByFireBase Instance;

    public string SwitchMode;

    private void Awake()
    {
        Instance = this;

        FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object>
        {
            { "SwitchMode", TypeGame.CombatPower.ToString() }
        });
        SwitchMode = FirebaseRemoteConfig.GetValue("SwitchMode").StringValue;
    }
}
