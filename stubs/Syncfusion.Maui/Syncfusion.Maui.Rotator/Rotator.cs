// Stand-in for the Syncfusion.Maui.Rotator assembly: the app's XAML declares its namespace but uses
// nothing from it, so this holds no members and only makes the namespace exist.
namespace Syncfusion.Maui.Rotator;

internal static class Rotator
{
}
