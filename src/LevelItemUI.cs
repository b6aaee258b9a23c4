using UnityEngine;

// A level's button on the level map; Lock is the lock image over it.
public class LevelItemUI : MonoBehaviour
{
    public GameObject Lock;
}
