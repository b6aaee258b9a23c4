/*
 * Makes a button choose one of two movement modes stored in GameConfig.MoveMode: 0 for the Center
 * type and 1 for any other type. When that mode is active, the button's first child is shown as a
 * highlight. A click writes the mode and raises GameEvent.OnMoveModeChanged. Every ButtonMoveMode
 * subscribes to that event in Awake, so all of these buttons refresh together after any click.
 * Each one unsubscribes in OnDestroy so the static delegate keeps no destroyed objects.
 */
using UnityEngine;

public class ButtonMoveMode : MonoBehaviour
{
        [SerializeField] private ButtonMoveModeType _buttonType;

        private void Awake()
        {
                GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                {
                        if (_buttonType == ButtonMoveModeType.Center)
                        {
                                GameConfig.MoveMode = 0;
                        }
                        else
                        {
                                GameConfig.MoveMode = 1;
                        }
                        // Another object may have left the static delegate empty, so it is
                        // null-checked before it is invoked.
                        if (GameEvent.OnMoveModeChanged != null)
                        {
                                GameEvent.OnMoveModeChanged();
                        }
                });

                GameEvent.OnMoveModeChanged += UpdateState;
                // Brings the highlight in line with the current mode at startup, because the event
                // only fires on later changes.
                UpdateState();
        }

        private void OnDestroy()
        {
                GameEvent.OnMoveModeChanged -= UpdateState;
        }

        private void UpdateState()
        {
                if (_buttonType == ButtonMoveModeType.Center)
                {
                        if (GameConfig.MoveMode == 0)
                        {
                                transform.GetChild(0).gameObject.SetActive(true);
                        }
                        else
                        {
                                transform.GetChild(0).gameObject.SetActive(false);
                        }
                }
                else
                {
                        if (GameConfig.MoveMode == 1)
                        {
                                transform.GetChild(0).gameObject.SetActive(true);
                        }
                        else
                        {
                                transform.GetChild(0).gameObject.SetActive(false);
                        }
                }
        }
}
