namespace Sydelio.Common
{
    /// <summary>
    /// An object SafeObjectPool can hold. The pool sets IsRecycled and calls OnRecycled when the
    /// object comes back.
    /// </summary>
    public interface IPoolable
    {
        bool IsRecycled { get; set; }

        void OnRecycled();
    }
}
