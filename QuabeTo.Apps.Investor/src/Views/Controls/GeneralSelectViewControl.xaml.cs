/*
 * A selectable row whose XAML content binds to the control itself, showing a caption and a gray or
 * error-red color. Error mode picks the color, and a tap or a swipe on the content raises the same
 * ItemTapped event.
 */
using Syncfusion.Maui.Core;
using static QuabeTo.Apps.Investor.Helpers.Utils;

namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class GeneralSelectViewControl : ContentView
{
    private static readonly Color NormalColor = FromHex("#808080");
    private static readonly Color ErrorColor = FromHex("#b00020");

    /// <summary>
    /// Starts with an empty handler, so it can be raised without a null check when nobody has
    /// subscribed.
    /// </summary>
    public event EventHandler ItemTapped = (_, _) => { };
    private Color _controlColorToUse = NormalColor;

    public GeneralSelectViewControl()
    {
        InitializeComponent();
        Content.BindingContext = this;
    }

    public Color ControlColor
    {
        get => _controlColorToUse;
        set
        {
            // Skips the change notification when the color is unchanged.
            if (value == _controlColorToUse) return;
            _controlColorToUse = value;
            OnPropertyChanged();
        }
    }

    public static readonly BindableProperty DisplayErrorModeProperty = BindableProperty.Create("DisplayErrorMode",
        typeof(bool), typeof(GeneralSelectViewControl), null, BindingMode.TwoWay);
    public bool DisplayErrorMode
    {
        get => (bool)GetValue(DisplayErrorModeProperty);
        set
        {
            // The color follows the flag only when this setter runs; a value applied through
            // SetValue, as bindings do, leaves ControlColor as it was.
            ControlColor = value == true ? ErrorColor : NormalColor;
            SetValue(DisplayErrorModeProperty, value);
        }
    }

    public static readonly BindableProperty CaptionTextProperty = BindableProperty.Create("CaptionText",
        typeof(string), typeof(GeneralSelectViewControl), null, BindingMode.TwoWay);
    public string CaptionText
    {
        get => (string)GetValue(CaptionTextProperty);
        set => SetValue(CaptionTextProperty, value);
    }

    private void Control_Swiped(object sender, SwipedEventArgs e)
    {
        ItemTapped(this, EventArgs.Empty);
    }

    private void Control_Tapped(object sender, EventArgs e)
    {
        ItemTapped(this, EventArgs.Empty);
    }
}
