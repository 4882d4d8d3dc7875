/*
 * A reusable view that shows a crypto type image and label, a wallet address and an optional right
 * arrow, each supplied through a bindable property. The inner content binds to the control itself,
 * so a page can bind those properties to its own view model. A tap or a swipe on the control
 * raises the same ItemTapped event.
 */
using System.Collections.Concurrent;

namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class CryptoWalletCompactViewControl : ContentView
{
    /// <summary>
    /// Starting with an empty delegate lets the handlers below invoke the event directly without a
    /// null check, even when nobody has subscribed.
    /// </summary>
    public event EventHandler ItemTapped = delegate { };


    public CryptoWalletCompactViewControl()
    {
        InitializeComponent();
        // Only the inner content gets this control as its binding context, so its XAML binds to
        // the properties below. The control's own BindingContext stays inherited from the parent
        // page.
        Content.BindingContext = this;
    }
    /// <summary>
    /// The CLR wrappers go through GetValue and SetValue, so bindings, styles and code all read and
    /// write the same stored value.
    /// </summary>
    public string CryptoTypeImageFile
    {
        get { return (string) GetValue(CryptoTypeImageFileProperty); }
        set { SetValue(CryptoTypeImageFileProperty, value); }
    }
    public string CryptoTypeDisplayLabel
    {
        get { return (string) GetValue(CryptoTypeDisplayLabelProperty); }
        set { SetValue(CryptoTypeDisplayLabelProperty, value); }
    }
    public string WalletAddressDisplayLabel
    {
        get { return (string) GetValue(WalletAddressDisplayLabelProperty); }
        set { SetValue(WalletAddressDisplayLabelProperty, value); }
    }
    public bool RightArrowVisible
    {
        get { return (bool) GetValue(RightArrowVisibleProperty); }
        set { SetValue(RightArrowVisibleProperty, value); }
    }
    /// <summary>
    /// CryptoType Image file bindable property
    /// </summary>
    public static readonly BindableProperty CryptoTypeImageFileProperty = BindableProperty.Create(
                                                                                        nameof(CryptoTypeImageFile),
                                                                                        typeof(string),
                                                                                        typeof(CryptoWalletCompactViewControl), defaultBindingMode: BindingMode.TwoWay);
    /// <summary>
    /// CryptoType display label bindable property
    /// </summary>
    public static readonly BindableProperty CryptoTypeDisplayLabelProperty = BindableProperty.Create(
                                                                                        nameof(CryptoTypeDisplayLabel),
                                                                                        typeof(string),
                                                                                        typeof(CryptoWalletCompactViewControl), defaultBindingMode: BindingMode.TwoWay);
    /// <summary>
    /// WalletAddress bindable property
    /// </summary>
    public static readonly BindableProperty WalletAddressDisplayLabelProperty = BindableProperty.Create(
                                                                                        nameof(WalletAddressDisplayLabel),
                                                                                        typeof(string),
                                                                                        typeof(CryptoWalletCompactViewControl), defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// No binding mode is given, so the property uses the OneWay default. The false default keeps
    /// the arrow hidden until a consumer sets it.
    /// </summary>
    public static readonly BindableProperty RightArrowVisibleProperty = BindableProperty.Create(
                                                                                        nameof(RightArrowVisible),
                                                                                        typeof(bool),
                                                                                        typeof(AddressCompactViewControl), defaultValue: false);
    /// <summary>
    /// A swipe raises the same event as a tap, with EventArgs.Empty, so subscribers cannot tell the
    /// two gestures apart.
    /// </summary>
    private void Control_Swiped(object sender, SwipedEventArgs e)
    {
        ItemTapped(this, EventArgs.Empty);
    }
    
    /// <summary>
    /// The sender passed on is the control itself, not the gesture source.
    /// </summary>
    private void Control_Tapped(object sender, EventArgs e)
    {
        ItemTapped(this, EventArgs.Empty);
    }
}
