/*
 * Keeps its object's world rotation at identity, both on enable and every frame, so it stays
 * upright however its parent turns.
 */
using UnityEngine;

public class Flip : MonoBehaviour
{
        private void OnEnable()
        {
                this.transform.rotation = Quaternion.identity;
        }

        private void Update()
        {
                if (transform.rotation != Quaternion.identity)
                {
                        transform.rotation = Quaternion.identity;
                }
        }
}
