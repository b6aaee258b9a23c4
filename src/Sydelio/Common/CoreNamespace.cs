namespace Sydelio.Common.Core
{
    /// <summary>
    /// PopupWinGame imports this namespace but uses nothing of it; this keeps the namespace in the
    /// build.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
