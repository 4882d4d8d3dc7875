/*
 * Exposes an office Address and a BorderColor as bindable properties, both one-way from the page.
 * The constructor makes the control the binding context of its own content, so the views built by
 * InitializeComponent read these two values instead of the page's view model.
 */
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.Views.Controls;

/// <summary>
/// One office of the company, as the About us page lists them.
/// </summary>
public partial class CorpOfficeViewControl : ContentView
{
    public static readonly BindableProperty AddressProperty =
        BindableProperty.Create(
            propertyName: "Address",
            returnType: typeof(AddressModel),
            declaringType: typeof(CorpOfficeViewControl),
            defaultValue: null);

    public AddressModel Address
    {
        get => (AddressModel)GetValue(AddressProperty);
        set => SetValue(AddressProperty, value);
    }

    /// <summary>
    /// Gray unless the page supplies a color.
    /// </summary>
    public static readonly BindableProperty BorderColorProperty =
        BindableProperty.Create(
            propertyName: "BorderColor",
            returnType: typeof(Color),
            declaringType: typeof(CorpOfficeViewControl),
            defaultValue: Colors.Gray);

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }

    public CorpOfficeViewControl()
    {
        InitializeComponent();
        Content.BindingContext = this;
    }
}
