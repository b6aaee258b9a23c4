/*
 * Groups six local countdown timers and exposes one shared instance. On first access Instance
 * looks the controller up as a child named CountDownController under GameData's object, so that
 * child must exist then.
 */
using UnityEngine;

public class CountDownController : MonoBehaviour
{
    private static CountDownController _instance;
    public LocalCountDown CountDownFree;
    public LocalCountDown CountDownVideo;
    public LocalCountDown CountDownFuel;
    public LocalCountDownForCurrency CountDownFreeGold;
    public LocalCountDownForCurrency CountDownFreeGem;
    public LocalCountDownForCurrency CountDownFreeFuel;

    public static CountDownController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameData.Instance.transform.Find("CountDownController").GetComponent<CountDownController>();
            }

            return _instance;
        }
        
    }

    /// <summary>
    /// Calls LoadData on all six timers; every field must be assigned.
    /// </summary>
    public void LoadData()
    {
        CountDownVideo.LoadData();
        CountDownFree.LoadData();
        CountDownFuel.LoadData();

        CountDownFreeGold.LoadData();
        CountDownFreeGem.LoadData();
        CountDownFreeFuel.LoadData();
    }

}
