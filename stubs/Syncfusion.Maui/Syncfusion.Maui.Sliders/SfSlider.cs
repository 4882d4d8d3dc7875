// Stand-in for Syncfusion.Maui.Sliders' SfSlider: nothing is drawn; Value (two-way) is where the
// thumb stands, so dragging is setting Value; the range, step and looks are kept as set.
namespace Syncfusion.Maui.Sliders;

public class SfSlider : View
{
    public static readonly BindableProperty MinimumProperty =
        BindableProperty.Create(nameof(Minimum), typeof(double), typeof(SfSlider), 0d);

    public static readonly BindableProperty MaximumProperty =
        BindableProperty.Create(nameof(Maximum), typeof(double), typeof(SfSlider), 1d);

    public static readonly BindableProperty IntervalProperty =
        BindableProperty.Create(nameof(Interval), typeof(double), typeof(SfSlider), 0d);

    /// <summary>
    /// Value is not clamped to Minimum and Maximum here, whereas the real slider keeps its value
    /// inside that range.
    /// </summary>
    public static readonly BindableProperty ValueProperty =
        BindableProperty.Create(nameof(Value), typeof(double), typeof(SfSlider), 0d, BindingMode.TwoWay);

    public static readonly BindableProperty ShowLabelsProperty =
        BindableProperty.Create(nameof(ShowLabels), typeof(bool), typeof(SfSlider), false);

    public static readonly BindableProperty ShowTicksProperty =
        BindableProperty.Create(nameof(ShowTicks), typeof(bool), typeof(SfSlider), false);

    public static readonly BindableProperty PaddingProperty =
        BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(SfSlider), default(Thickness));

    public double Minimum
    {
        get => (double)GetValue(MinimumProperty);
        set => SetValue(MinimumProperty, value);
    }

    public double Maximum
    {
        get => (double)GetValue(MaximumProperty);
        set => SetValue(MaximumProperty, value);
    }

    public double Interval
    {
        get => (double)GetValue(IntervalProperty);
        set => SetValue(IntervalProperty, value);
    }

    public double Value
    {
        get => (double)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public bool ShowLabels
    {
        get => (bool)GetValue(ShowLabelsProperty);
        set => SetValue(ShowLabelsProperty, value);
    }

    public bool ShowTicks
    {
        get => (bool)GetValue(ShowTicksProperty);
        set => SetValue(ShowTicksProperty, value);
    }

    public Thickness Padding
    {
        get => (Thickness)GetValue(PaddingProperty);
        set => SetValue(PaddingProperty, value);
    }
}
