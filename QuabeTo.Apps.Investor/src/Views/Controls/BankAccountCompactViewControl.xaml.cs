/*
 * Shows a bank account in compact form: a label, a country icon and an optional right arrow. Each
 * value is a bindable property with a plain property wrapper around it. The inner content binds to
 * the control itself, and both tap and swipe gestures raise the single ItemTapped event.
 */
using Microsoft.Maui.Controls;
using System;

namespace QuabeTo.Apps.Investor.Views.Controls
{
    public partial class BankAccountCompactViewControl : ContentView
    {
        // --- Bindable properties ---

        /// <summary>
        /// Bank account label.
        /// </summary>
        public static readonly BindableProperty BankAccountLabelProperty =
            BindableProperty.Create(
                nameof(BankAccountLabel),
                typeof(string),
                typeof(BankAccountCompactViewControl),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Icon file name for the country.
        /// </summary>
        public static readonly BindableProperty CountryIconFileNameProperty =
            BindableProperty.Create(
                nameof(CountryIconFileName),
                typeof(string),
                typeof(PaymentCardCompactViewControl),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Shows the right arrow.
        /// </summary>
        public static readonly BindableProperty RightArrowVisibleProperty =
            BindableProperty.Create(
                nameof(RightArrowVisible),
                typeof(bool),
                typeof(AddressCompactViewControl),
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay);

        // --- CLR wrappers ---

        public string BankAccountLabel
        {
            // The value comes from the bindable property store, so bindings and styles set on
            // BankAccountLabelProperty show up here, and it is null when nothing is set.
            get => (string)GetValue(BankAccountLabelProperty);
            set => SetValue(BankAccountLabelProperty, value);
        }

        public string CountryIconFileName
        {
            get => (string)GetValue(CountryIconFileNameProperty);
            set => SetValue(CountryIconFileNameProperty, value);
        }

        /// <summary>
        /// The default is false, and the binding mode is TwoWay, so a binding here can also write
        /// changes back to its source.
        /// </summary>
        public bool RightArrowVisible
        {
            get => (bool)GetValue(RightArrowVisibleProperty);
            set => SetValue(RightArrowVisibleProperty, value);
        }

        // --- Event ---
        public event EventHandler ItemTapped = (s, a) => { };

        // --- Ctor ---
        public BankAccountCompactViewControl()
        {
            // Content is built here from the XAML, so this call must come before the next line
            // uses Content.
            InitializeComponent();
            // The XAML bindings resolve against this control's own properties, while the control's
            // BindingContext stays free for the page's bindings.
            Content.BindingContext = this;
        }

        // --- Gestures ---
        private void Control_Swiped(object sender, SwipedEventArgs e)
            => ItemTapped?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Tap and swipe both raise ItemTapped with empty arguments, so handlers cannot tell which
        /// gesture fired.
        /// </summary>
        private void Control_Tapped(object sender, EventArgs e)
            => ItemTapped?.Invoke(this, EventArgs.Empty);
    }
}
