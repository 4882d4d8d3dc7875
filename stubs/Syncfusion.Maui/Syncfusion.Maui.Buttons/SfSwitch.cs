// Stand-in for Syncfusion.Maui.Buttons' SfSwitch: IsOn (two-way) holds the state; every change, from
// code, a binding or a test, raises StateChanged after IsOn holds the new value.
namespace Syncfusion.Maui.Buttons;

public class SfSwitch : View
{
    public static readonly BindableProperty IsOnProperty =
        BindableProperty.Create(nameof(IsOn), typeof(bool?), typeof(SfSwitch), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfSwitch)b).StateChanged?.Invoke(b, new SwitchStateChangedEventArgs()));

    public event EventHandler<SwitchStateChangedEventArgs> StateChanged;

    public bool? IsOn
    {
        get => (bool?)GetValue(IsOnProperty);
        set => SetValue(IsOnProperty, value);
    }
}

public class SwitchStateChangedEventArgs : EventArgs
{
}
