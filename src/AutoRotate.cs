/*
 * Spins its object about the local Z axis at _speed degrees per second, using a rotation vector
 * cached in Awake.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    [SerializeField]
    private float _speed = 100;

    private Transform _transform;
    private Vector3 _rotateSpeed;
    void Awake()
    {
        _transform = transform;
        _rotateSpeed = Vector3.forward*_speed;
    }
	void Update ()
	{
	    _transform.Rotate(_rotateSpeed*Time.deltaTime);
	}

    /// <summary>
    /// Rebuilds the cached vector after _speed is edited at runtime.
    /// </summary>
    [ContextMenu("Update Speed")]
    void UpdateRotateSpeed()
    {
        _rotateSpeed = Vector3.forward*_speed;
    }
}
