// Stand-in for Syncfusion.Maui.Core's SfTextInputLayout: holds its input view (Content) and, while
// ShowTrailingView is true, its TrailingView as real children; hint, helper and error texts are
// kept as properties (nothing is drawn).
namespace Syncfusion.Maui.Core;

[ContentProperty(nameof(Content))]
public class SfTextInputLayout : Grid
{
    public static readonly BindableProperty ContentProperty =
        BindableProperty.Create(nameof(Content), typeof(View), typeof(SfTextInputLayout), null,
            propertyChanged: (b, o, n) => ((SfTextInputLayout)b).ShowChildren());

    public static readonly BindableProperty TrailingViewProperty =
        BindableProperty.Create(nameof(TrailingView), typeof(View), typeof(SfTextInputLayout), null,
            propertyChanged: (b, o, n) => ((SfTextInputLayout)b).ShowChildren());

    public static readonly BindableProperty ShowTrailingViewProperty =
        BindableProperty.Create(nameof(ShowTrailingView), typeof(bool), typeof(SfTextInputLayout), false,
            propertyChanged: (b, o, n) => ((SfTextInputLayout)b).ShowChildren());

    public static readonly BindableProperty HintProperty =
        BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout), string.Empty);

    public static readonly BindableProperty HelperTextProperty =
        BindableProperty.Create(nameof(HelperText), typeof(string), typeof(SfTextInputLayout), string.Empty);

    public static readonly BindableProperty HasErrorProperty =
        BindableProperty.Create(nameof(HasError), typeof(bool), typeof(SfTextInputLayout), false);

    public static readonly BindableProperty ErrorTextProperty =
        BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(SfTextInputLayout), string.Empty);

    public static readonly BindableProperty ShowHelperTextProperty =
        BindableProperty.Create(nameof(ShowHelperText), typeof(bool), typeof(SfTextInputLayout), true);

    public static readonly BindableProperty ShowHintProperty =
        BindableProperty.Create(nameof(ShowHint), typeof(bool), typeof(SfTextInputLayout), true);

    public static readonly BindableProperty IsHintAlwaysFloatedProperty =
        BindableProperty.Create(nameof(IsHintAlwaysFloated), typeof(bool), typeof(SfTextInputLayout), false);

    public static readonly BindableProperty CharMaxLengthProperty =
        BindableProperty.Create(nameof(CharMaxLength), typeof(int), typeof(SfTextInputLayout), int.MaxValue);

    /// <summary>
    /// Only stored: no toggle icon is added and no entry's IsPassword is ever changed. Syncfusion's
    /// layout shows an eye icon that switches it.
    /// </summary>
    public static readonly BindableProperty EnablePasswordVisibilityToggleProperty =
        BindableProperty.Create(nameof(EnablePasswordVisibilityToggle), typeof(bool), typeof(SfTextInputLayout), false);

    public static readonly BindableProperty HintLabelStyleProperty =
        BindableProperty.Create(nameof(HintLabelStyle), typeof(LabelStyle), typeof(SfTextInputLayout), null);

    /// <summary>
    /// The default here is None. Syncfusion's default is Filled, a value this enum does not have.
    /// </summary>
    public static readonly BindableProperty ContainerTypeProperty =
        BindableProperty.Create(nameof(ContainerType), typeof(ContainerType), typeof(SfTextInputLayout), ContainerType.None);

    public static readonly BindableProperty OutlineCornerRadiusProperty =
        BindableProperty.Create(nameof(OutlineCornerRadius), typeof(double), typeof(SfTextInputLayout), 0d);

    public static readonly BindableProperty OutlineStrokeProperty =
        BindableProperty.Create(nameof(OutlineStroke), typeof(Color), typeof(SfTextInputLayout), null);

    public View Content
    {
        get => (View)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    public View TrailingView
    {
        get => (View)GetValue(TrailingViewProperty);
        set => SetValue(TrailingViewProperty, value);
    }

    public bool ShowTrailingView
    {
        get => (bool)GetValue(ShowTrailingViewProperty);
        set => SetValue(ShowTrailingViewProperty, value);
    }

    public string Hint
    {
        get => (string)GetValue(HintProperty);
        set => SetValue(HintProperty, value);
    }

    public string HelperText
    {
        get => (string)GetValue(HelperTextProperty);
        set => SetValue(HelperTextProperty, value);
    }

    public bool HasError
    {
        get => (bool)GetValue(HasErrorProperty);
        set => SetValue(HasErrorProperty, value);
    }

    public string ErrorText
    {
        get => (string)GetValue(ErrorTextProperty);
        set => SetValue(ErrorTextProperty, value);
    }

    public bool ShowHelperText
    {
        get => (bool)GetValue(ShowHelperTextProperty);
        set => SetValue(ShowHelperTextProperty, value);
    }

    public bool ShowHint
    {
        get => (bool)GetValue(ShowHintProperty);
        set => SetValue(ShowHintProperty, value);
    }

    public bool IsHintAlwaysFloated
    {
        get => (bool)GetValue(IsHintAlwaysFloatedProperty);
        set => SetValue(IsHintAlwaysFloatedProperty, value);
    }

    public int CharMaxLength
    {
        get => (int)GetValue(CharMaxLengthProperty);
        set => SetValue(CharMaxLengthProperty, value);
    }

    public bool EnablePasswordVisibilityToggle
    {
        get => (bool)GetValue(EnablePasswordVisibilityToggleProperty);
        set => SetValue(EnablePasswordVisibilityToggleProperty, value);
    }

    public LabelStyle HintLabelStyle
    {
        get => (LabelStyle)GetValue(HintLabelStyleProperty);
        set => SetValue(HintLabelStyleProperty, value);
    }

    public ContainerType ContainerType
    {
        get => (ContainerType)GetValue(ContainerTypeProperty);
        set => SetValue(ContainerTypeProperty, value);
    }

    public double OutlineCornerRadius
    {
        get => (double)GetValue(OutlineCornerRadiusProperty);
        set => SetValue(OutlineCornerRadiusProperty, value);
    }

    public Color OutlineStroke
    {
        get => (Color)GetValue(OutlineStrokeProperty);
        set => SetValue(OutlineStrokeProperty, value);
    }

    void ShowChildren()
    {
        Children.Clear();
        if (Content != null)
            Children.Add(Content);
        // Both children share the Grid's single cell, so the trailing view lies over the input
        // view. Syncfusion's layout places it beside the input.
        if (ShowTrailingView && TrailingView != null)
            Children.Add(TrailingView);
    }
}

public enum ContainerType
{
    None,
    Outlined
}

/// <summary>Text looks of a layout's label; usable as an object and as a markup extension.</summary>
public class LabelStyle : IMarkupExtension<LabelStyle>
{
    /// <summary>
    /// Only FontSize exists here. Syncfusion's LabelStyle also carries text color, font family and
    /// font attributes, so markup that sets those fails against this stub.
    /// </summary>
    public double FontSize { get; set; }

    public LabelStyle ProvideValue(IServiceProvider serviceProvider) => this;

    object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
}
