// Stand-in for Syncfusion.Maui.PullToRefresh's SfPullToRefresh: shows its PullableContent as its
// child; no platform sends the pull gesture here, so Pull() performs it: IsRefreshing becomes true and
// Refreshing is raised. The refresh indicator is not drawn.
namespace Syncfusion.Maui.PullToRefresh;

[ContentProperty(nameof(PullableContent))]
public class SfPullToRefresh : ContentView
{
    public static readonly BindableProperty PullableContentProperty =
        BindableProperty.Create(nameof(PullableContent), typeof(View), typeof(SfPullToRefresh), null,
            propertyChanged: (b, o, n) => ((SfPullToRefresh)b).Content = (View)n);

    public static readonly BindableProperty IsRefreshingProperty =
        BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(SfPullToRefresh), false, BindingMode.TwoWay);

    public static readonly BindableProperty TransitionModeProperty =
        BindableProperty.Create(nameof(TransitionMode), typeof(PullToRefreshTransitionType), typeof(SfPullToRefresh), PullToRefreshTransitionType.Push);

    /// <summary>
    /// The threshold, refresh-view size and progress properties are stored but read by nothing
    /// here, whereas the real control uses them to trigger and draw its refresh indicator.
    /// </summary>
    public static readonly BindableProperty PullingThresholdProperty =
        BindableProperty.Create(nameof(PullingThreshold), typeof(double), typeof(SfPullToRefresh), 0d);

    public static readonly BindableProperty RefreshViewHeightProperty =
        BindableProperty.Create(nameof(RefreshViewHeight), typeof(double), typeof(SfPullToRefresh), 0d);

    public static readonly BindableProperty RefreshViewWidthProperty =
        BindableProperty.Create(nameof(RefreshViewWidth), typeof(double), typeof(SfPullToRefresh), 0d);

    public static readonly BindableProperty RefreshViewThresholdProperty =
        BindableProperty.Create(nameof(RefreshViewThreshold), typeof(double), typeof(SfPullToRefresh), 0d);

    public static readonly BindableProperty ProgressColorProperty =
        BindableProperty.Create(nameof(ProgressColor), typeof(Color), typeof(SfPullToRefresh), null);

    public static readonly BindableProperty ProgressThicknessProperty =
        BindableProperty.Create(nameof(ProgressThickness), typeof(double), typeof(SfPullToRefresh), 0d);

    public event EventHandler<EventArgs> Refreshing;

    public View PullableContent
    {
        get => (View)GetValue(PullableContentProperty);
        set => SetValue(PullableContentProperty, value);
    }

    public bool IsRefreshing
    {
        get => (bool)GetValue(IsRefreshingProperty);
        set => SetValue(IsRefreshingProperty, value);
    }

    public PullToRefreshTransitionType TransitionMode
    {
        get => (PullToRefreshTransitionType)GetValue(TransitionModeProperty);
        set => SetValue(TransitionModeProperty, value);
    }

    public double PullingThreshold
    {
        get => (double)GetValue(PullingThresholdProperty);
        set => SetValue(PullingThresholdProperty, value);
    }

    public double RefreshViewHeight
    {
        get => (double)GetValue(RefreshViewHeightProperty);
        set => SetValue(RefreshViewHeightProperty, value);
    }

    public double RefreshViewWidth
    {
        get => (double)GetValue(RefreshViewWidthProperty);
        set => SetValue(RefreshViewWidthProperty, value);
    }

    public double RefreshViewThreshold
    {
        get => (double)GetValue(RefreshViewThresholdProperty);
        set => SetValue(RefreshViewThresholdProperty, value);
    }

    public Color ProgressColor
    {
        get => (Color)GetValue(ProgressColorProperty);
        set => SetValue(ProgressColorProperty, value);
    }

    public double ProgressThickness
    {
        get => (double)GetValue(ProgressThicknessProperty);
        set => SetValue(ProgressThicknessProperty, value);
    }

    /// <summary>The user pulls the content down past the threshold.</summary>
    public void Pull()
    {
        IsRefreshing = true;
        Refreshing?.Invoke(this, EventArgs.Empty);
    }
}

/// <summary>
/// Only Push exists here; the real enum also has SlideOnTop.
/// </summary>
public enum PullToRefreshTransitionType
{
    Push
}
