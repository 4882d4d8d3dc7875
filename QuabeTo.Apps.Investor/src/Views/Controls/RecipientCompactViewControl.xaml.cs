/*
 * A compact recipient row for .NET MAUI that exposes a combined name and email label, a country
 * icon file name and a right-arrow visibility flag as bindable properties, and raises ItemTapped
 * when it is tapped or swiped. The constructor sets the inner content's binding context to the
 * control itself, so the XAML binds to these properties while the host page keeps its own
 * BindingContext.
 */
using System.Runtime.CompilerServices;

namespace QuabeTo.Apps.Investor.Views.Controls;


public partial class RecipientCompactViewControl : ContentView
{
    public static readonly BindableProperty NameAndEmailLabelProperty
        = BindableProperty.Create(nameof(NameAndEmailLabel), typeof(string), typeof(RecipientCompactViewControl), default(string));

    public static readonly BindableProperty CountryIconFileNameProperty
        = BindableProperty.Create(nameof(CountryIconFileName), typeof(string), typeof(RecipientCompactViewControl), default(string));

    public static readonly BindableProperty RightArrowVisibleProperty
        = BindableProperty.Create(nameof(RightArrowVisible), typeof(bool), typeof(RecipientCompactViewControl), false, BindingMode.TwoWay);

    /// <summary>
    /// Starts with an empty delegate, so raising the event with no subscribers never throws a null
    /// reference.
    /// </summary>
    public event EventHandler ItemTapped = (e, a) => { };

    public RecipientCompactViewControl()
	{
		InitializeComponent();

        // Must come after InitializeComponent, because Content comes from the XAML that it loads.
        Content.BindingContext = this;
    }

    public string NameAndEmailLabel
    {
        get { return (string)GetValue(NameAndEmailLabelProperty); }
        set { SetValue(NameAndEmailLabelProperty, value); }
    }

    public string CountryIconFileName
    {
        get { return (string)GetValue(CountryIconFileNameProperty); }
        set { SetValue(CountryIconFileNameProperty, value); }
    }
    public bool RightArrowVisible
    {
        get { return (bool)GetValue(RightArrowVisibleProperty); }
        set { SetValue(RightArrowVisibleProperty, value); }
    }

    private void Control_Swiped(object sender, SwipedEventArgs e)
    {
        // A swipe in any direction is raised as a tap, and the swipe direction in e is ignored.
        ItemTapped(this, EventArgs.Empty);
    }

    private void Control_Tapped(object sender, EventArgs e)
    {
        ItemTapped(this, EventArgs.Empty);
    }
}
