/*
 * Copies the MoveSpeed of the PlayerMovement found in Start into this object's Text every frame.
 * The lookup runs once, so a later player object is not picked up.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewPlayerSpeed : MonoBehaviour
{
        private PlayerMovement _move;
        private Text _view;

        void Start()
        {
                _move = FindObjectOfType<PlayerMovement>();
                _view = GetComponent<Text>();
        }

        void Update()
        {
                _view.text = _move.MoveSpeed.ToString();
        }
}
