// Stand-in for Syncfusion.Maui.Buttons' SfButton: a MAUI Button (through ButtonBase), so Clicked
// is raised with the SfButton as sender and SendClicked() presses it; adds the looks the app sets.
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Buttons;

public class SfButton : ButtonBase
{
    /// <summary>
    /// These four properties only hold their values in this stub; nothing is drawn from them,
    /// whereas Syncfusion's SfButton renders them.
    /// </summary>
    public static readonly BindableProperty ImageAlignmentProperty =
        BindableProperty.Create(nameof(ImageAlignment), typeof(Alignment), typeof(SfButton), Alignment.Start);

    public static readonly BindableProperty ImageSizeProperty =
        BindableProperty.Create(nameof(ImageSize), typeof(double), typeof(SfButton), 0d);

    public static readonly BindableProperty StrokeProperty =
        BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(SfButton), null);

    public static readonly BindableProperty StrokeThicknessProperty =
        BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(SfButton), 0d);

    public Alignment ImageAlignment
    {
        get => (Alignment)GetValue(ImageAlignmentProperty);
        set => SetValue(ImageAlignmentProperty, value);
    }

    public double ImageSize
    {
        get => (double)GetValue(ImageSizeProperty);
        set => SetValue(ImageSizeProperty, value);
    }

    public Brush Stroke
    {
        get => (Brush)GetValue(StrokeProperty);
        set => SetValue(StrokeProperty, value);
    }

    public double StrokeThickness
    {
        get => (double)GetValue(StrokeThicknessProperty);
        set => SetValue(StrokeThicknessProperty, value);
    }
}
