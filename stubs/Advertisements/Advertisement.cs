// Stand-in for Unity Ads (UnityEngine.Advertisements): the game's files in the build only name the namespace so
// far; the ad service (always ready, Show plays no ad and reports ShowResult.Finished on the next frame) comes with
// the first caller.
namespace UnityEngine.Advertisements
{
    internal static class NamespaceMarker
    {
    }
}
