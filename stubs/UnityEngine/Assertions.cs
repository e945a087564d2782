// Stand-in for UnityEngine.Assertions: the game only names it in a using directive, so it holds a marker type only.
namespace UnityEngine.Assertions
{
    internal static class NamespaceMarker
    {
    }
}
