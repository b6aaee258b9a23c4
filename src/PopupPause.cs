/*
 * Hides the map and replay buttons each time the pause popup opens while
 * GameController.Instance.IsTry is set.
 */
using UnityEngine;

public class PopupPause : MonoBehaviour
{
    [SerializeField] private GameObject _btnMap,_btnReplay;

    public PopupPause()
    {
    }

    void OnEnable()
    {
        _btnMap.SetActive(!GameController.Instance.IsTry);
        _btnReplay.SetActive(!GameController.Instance.IsTry);
    }
}
