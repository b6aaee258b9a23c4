using UnityEngine;

/// <summary>
/// Shows each change of the player's gold, gem and fuel (as a log line here).
/// </summary>
public class EffectCurrency : MonoBehaviour
{
    public static EffectCurrency Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void CoinJump(int number)
    {
        Jump("Gold", number);
    }

    public void GemJump(int number)
    {
        Jump("Gem", number);
    }

    public void FuelJump(int number)
    {
        Jump("Fuel", number);
    }

    /// <summary>
    /// Icons of the reward flying from position to the top bar.
    /// </summary>
    public void IconFlow(Vector3 position, int number, TypeReward type)
    {
        Debug.Log(type + " x" + number + " flies to the top bar");
    }

    private void Jump(string currency, int number)
    {
        Debug.Log(currency + " " + (number > 0 ? "+" : string.Empty) + number);
    }
}
