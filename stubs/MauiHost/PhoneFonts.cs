// Stand-in for the phone platform's named font sizes, which Device.GetNamedSize asks the
// DependencyService for (a platform registers its own); the sizes are Android's.
using Microsoft.Maui.Controls.Internals;

namespace MauiHost;

sealed class PhoneFontNamedSizes : IFontNamedSizeService
{
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small => 14,
        NamedSize.Medium => 17,
        NamedSize.Large => 22,
        NamedSize.Body => 16,
        NamedSize.Caption => 12,
        NamedSize.Header => 96,
        NamedSize.Title => 24,
        NamedSize.Subtitle => 16,
        _ => 14,
    };
}
