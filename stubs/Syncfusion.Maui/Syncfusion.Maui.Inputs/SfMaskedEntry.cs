// Stand-in for Syncfusion.Maui.Inputs' SfMaskedEntry: a MAUI Entry whose Value (two-way) is the text
// typed; Text and Value are kept in step, so typing is setting either. The mask is kept, not applied.
namespace Syncfusion.Maui.Inputs;

public class SfMaskedEntry : Entry
{
    public static readonly BindableProperty ValueProperty =
        BindableProperty.Create(nameof(Value), typeof(string), typeof(SfMaskedEntry), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfMaskedEntry)b).Text = (string)n);

    public static readonly BindableProperty MaskProperty =
        BindableProperty.Create(nameof(Mask), typeof(string), typeof(SfMaskedEntry), string.Empty);

    public static readonly BindableProperty MaskTypeProperty =
        BindableProperty.Create(nameof(MaskType), typeof(MaskedEntryMaskType), typeof(SfMaskedEntry), MaskedEntryMaskType.Simple);

    public SfMaskedEntry()
    {
        TextChanged += (s, e) => Value = e.NewTextValue;
    }

    public string Value
    {
        get => (string)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public string Mask
    {
        get => (string)GetValue(MaskProperty);
        set => SetValue(MaskProperty, value);
    }

    public MaskedEntryMaskType MaskType
    {
        get => (MaskedEntryMaskType)GetValue(MaskTypeProperty);
        set => SetValue(MaskTypeProperty, value);
    }
}

public enum MaskedEntryMaskType
{
    Simple,
    RegEx
}
