/*
 * Draws a boss health bar as an Image fill: Show resets it to full, and UpdateHp sets the
 * fraction, which Unity clamps to 0..1.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossHpBar : MonoBehaviour
{
        public Image Progress;

        public void Show()
        {
                gameObject.SetActive(true);
                Progress.fillAmount = 1;
        }

        public void Hide()
        {
                gameObject.SetActive(false);
        }

        public void UpdateHp(float value)
        {
                Progress.fillAmount = value;
        }
}
