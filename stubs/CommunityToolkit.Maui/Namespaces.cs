// Stand-in for the CommunityToolkit.Maui namespaces that the app imports but takes nothing from
// (CommunityToolkit.Maui, .Core, .Core.Extensions, .Alerts): these hold no members and only make the
// namespaces exist.
namespace CommunityToolkit.Maui
{
    internal static class NamespaceMarker
    {
    }
}

namespace CommunityToolkit.Maui.Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace CommunityToolkit.Maui.Core.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    internal static class NamespaceMarker
    {
    }
}
