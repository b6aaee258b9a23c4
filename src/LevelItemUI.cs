using UnityEngine;

/// <summary>
/// A level's button on the level map; Lock is the lock image over it.
/// </summary>
public class LevelItemUI : MonoBehaviour
{
    public GameObject Lock;
}
