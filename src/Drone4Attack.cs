/// <summary>
/// Adds nothing to DroneAttack, so its Attack stays the empty base method.
/// </summary>
public class Drone4Attack : DroneAttack
{
}
