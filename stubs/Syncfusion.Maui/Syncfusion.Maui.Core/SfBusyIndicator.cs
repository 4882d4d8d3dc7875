// Stand-in for Syncfusion.Maui.Core's SfBusyIndicator: nothing is drawn; while not running it is
// invisible and lets taps through to the views beneath it.
namespace Syncfusion.Maui.Core;

public class SfBusyIndicator : View
{
    public static readonly BindableProperty IsRunningProperty =
        BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(SfBusyIndicator), false,
            propertyChanged: (b, o, n) => ((SfBusyIndicator)b).ShowRunning((bool)n));

    public SfBusyIndicator()
    {
        ShowRunning(false);
    }

    public bool IsRunning
    {
        get => (bool)GetValue(IsRunningProperty);
        set => SetValue(IsRunningProperty, value);
    }

    void ShowRunning(bool running)
    {
        IsVisible = running;
        InputTransparent = !running;
    }
}
