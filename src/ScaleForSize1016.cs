/*
 * Shrinks the object to 0.9 scale on Start or OnEnable whenever the main camera's width over
 * height exceeds _currentSize. A 1200x1920 screen gives 0.625 and shrinks, while 1080x1920 gives
 * 0.5625 and does not.
 */
using UnityEngine;

public class ScaleForSize1016 : MonoBehaviour
{
    [SerializeField] private float _currentSize = 0.5625f;

    private void Start()
    {
        if (Radio() > _currentSize)
        {
            transform.localScale = Vector3.one * 0.9f;
        }
    }

    private void OnEnable()
    {
        if (Radio() > _currentSize)
        {
            transform.localScale = Vector3.one * 0.9f;
        }
    }

    private float Radio()
    {
        return (float) Camera.main.pixelWidth / Camera.main.pixelHeight;
    }
}
