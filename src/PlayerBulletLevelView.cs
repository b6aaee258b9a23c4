using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the ship's bullet level on the game page.
/// </summary>
public class PlayerBulletLevelView : MonoBehaviour
{
    public Text TxtLevel;

    public void SetLevel(int level)
    {
        TxtLevel.text = "Lv " + level;
    }
}
