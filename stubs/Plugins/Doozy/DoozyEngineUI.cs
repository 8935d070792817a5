// Stand-in for the Doozy UI plug-in: the game only imports its namespace (Doozy.Engine.UI) and uses
// none of its types, so the namespace holds nothing usable.
namespace Doozy.Engine.UI
{
    internal static class NamespaceOnly
    {
    }
}
