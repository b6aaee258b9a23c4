/*
 * Runs an effect in two phases: after LiveTime seconds it stops every ParticleSystem on the object
 * and its children, then after a further _delayRemoveTime seconds it returns the object to
 * EffectPool.
 */
using UnityEngine;

public class AutoDestroyEffect2 : MonoBehaviour {

    private float startTime;
    private bool _isStop;
    [SerializeField]
    float LiveTime = 1f;
    [SerializeField]
    float _delayRemoveTime = 2f;

    void OnEnable()
    {
        startTime = Time.time;
        // Reset here so a reused pooled instance starts again from the first phase.
        _isStop = false;
    }


    void Update()
    {
        if (_isStop)
        {
            if ((Time.time - startTime) >= _delayRemoveTime + LiveTime)
            {
                EffectPool.Pool.Despawn(transform);
            }
        }
        else if ((Time.time - startTime) >= LiveTime)
        {

            StopEffect(transform);
            _isStop = true;
        }
    }

    private void StopEffect(Transform t)
    {

        var p = t.GetComponent<ParticleSystem>();
        if (p != null)
        {
            p.Stop();
        }
        foreach (Transform item in t)
        {
            StopEffect(item);
        }
    }
}
