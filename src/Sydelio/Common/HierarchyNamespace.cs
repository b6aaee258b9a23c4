namespace Sydelio.Hierarchy
{
    /// <summary>
    /// ServiceCommon imports this namespace but uses nothing of it; this keeps the namespace in the
    /// build.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
