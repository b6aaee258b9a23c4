/// <summary>
/// Uses PlayerAttack unchanged, adding no members of its own.
/// </summary>
public class Player3Attack : PlayerAttack
{
}
