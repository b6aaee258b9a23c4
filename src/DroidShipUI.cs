using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ship or drone in PopupDroidOrShip: icon, stars, lock and level.
/// </summary>
public class DroidShipUI : MonoBehaviour
{
    public Image Icon;
    public Transform Stars;
    public GameObject Lock;
    public Text TxtLevel;

    public void SetData(ObjectSelected data)
    {
        Icon.sprite = data.Icon;
        for (int i = 0; i < Stars.childCount; i++)
        {
            Stars.GetChild(i).gameObject.SetActive(i < data.Star);
        }
        Lock.SetActive(data.IsLock);
        TxtLevel.text = data.IsLock ? string.Empty : data.CurrentLevel;
    }
}
