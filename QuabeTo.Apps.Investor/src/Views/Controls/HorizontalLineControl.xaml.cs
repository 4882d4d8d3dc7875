/*
 * A thin line view whose XAML binds to its own LineColor, which is gray unless set; the content's
 * BindingContext is the control, so that binding resolves.
 */
namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class HorizontalLineControl : ContentView
{
    public static readonly BindableProperty LineColorProperty = BindableProperty.Create("LineColor",
        typeof(Color), typeof(HorizontalLineControl), Colors.Gray);
    public Color LineColor
    {
        get => (Color)GetValue(LineColorProperty);
        set => SetValue(LineColorProperty, value);
    }

    public HorizontalLineControl()
    {
        InitializeComponent();
        Content.BindingContext = this;
    }
}
