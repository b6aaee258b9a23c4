using UnityEngine;

// What a DroidShipUI shows of one ship or drone in PopupDroidOrShip.
public class ObjectSelected
{
    public Sprite Icon;
    public int Star;
    public bool IsLock;
    public string CurrentLevel;
}
