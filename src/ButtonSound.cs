/*
 * Toggles SoundController.Instance.OnSound on click and raises GameEvent.OnSoundStateChanged. The
 * first child's Image then shows the on or off sprite for the new state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour
{
        [SerializeField] private Sprite _on, _off;

        private void Awake()
        {
                GetComponent<Button>().onClick.AddListener(() =>
                {
                        SoundController.Instance.OnSound = !SoundController.Instance.OnSound;
                        if (GameEvent.OnSoundStateChanged != null)
                        {
                                GameEvent.OnSoundStateChanged();
                        }
                        UpdateState();
                });
        }

        private void Start()
        {
                // Start runs after every Awake, so the icon first shows whatever sound state
                // SoundController holds by then.
                UpdateState();
        }

    private void UpdateState()
        {
                if (SoundController.Instance.OnSound)
                {
                        transform.GetChild(0).GetComponent<Image>().sprite = _on;
                }
                else
                {
                        transform.GetChild(0).GetComponent<Image>().sprite = _off;
                }
                // The sprites may differ in size, so the Image takes the chosen sprite's native
                // size after each swap.
                transform.GetChild(0).GetComponent<Image>().SetNativeSize();
        }
}
