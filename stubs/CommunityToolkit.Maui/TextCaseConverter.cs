// Stand-in for CommunityToolkit.Maui's TextCaseConverter and TextCaseType: a one-way converter that
// upper-cases a string when Type is Upper; reachable in XAML through the toolkit's XML namespace.
using System.Globalization;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Converters")]

namespace CommunityToolkit.Maui.Converters;

public class TextCaseConverter : IValueConverter
{
    public TextCaseType Type { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is string text && Type == TextCaseType.Upper ? text.ToUpperInvariant() : value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException("TextCaseConverter converts one way only.");
    }
}

public enum TextCaseType
{
    None,
    Upper
}
