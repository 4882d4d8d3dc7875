/*
 * Shows one crypto wallet model as a reusable view, exposing its border color, check-image
 * visibility and edit-button visibility as bindable properties and forwarding an edit tap through
 * the control's own event.
 */
using QuabeTo.Common.Entities.Models;


namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class CryptoWalletViewControl : ContentView
{ 

    /// <summary>
    /// Starting with an empty handler keeps the event from being null even before anyone
    /// subscribes.
    /// </summary>
    public event EventHandler EditButtonClicked = (e, a) => { };


    /// <summary>
    /// Defaults to null, so the view has no wallet to show until one is assigned or bound.
    /// </summary>
    public static readonly BindableProperty DataItemProperty =
        BindableProperty.Create(
            "DataItem",
            typeof(CryptoWalletModel),
            typeof(BankAccountViewControl),
            default(CryptoWalletModel),
            BindingMode.OneWay);

    public CryptoWalletModel DataItem
    {
        get{ return (CryptoWalletModel)GetValue(DataItemProperty); }
        set{ SetValue(DataItemProperty, value); }
    }


    /// <summary>
    /// Gray is used unless the page sets or binds another color.
    /// </summary>
    public static readonly BindableProperty BorderColorProperty =
        BindableProperty.Create(
            "BorderColor",
            typeof(Color),
            typeof(CryptoWalletViewControl),
            Colors.Gray,
            BindingMode.OneWay);

    public Color BorderColor
    {
        get { return (Color)GetValue(BorderColorProperty); }
        set { SetValue(BorderColorProperty, value); }
    }



    /// <summary>
    /// This and the active-image and edit-button flags all default to false.
    /// </summary>
    public static readonly BindableProperty InactiveCheckImageVisibleProperty =
        BindableProperty.Create(
           nameof(InactiveCheckImageVisible),
            typeof(bool),
            typeof(CryptoWalletViewControl),
            false); 

    public bool InactiveCheckImageVisible
    {
        get { return (bool)GetValue(InactiveCheckImageVisibleProperty); }
        set { SetValue(InactiveCheckImageVisibleProperty, value); }
    }

    public static readonly BindableProperty ActiveCheckImageVisibleProperty =
        BindableProperty.Create(
           nameof(ActiveCheckImageVisible),
            typeof(bool),
            typeof(CryptoWalletViewControl),
            false);

    public bool ActiveCheckImageVisible
    {
        get { return (bool)GetValue(ActiveCheckImageVisibleProperty); }
        set { SetValue(ActiveCheckImageVisibleProperty, value); }
    }

    public static readonly BindableProperty EditButtonVisibleProperty =
        BindableProperty.Create(
           nameof(EditButtonVisible),
            typeof(bool),
            typeof(PaymentCardViewControl),
            false);

    public bool EditButtonVisible
    {
        get { return (bool)GetValue(EditButtonVisibleProperty); }
        set { SetValue(EditButtonVisibleProperty, value); }
    }



    public CryptoWalletViewControl()
	{
		InitializeComponent();

        // Content exists only after InitializeComponent, so this must follow it; only the inner
        // content binds to the control, so bindings set on the control itself still resolve
        // against the page's context.
        Content.BindingContext = this;
    }

	private void btnEdit_Clicked(object sender, EventArgs e)
	{
        // The sender is the control rather than the button, and the args are empty, so a handler
        // needing the wallet reads the sender's DataItem.
        EditButtonClicked?.Invoke(this, EventArgs.Empty);

    }
}
