/*
 * Hides its own GameObject in Start, on every device.
 */
using UnityEngine;

public class ControlUIForIphoneX : MonoBehaviour
{
        void Start()
        {
                gameObject.SetActive(false);
        }
}
