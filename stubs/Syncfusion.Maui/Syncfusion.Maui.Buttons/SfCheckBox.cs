// Stand-in for Syncfusion.Maui.Buttons' SfCheckBox, SfRadioButton, SfRadioGroup and SfRadioGroupKey:
// IsChecked (two-way) holds the state and every change raises StateChanged after it holds the new
// value; checking a radio button unchecks the other radio buttons of its SfRadioGroup.
namespace Syncfusion.Maui.Buttons;

public class SfCheckBox : View
{
    public static readonly BindableProperty IsCheckedProperty =
        BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(SfCheckBox), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfCheckBox)b).OnStateChanged());

    public event EventHandler<StateChangedEventArgs> StateChanged;

    public bool? IsChecked
    {
        get => (bool?)GetValue(IsCheckedProperty);
        set => SetValue(IsCheckedProperty, value);
    }

    protected virtual void OnStateChanged()
    {
        StateChanged?.Invoke(this, new StateChangedEventArgs());
    }
}

public class StateChangedEventArgs : EventArgs
{
}

public class SfRadioButton : SfCheckBox
{
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(SfRadioButton), string.Empty);

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    protected override void OnStateChanged()
    {
        if (IsChecked == true && Parent is SfRadioGroup group)
        {
            foreach (var other in group.Children.OfType<SfRadioButton>().Where(b => b != this))
                other.IsChecked = false;
        }
        base.OnStateChanged();
    }
}

/// <summary>A stack of radio buttons of which one at most is checked.</summary>
public class SfRadioGroup : StackLayout
{
}

/// <summary>Names a group of radio buttons; the app only declares one as a resource.</summary>
public class SfRadioGroupKey
{
}
