// Stand-in for Syncfusion.Maui.Core's ButtonBase, the base of SfButton: a MAUI Button, so Text,
// ImageSource, IsEnabled, Clicked and SendClicked() work as MAUI's do; adds what the app sets.
namespace Syncfusion.Maui.Core;

public class ButtonBase : Button
{
    public static readonly BindableProperty ShowIconProperty =
        BindableProperty.Create(nameof(ShowIcon), typeof(bool), typeof(ButtonBase), false);

    public static readonly BindableProperty HorizontalTextAlignmentProperty =
        BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(ButtonBase), TextAlignment.Center);

    public bool ShowIcon
    {
        get => (bool)GetValue(ShowIconProperty);
        set => SetValue(ShowIconProperty, value);
    }

    public TextAlignment HorizontalTextAlignment
    {
        get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
        set => SetValue(HorizontalTextAlignmentProperty, value);
    }
}

/// <summary>Where a button's image sits beside its text.</summary>
public enum Alignment
{
    Start,
    Center,
    End,
    Top
}
