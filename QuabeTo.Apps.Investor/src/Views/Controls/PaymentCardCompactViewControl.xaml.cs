/*
 * A compact payment card view whose XAML content binds to its bindable properties: image file,
 * debit flag, display label and arrow visibility. Taps and swipes on it both raise one ItemTapped
 * event. The constructor points the inner content's binding context at the control itself.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using System;

namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class PaymentCardCompactViewControl : ContentView
{
    /// <summary>
    /// Starting with an empty delegate means Invoke in the handlers still works when nothing has
    /// subscribed.
    /// </summary>
    public event EventHandler ItemTapped = delegate { };
    public PaymentCardCompactViewControl()
    {
        InitializeComponent();

        // Only the inner content is bound to the control, so bindings a page sets on the control's
        // own properties still resolve against the page's context.
        this.Content.BindingContext = this;
    }

    public string CardImageFile
    {
        get { return (string)GetValue(CardImageFileProperty); }
        set { SetValue(CardImageFileProperty, value); }
    }
    /// <summary>
    /// TwoWay by default, so a value changed inside the control flows back to a bound source.
    /// </summary>
    public static readonly BindableProperty CardImageFileProperty =
       BindableProperty.Create(
          propertyName: "CardImageFile",
          returnType: typeof(string),
          declaringType: typeof(PaymentCardCompactViewControl),
          defaultValue: default(string),
          defaultBindingMode: BindingMode.TwoWay);


    public bool IsDebit
    {
        get { return (bool)GetValue(IsDebitProperty); }
        set { SetValue(IsDebitProperty, value); }
    }
    public static readonly BindableProperty IsDebitProperty =
       BindableProperty.Create(
          propertyName: "IsDebit",
          returnType: typeof(bool),
          declaringType: typeof(PaymentCardCompactViewControl),
          defaultValue: null,
          defaultBindingMode: BindingMode.TwoWay);

    public string CardDisplayLabel
    {
        get { return (string)GetValue(CardDisplayLabelProperty); }
        set { SetValue(CardDisplayLabelProperty, value); }
    }
    public static readonly BindableProperty CardDisplayLabelProperty =
       BindableProperty.Create(
          propertyName: "CardDisplayLabel",
          returnType: typeof(string),
          declaringType: typeof(PaymentCardCompactViewControl),
          defaultValue: default(string),
          defaultBindingMode: BindingMode.TwoWay);

    public bool RightArrowVisible
    {
        get { return (bool)GetValue(RightArrowVisibleProperty); }
        set { SetValue(RightArrowVisibleProperty, value); }
    }
    /// <summary>
    /// OneWay: visibility flows only from the source into the control.
    /// </summary>
    public static readonly BindableProperty RightArrowVisibleProperty =
        BindableProperty.Create(
        propertyName: "RightArrowVisible",
        returnType: typeof(bool),
        declaringType: typeof(AddressCompactViewControl),
        defaultValue: false,
        defaultBindingMode: BindingMode.OneWay);

    private void Control_Swiped(object sender, SwipedEventArgs e)
    {
        // A swipe raises the same event as a tap and passes no swipe details.
        this.ItemTapped.Invoke(this, EventArgs.Empty);
    }

    private void Control_Tapped(object sender, EventArgs e)
    {
        this.ItemTapped.Invoke(this, EventArgs.Empty);
    }
}
