// Stand-in for the outside library namespace Base.APIs; not its code.
// The game imports the namespace but calls nothing of it, so only the namespace is here.
namespace Base.APIs
{
    internal static class NamespaceMarker
    {
    }
}
