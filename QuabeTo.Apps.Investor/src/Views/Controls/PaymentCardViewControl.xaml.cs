/*
 * A reusable view that shows one payment card. Bindable properties carry the card data, the border
 * color, and whether each check image and the edit button is shown. The inner content binds to the
 * control itself, so its XAML reads these properties directly. A tap on the edit button is passed
 * on through EditButtonClicked so the host page can handle it. Caption text comes from the
 * localization manager.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class PaymentCardViewControl : ContentView
{
    /// <summary>
    /// All five properties are one-way. DataItem starts as null, BorderColor starts as gray, and
    /// the three visibility flags start as false, so nothing optional shows until the host sets it.
    /// </summary>
    public static readonly BindableProperty DataItemProperty = BindableProperty.Create(nameof(DataItem), typeof(PaymentCardModel), typeof(PaymentCardViewControl), null, BindingMode.OneWay);
    public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(PaymentCardViewControl), Colors.Gray, BindingMode.OneWay);
    public static readonly BindableProperty InactiveCheckImageVisibleProperty = BindableProperty.Create(nameof(InactiveCheckImageVisible), typeof(bool), typeof(PaymentCardViewControl), false, BindingMode.OneWay);
    public static readonly BindableProperty ActiveCheckImageVisibleProperty = BindableProperty.Create(nameof(ActiveCheckImageVisible), typeof(bool), typeof(PaymentCardViewControl), false, BindingMode.OneWay);
    public static readonly BindableProperty EditButtonVisibleProperty = BindableProperty.Create(nameof(EditButtonVisible), typeof(bool), typeof(PaymentCardViewControl), false, BindingMode.OneWay);

    /// <summary>
    /// Starting with an empty delegate means the Invoke in btnEdit_Clicked still works when nothing
    /// has subscribed.
    /// </summary>
    public event EventHandler EditButtonClicked = (e, a) => { };
    public PaymentCardViewControl()
    {
        InitializeComponent();

        // Only the inner Content's context points at this control, so its XAML can bind to
        // DataItem and the captions. The control's own BindingContext still comes from its parent,
        // so hosts can bind these properties. This must follow InitializeComponent, which creates
        // Content.
        Content.BindingContext = this;

    }

    public PaymentCardModel DataItem
    {
        get => (PaymentCardModel)GetValue(DataItemProperty);
        set => SetValue(DataItemProperty, value);
    }

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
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
    public bool EditButtonVisible
    {
        get => (bool)GetValue(EditButtonVisibleProperty);
        set => SetValue(EditButtonVisibleProperty, value);
    }
    /// <summary>
    /// Each getter looks up its key again on every read and raises no property change notification.
    /// </summary>
    public string NameOnCardCaption => LocalizationResourceManager.Instance["WalletPage_01517"].ToString();
    public string BillingaddressCaption => LocalizationResourceManager.Instance["WalletPage_01547"].ToString();
    public string ExpDateCaption => LocalizationResourceManager.Instance["WalletPage_01556"].ToString();

    private void btnEdit_Clicked(object sender, EventArgs e)
    {
        // The sender is this control, so subscribers never see the inner button.
        EditButtonClicked.Invoke(this, EventArgs.Empty);
    }
}
