/*
 * Toggles SoundController.Instance.OnMusic on click and raises GameEvent.OnMusicStateChanged. It
 * then swaps the first child's Image between the on and off sprites to match the new state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMusic : MonoBehaviour
{
        [SerializeField]
        private Sprite _on, _off;

        private void Awake()
        {
                GetComponent<Button>().onClick.AddListener(() => {
                        SoundController.Instance.OnMusic = !SoundController.Instance.OnMusic;
                        if (GameEvent.OnMusicStateChanged != null)
                        {
                                GameEvent.OnMusicStateChanged();
                        }
                        UpdateState();
                });
        }

        private void Start()
        {
                // By Start, every object's Awake has already run, so the first refresh reads
                // SoundController after any setup done there.
                UpdateState();
        }

    private void UpdateState()
        {
                if (SoundController.Instance.OnMusic)
                {
                        transform.GetChild(0).GetComponent<Image>().sprite = _on;
                }
                else
                {
                        transform.GetChild(0).GetComponent<Image>().sprite = _off;
                }

                // SetNativeSize resizes the Image to the new sprite's own pixel size, so on and
                // off sprites of different sizes are not stretched.
                transform.GetChild(0).GetComponent<Image>().SetNativeSize();
        }
}
