// Stand-in for the namespace Syncfusion.Maui.DataSource.Extensions, which the app imports but takes
// nothing from; this holds no members and only makes the namespace exist.
namespace Syncfusion.Maui.DataSource.Extensions;

internal static class DataSourceExtensions
{
}
