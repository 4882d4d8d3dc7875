/*
 * Shows an address model in a compact reusable view, with a right arrow, active and inactive check
 * images and a background color that a page sets through bindable properties. The constructor
 * makes the inner content bind to the control itself, so its XAML reads these properties while the
 * control's own BindingContext still comes from the parent. The swipe and tap handlers both raise
 * the same ItemTapped event.
 */
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class AddressCompactViewControl : ContentView
{
    public static readonly BindableProperty AddressProperty =
                                    BindableProperty.Create(nameof(Address),
                                             typeof(AddressModel),
                                             typeof(AddressCompactViewControl),
                                             default(AddressModel),
                                             propertyChanged: null);

    public static readonly BindableProperty RightArrowVisibleProperty = BindableProperty.Create(
                                    nameof(RightArrowVisible),
                                    typeof(bool),
                                    typeof(AddressCompactViewControl),
                                    false,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);


    public static readonly BindableProperty InactiveCheckImageVisibleProperty = BindableProperty.Create(
                                    nameof(InactiveCheckImageVisible),
                                    typeof(bool),
                                    typeof(AddressCompactViewControl),
                                    false,
                                    propertyChanged: null);

    public static readonly BindableProperty ActiveCheckImageVisibleProperty = BindableProperty.Create(
                                    nameof(ActiveCheckImageVisible),
                                    typeof(bool),
                                    typeof(AddressCompactViewControl),
                                    false,
                                    propertyChanged: null);


    /// <summary>
    /// Gray is used until a caller sets or binds a color.
    /// </summary>
    public static readonly BindableProperty BackGroundColorProperty = BindableProperty.Create(
                                    nameof(BackGroundColor),
                                    typeof(Color),
                                    typeof(AddressCompactViewControl),
                                    Colors.Gray,
                                    propertyChanged: null);

    /// <summary>
    /// Starts with an empty delegate, so raising the event needs no null check even with no
    /// subscribers.
    /// </summary>
    public event EventHandler ItemTapped = delegate { };

    public AddressCompactViewControl()
    {
        InitializeComponent();
        // Must follow InitializeComponent, which creates Content. Setting the context on Content
        // rather than on this leaves the control's inherited context alone, so bindings a page
        // puts on this control still resolve against the page's model.
        Content.BindingContext = this;
    }

    public AddressModel Address
    {
        get => (AddressModel)GetValue(AddressProperty);
        set => SetValue(AddressProperty, value);
    }

    public bool RightArrowVisible
    {
        get => (bool)GetValue(RightArrowVisibleProperty);
        set => SetValue(RightArrowVisibleProperty, value);
    }

    public bool InactiveCheckImageVisible
    {
        get => (bool)GetValue(InactiveCheckImageVisibleProperty);
        set => SetValue(InactiveCheckImageVisibleProperty, value);
    }

    public bool ActiveCheckImageVisible
    {
        get => (bool)GetValue(ActiveCheckImageVisibleProperty);
        set => SetValue(ActiveCheckImageVisibleProperty, value);
    }

    public Color BackGroundColor
    {
        get => (Color)GetValue(BackGroundColorProperty);
        set => SetValue(BackGroundColorProperty, value);
    }

    /// <summary>
    /// A swipe is reported the same way as a tap, so subscribers cannot tell the two gestures
    /// apart.
    /// </summary>
    private void Control_Swiped(object sender, SwipedEventArgs e)
    {
        ItemTapped(this, EventArgs.Empty);
    }

    private void Control_Tapped(object sender, EventArgs e)
    {
        ItemTapped(this, EventArgs.Empty);
    }

}
