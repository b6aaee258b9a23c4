namespace Sydelio.Common
{
    /// <summary>
    /// Marks a type whose instances are taken from and given back to a pool.
    /// </summary>
    public interface IPoolType
    {
    }
}
