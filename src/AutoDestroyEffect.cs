/*
 * Returns this object to EffectPool once LiveTime seconds have passed since it was last enabled.
 */
using UnityEngine;

public class AutoDestroyEffect : MonoBehaviour
{

    private float startTime;

    [SerializeField]
    float LiveTime = 1f;

    void OnEnable()
    {
        startTime = Time.time;
    }


    void Update()
    {
        if ((Time.time - startTime) >= LiveTime)
        {
            EffectPool.Pool.Despawn(transform);
        }
    }
}
