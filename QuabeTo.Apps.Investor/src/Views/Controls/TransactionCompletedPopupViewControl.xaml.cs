/*
 * Shows a popup with bindable open state, header, message and close-button text, and passes the
 * inner popup's closing on as its own Closing event. The constructor binds the content to the
 * control itself, so the XAML reads these properties directly, while hosts set IsPopupOpen and
 * handle Closing.
 */
using Syncfusion.Maui.Popup;
using System.ComponentModel;

namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class TransactionCompletedPopupViewControl : ContentView
{
    /// <summary>
    /// An empty default handler lets the event be raised without a null check when nothing has
    /// subscribed.
    /// </summary>
    public event EventHandler Closing = (e, a) => { };

    // Is Popup Open
    public static readonly BindableProperty IsPopupOpenProperty = BindableProperty.Create(propertyName: nameof(IsPopupOpen), returnType: typeof(bool), declaringType: typeof(TransactionCompletedPopupViewControl));

    //Content Title
    public static readonly BindableProperty HeaderTitleProperty = BindableProperty.Create(propertyName: nameof(HeaderTitle), returnType: typeof(string), declaringType: typeof(GeneralSelectViewControl));

    // Result Text
    public static readonly BindableProperty MainMessageTextProperty = BindableProperty.Create(propertyName: nameof(MainMessageText), returnType: typeof(string), declaringType: typeof(GeneralSelectViewControl));

    //Close Button Text
    public static readonly BindableProperty CloseButtonTextProperty = BindableProperty.Create(propertyName: nameof(CloseButtonText), returnType: typeof(string), declaringType: typeof(GeneralSelectViewControl));

    public TransactionCompletedPopupViewControl()
    {
        this.InitializeComponent();
        // This must follow InitializeComponent, because Content only exists after it. Binding only
        // Content, not the control, leaves the control's inherited BindingContext free for
        // bindings set by hosts.
        this.Content.BindingContext = this;
    }

    //Is Popup Open
    public bool IsPopupOpen
    {
        get { return (bool)GetValue(IsPopupOpenProperty); }
        set { SetValue(IsPopupOpenProperty, value); }
    }

    // Alert Header Title
    public string HeaderTitle
    {
        get { return (string)GetValue(HeaderTitleProperty); }
        set { SetValue(HeaderTitleProperty, value); }
    }

    // Main Result Text
    public string MainMessageText
    {
        get { return (string)GetValue(MainMessageTextProperty); }
        set { SetValue(MainMessageTextProperty, value); }
    }

    // Close Button Text
    public string CloseButtonText
    {
        get { return (string)GetValue(CloseButtonTextProperty); }
        set { SetValue(CloseButtonTextProperty, value); }
    }

    //Closing
    private void popupDialog_Closing(object sender, CancelEventArgs e)
    {
        // Subscribers get plain EventArgs and cannot set Cancel, so they cannot stop the popup
        // from closing.
        this.Closing(this, EventArgs.Empty);
    }
}
