// Stand-in for the CommunityToolkit.Maui namespaces that the app imports but takes nothing from
// (.Core, .Core.Extensions, .Alerts): these hold no members and only make the namespaces exist; and
// the toolkit's UseMauiCommunityToolkit, which an app calls at its start so that the toolkit's XAML
// namespace is known when its pages load.
namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        public static Microsoft.Maui.Hosting.MauiAppBuilder UseMauiCommunityToolkit(this Microsoft.Maui.Hosting.MauiAppBuilder builder)
        {
            return builder;
        }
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
