using UnityEngine;

/// <summary>
/// The home screen; NotifiDaily marks that today's daily reward is waiting.
/// </summary>
public class HomePage : PageBase
{
    public GameObject NotifiDaily;

    private void Start()
    {
        NotifiDaily.SetActive(GameData.Instance.DailyRewardInfor.CheckCurDay());
    }
}
