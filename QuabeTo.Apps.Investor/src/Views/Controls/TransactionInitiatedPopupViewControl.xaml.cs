namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class TransactionInitiatedPopupViewControl : ContentView
{
    /// <summary>
    /// Starts with an empty handler so the raise below needs no null check.
    /// </summary>
    public event EventHandler? Closing = (e, a) => { };

    public TransactionInitiatedPopupViewControl()
    {
        InitializeComponent();
        // Set on Content, not on this control, so the popup's XAML bindings resolve against this
        // control's properties while the control's own BindingContext stays free for the page's
        // bindings.
        Content.BindingContext = this;
    }

    /// <summary>
    /// the is popup open property
    /// </summary>
    public static readonly BindableProperty IsPopupOpenProperty = BindableProperty.Create(nameof(IsPopupOpen),
        typeof(bool),
        typeof(TransactionInitiatedPopupViewControl));

    /// <summary>
    /// the header title property
    /// </summary>
    public static readonly BindableProperty HeaderTitleProperty = BindableProperty.Create(
        nameof(HeaderTitle), typeof(string), typeof(GeneralSelectViewControl));

    /// <summary>
    /// the cancel properties
    /// </summary>
    public static readonly BindableProperty CloseButtonTextProperty = BindableProperty.Create(
        nameof(CloseButtonText), typeof(string), typeof(GeneralSelectViewControl));

    /// <summary>
    /// the main message text property
    /// </summary>
    public static readonly BindableProperty MainMessageTextProperty = BindableProperty.Create(
        nameof(MainMessageText), typeof(string), typeof(GeneralSelectViewControl));

    /// <summary>
    /// the select the is popup open property
    /// </summary>
    public bool IsPopupOpen
    {
        get => (bool)GetValue(IsPopupOpenProperty);
        set => SetValue(IsPopupOpenProperty, value);
    }

    /// <summary>
    /// the header title property
    /// </summary>
    public string HeaderTitle
    {
        get => (string)GetValue(HeaderTitleProperty);
        set => SetValue(HeaderTitleProperty, value);
    }

    /// <summary>
    /// the cancel properties
    /// </summary>
    public string CloseButtonText
    {
        get => (string)GetValue(CloseButtonTextProperty);
        set => SetValue(CloseButtonTextProperty, value);
    }

    /// <summary>
    /// the main message text property
    /// </summary>
    public string MainMessageText
    {
        get => (string)GetValue(MainMessageTextProperty);
        set => SetValue(MainMessageTextProperty, value);
    }

    /// <summary>
    /// Wired by name from the XAML Closing attribute, so a rename must be made there too.
    /// </summary>
    private void popupDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // The CancelEventArgs is not passed on, so subscribers cannot stop the popup closing.
        Closing(this, EventArgs.Empty);
    }
}
