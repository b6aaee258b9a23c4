namespace Sydelio.Common
{
    /// <summary>
    /// A service made by ServiceCreator or MonoServiceCreator, which call OnServiceInit once right
    /// after creating it.
    /// </summary>
    public interface IService
    {
        void OnServiceInit();
    }
}
