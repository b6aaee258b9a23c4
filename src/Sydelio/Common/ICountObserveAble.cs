namespace Sydelio.Common
{
    /// <summary>
    /// Something whose count can be read, such as the objects waiting in a pool.
    /// </summary>
    public interface ICountObserveAble
    {
        int CurCount { get; }
    }
}
