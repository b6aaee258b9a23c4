using UnityEngine;

/// <summary>
/// What a DroidShipUI shows of one ship or drone in PopupDroidOrShip.
/// </summary>
public class ObjectSelected
{
    public Sprite Icon;
    public int Star;
    public bool IsLock;
    public string CurrentLevel;
}
