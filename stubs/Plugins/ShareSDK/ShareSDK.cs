// Stand-in for ShareSDK for Unity: the game only imports its namespace (cn.sharesdk.unity3d) and uses
// none of its types, so the namespace holds nothing usable.
namespace cn.sharesdk.unity3d
{
    internal static class NamespaceOnly
    {
    }
}
