using System;

/// <summary>
/// The saved state of one ship or drone: its upgrade level (-1 while locked) and the games fought and won with it.
/// </summary>
[Serializable]
public class ShipDataInfor
{
    public int Level;
    public int Fight;
    public int Win;

    public ShipDataInfor()
    {
    }

    public ShipDataInfor(int level)
    {
        Level = level;
    }
}
