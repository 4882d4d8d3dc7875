/*
 * A reusable MAUI view that shows an InvestorTransferRecipientModel and exposes bindable
 * properties for its border colours, the visibility of its two check images and the visibility of
 * an edit button. The constructor points the root Border's bindings at the control itself. A click
 * on the edit button is re-raised as EditButtonClicked with the control as sender.
 */
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class RecipientViewControl : ContentView
{
	/// <summary>
	/// Defaults to null, so template bindings to the model's members show nothing until a recipient
	/// is set.
	/// </summary>
	public static readonly BindableProperty DataItemProperty =
	BindableProperty.Create(
		  nameof(DataItem),
		  typeof(InvestorTransferRecipientModel),
		  typeof(RecipientViewControl),
		  default(InvestorTransferRecipientModel),
		  BindingMode.TwoWay);

    /// <summary>
    /// Both colour properties default to gray until a caller binds or sets them.
    /// </summary>
    public static readonly BindableProperty BadgeBorderColorProperty =
                BindableProperty.Create(
                      nameof(BadgeBorderColor),
                     typeof(Color),
                      typeof(RecipientViewControl),
                      Colors.Gray,
                      BindingMode.TwoWay);

    public static readonly BindableProperty BorderColorProperty =
                BindableProperty.Create(
                      nameof(BorderColor),
                     typeof(Color),
                      typeof(RecipientViewControl),
                      Colors.Gray,
                      BindingMode.TwoWay);

    /// <summary>
    /// The code does not link the two check-image flags, so callers decide which image shows.
    /// </summary>
    public static readonly BindableProperty InactiveCheckImageVisibleProperty =
                BindableProperty.Create(
                      nameof(InactiveCheckImageVisible),
                     typeof(bool),
                      typeof(RecipientViewControl),
                      false,
                      BindingMode.TwoWay);

    public static readonly BindableProperty ActiveCheckImageVisibleProperty =
                BindableProperty.Create(
                      nameof(ActiveCheckImageVisible),
                     typeof(bool),
                      typeof(RecipientViewControl),
                      false,
                      BindingMode.TwoWay);

    public static readonly BindableProperty EditButtonVisibleProperty =
                BindableProperty.Create(
                      nameof(EditButtonVisible),
                     typeof(bool),
                      typeof(RecipientViewControl),
                      false,
                      BindingMode.TwoWay);


    /// <summary>
    /// Starting with an empty handler lets btnEdit_Clicked raise the event without a null check
    /// when nothing is subscribed.
    /// </summary>
    public event EventHandler EditButtonClicked = (e, a) => { };
    public RecipientViewControl()
	{
		InitializeComponent();
		((Border)Content).BindingContext = this;
    }
    public InvestorTransferRecipientModel DataItem
    {
        get => (InvestorTransferRecipientModel)GetValue(DataItemProperty);
        set => SetValue(DataItemProperty, value);
    }
    public Color BadgeBorderColor
    {
        get => (Color)GetValue(BadgeBorderColorProperty);
        set => SetValue(BadgeBorderColorProperty, value);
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
    void btnEdit_Clicked(object sender, EventArgs e)
    {
        // The control replaces the button as the sender and passes no event data.
        EditButtonClicked(this, EventArgs.Empty);
    }
}
