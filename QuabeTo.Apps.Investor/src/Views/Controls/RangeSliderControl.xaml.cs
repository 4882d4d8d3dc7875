/*
 * A MAUI content view that pairs a Syncfusion slider with minus and plus buttons. It exposes
 * bindable integer properties for the selected value, minimum, maximum, step and tick frequency,
 * plus an enabled flag. The constructor makes this instance the binding context of its own
 * content, so the inner XAML elements can bind to these properties. The button handlers step
 * SelectedValue by one within the inner slider's Minimum and Maximum.
 */
using System.Diagnostics.CodeAnalysis;
using Syncfusion.Maui.Sliders;

namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class RangeSliderControl : ContentView
{
    /// <summary>
    /// Two-way by default, so a value changed by the button handlers flows back to whatever source
    /// the consumer bound.
    /// </summary>
    public static readonly BindableProperty SelectedValueProperty =
        BindableProperty.Create(nameof(SelectedValue), typeof(int), typeof(RangeSliderControl), null, BindingMode.TwoWay);

    public static readonly BindableProperty SliderMinValueProperty =
        BindableProperty.Create(nameof(SliderMinValue), typeof(int), typeof(RangeSliderControl), null, BindingMode.TwoWay);

    public static readonly BindableProperty SliderMaxValueProperty =
        BindableProperty.Create(nameof(SliderMaxValue), typeof(int), typeof(RangeSliderControl), null, BindingMode.TwoWay);

    public static readonly BindableProperty SliderStepFrequencyProperty =
        BindableProperty.Create(nameof(SliderStepFrequency), typeof(int), typeof(RangeSliderControl), null, BindingMode.TwoWay);

    public static readonly BindableProperty SliderTickFrequencyProperty =
        BindableProperty.Create(nameof(SliderTickFrequency), typeof(int), typeof(RangeSliderControl), null, BindingMode.TwoWay);

    public static readonly BindableProperty IsControlEnabledProperty =
        BindableProperty.Create(nameof(IsControlEnabled), typeof(bool), typeof(RangeSliderControl), null, BindingMode.TwoWay);


    public RangeSliderControl()
    {
        InitializeComponent();
        // The context is set on Content rather than on the view itself. The consumer's binding
        // context on this control stays untouched, while the inner elements resolve their bindings
        // against this instance.
        Content.BindingContext = this;
        rangeSlider.Value = 0;
    }

    public int SelectedValue
    {
        get => (int)this.GetValue(SelectedValueProperty);
        set => SetValue(SelectedValueProperty, value);
    }

    public int SliderMinValue
    {
        get => (int)this.GetValue(SliderMinValueProperty);
        set => SetValue(SliderMinValueProperty, value);
    }

    public int SliderMaxValue
    {
        get => (int)this.GetValue(SliderMaxValueProperty);
        set => SetValue(SliderMaxValueProperty, value);
    }

    public int SliderStepFrequency
    {
        get => (int)this.GetValue(SliderStepFrequencyProperty);
        set => SetValue(SliderStepFrequencyProperty, value);
    }

    public int SliderTickFrequency
    {
        get => (int)this.GetValue(SliderTickFrequencyProperty);
        set => SetValue(SliderTickFrequencyProperty, value);
    }

    /// <summary>
    /// The getter also sets the button images: false selects the disabled icons and true the normal
    /// ones. The icons therefore change when the value is read, for example by a binding, not when
    /// it is set.
    /// </summary>
    public bool IsControlEnabled
    {
        get
        {
            var isEnabled = (bool)this.GetValue(IsControlEnabledProperty);
            if (isEnabled == false)              
            {
                minusButton.Source = "ic_minus_disabled.png";
                plusButton.Source = "ic_plus_disabled.png";
                return isEnabled;
            }
            minusButton.Source = "ic_minus.png";
            plusButton.Source = "ic_plus.png";
            return isEnabled;
        }
        set => SetValue(IsControlEnabledProperty, value);
    }

    private void minusButton_Clicked(object sender, EventArgs e)
    {
        // The bound is the inner slider's Minimum, not SliderMinValue. With Minimum 0, a value of
        // 3 becomes 2, and a value of 0 is left unchanged.
        if (SelectedValue > rangeSlider.Minimum)
        {
            SelectedValue = SelectedValue = SelectedValue - 1;
        }
    }

    private void plusButton_Clicked(object sender, EventArgs e)
    {
        // Mirrors the minus check: with Maximum 10, a value of 9 becomes 10, and later clicks
        // leave it at 10.
        if (SelectedValue < rangeSlider.Maximum)
        {
            SelectedValue = SelectedValue = SelectedValue + 1;
        }
    }
}
