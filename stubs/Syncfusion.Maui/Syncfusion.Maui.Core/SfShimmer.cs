// Stand-in for Syncfusion.Maui.Core's SfShimmer and ShimmerView (namespace Syncfusion.Maui.Shimmer):
// looks only; the shimmer shows its CustomView as a real child, nothing is drawn or animated.
namespace Syncfusion.Maui.Shimmer;

public class SfShimmer : ContentView
{
    public static readonly BindableProperty CustomViewProperty =
        BindableProperty.Create(nameof(CustomView), typeof(View), typeof(SfShimmer), null,
            propertyChanged: (b, o, n) => ((SfShimmer)b).Content = (View)n);

    public static readonly BindableProperty FillProperty =
        BindableProperty.Create(nameof(Fill), typeof(Brush), typeof(SfShimmer), null);

    public static readonly BindableProperty WaveColorProperty =
        BindableProperty.Create(nameof(WaveColor), typeof(Color), typeof(SfShimmer), null);

    public View CustomView
    {
        get => (View)GetValue(CustomViewProperty);
        set => SetValue(CustomViewProperty, value);
    }

    public Brush Fill
    {
        get => (Brush)GetValue(FillProperty);
        set => SetValue(FillProperty, value);
    }

    public Color WaveColor
    {
        get => (Color)GetValue(WaveColorProperty);
        set => SetValue(WaveColorProperty, value);
    }
}

public class ShimmerView : View
{
}
