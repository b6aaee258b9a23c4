/*
 * On enable, fills the bonus panels for the current and next rank, and a null next rank shows all
 * rows fully opaque.
 */
using UnityEngine;

public class InfoRankUpdate : MonoBehaviour
{
    [SerializeField] private ControllerBonus _current;
    [SerializeField] private ControllerBonus _next;
    private void OnEnable()
    {
        _current.UpdateData(GameData.Instance.GetRankInfo());
        _next.UpdateData(GameData.Instance.GetNextRank());
    }
}
