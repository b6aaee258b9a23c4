// Stand-in for the I2 Localization plugin (namespace I2.Loc); not its code.
// The game imports the namespace but calls nothing of it, so only the namespace is here.
namespace I2.Loc
{
    internal static class NamespaceMarker
    {
    }
}
