// Stand-in for third-party namespaces that the game only names in a using directive: each holds a marker
// type only, so that the namespace exists.
namespace TorteVan.Utils
{
    internal static class NamespaceMarker
    {
    }
}

namespace HeavyDutyInspector
{
    internal static class NamespaceMarker
    {
    }
}

namespace Facebook.Unity
{
    internal static class NamespaceMarker
    {
    }
}

namespace FreeYourPlatform.Social
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    internal static class NamespaceMarker
    {
    }
}

namespace IntuitionGames
{
    internal static class NamespaceMarker
    {
    }
}

namespace Rewired
{
    internal static class NamespaceMarker
    {
    }
}
