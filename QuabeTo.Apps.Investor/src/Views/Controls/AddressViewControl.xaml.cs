/*
 * Displays an address model inside a MAUI ContentView, with bindable properties for the address,
 * border color, two check-image visibility flags and edit-button visibility. The constructor
 * points the inner content's bindings at the control itself. Taps on the edit button are forwarded
 * as a parameterless event to whoever hosts the control.
 */
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class AddressViewControl : ContentView
{
    // Add a new BindableProperty for the address
    public static readonly BindableProperty AddressProperty =
        BindableProperty.Create(
            propertyName: "Address",
            returnType: typeof(AddressModel),
            declaringType: typeof(AddressViewControl),
            defaultValue: null);  // Start with a null address

    // Property to allow external binding to this control
    public AddressModel Address
    {
        // Returns null until an address is bound, because the default value is null.
        get => (AddressModel)GetValue(AddressProperty);
        set => SetValue(AddressProperty, value);
    }


    /// <summary>
    /// Falls back to gray when no color is supplied.
    /// </summary>
    public static readonly BindableProperty BorderColorProperty =
     BindableProperty.Create(
         propertyName: "BorderColor",
         returnType: typeof(Color),
         declaringType: typeof(AddressViewControl),
         defaultValue: Colors.Gray);

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }

    // BindableProperty for InactiveCheckImageVisible
    public static readonly BindableProperty InactiveCheckImageVisibleProperty =
        BindableProperty.Create("InactiveCheckImageVisible", typeof(bool), typeof(AddressViewControl), false);

    // Property to access and modify InactiveCheckImageVisible
    public bool InactiveCheckImageVisible
    {
        get => (bool)GetValue(InactiveCheckImageVisibleProperty);
        set => SetValue(InactiveCheckImageVisibleProperty, value);
    }

    // BindableProperty for ActiveCheckImageVisible
    public static readonly BindableProperty ActiveCheckImageVisibleProperty =
        BindableProperty.Create("ActiveCheckImageVisible", typeof(bool), typeof(AddressViewControl), false);

    // Property to access and modify ActiveCheckImageVisible
    public bool ActiveCheckImageVisible
    {
        get => (bool)GetValue(ActiveCheckImageVisibleProperty);
        set => SetValue(ActiveCheckImageVisibleProperty, value);
    }

    public static readonly BindableProperty EditButtonVisibleProperty =
            BindableProperty.Create(nameof(EditButtonVisible),
            typeof(bool), typeof(AddressViewControl), false);

    public bool EditButtonVisible
    {
        get => (bool)GetValue(EditButtonVisibleProperty);
        set => SetValue(EditButtonVisibleProperty, value);
    }

    /// <summary>
    /// The empty delegate lets Invoke run without a null check when nothing has subscribed.
    /// </summary>
    public event EventHandler EditButtonClicked = delegate { };

    private void btnEdit_Clicked(object sender, EventArgs e)
    {
        // The sender is this control rather than the button, so subscribers can tell which address
        // control was tapped.
        EditButtonClicked.Invoke(this, EventArgs.Empty);
    }

    public AddressViewControl()
    {

        InitializeComponent();
        // Binding only the inner Content keeps the control's own BindingContext inherited from its
        // parent, so external bindings to Address still resolve there. This must run after
        // InitializeComponent, which creates Content.
        Content.BindingContext = this;
    }
}
