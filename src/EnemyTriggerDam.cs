/*
 * Links a child trigger object to the EnemyBase on its parent transform.
 */
using UnityEngine;

public class EnemyTriggerDam : MonoBehaviour
{
    public EnemyBase EnemyBase;

    // Use this for initialization
    void Awake()
    {
        EnemyBase = transform.parent.GetComponent<EnemyBase>();
    }
}
