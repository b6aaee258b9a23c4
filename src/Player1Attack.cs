/// <summary>
/// Uses PlayerAttack unchanged, adding no members of its own.
/// </summary>
public class Player1Attack : PlayerAttack
{
}
