/// <summary>
/// Enemy with no behaviour beyond the inherited Enemy class.
/// </summary>
public class Enemy1 : Enemy
{
}
