// Stand-in for Syncfusion.Maui.Buttons' SfSegmentedControl, SfSegmentItem and SegmentTextStyle:
// SelectedIndex holds the chosen segment (null for none); every change, from code, a binding or a
// test, raises SelectionChanged after SelectedIndex holds the new value. Segments are not drawn.
using System.Collections;

namespace Syncfusion.Maui.Buttons;

public class SfSegmentedControl : View
{
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfSegmentedControl), null);

    public static readonly BindableProperty SelectedIndexProperty =
        BindableProperty.Create(nameof(SelectedIndex), typeof(int?), typeof(SfSegmentedControl), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfSegmentedControl)b).SelectionChanged?.Invoke(b,
                new SelectionChangedEventArgs { NewIndex = (int?)n ?? -1 }));

    public static readonly BindableProperty VisibleSegmentsCountProperty =
        BindableProperty.Create(nameof(VisibleSegmentsCount), typeof(int), typeof(SfSegmentedControl), 0);

    public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public int? SelectedIndex
    {
        get => (int?)GetValue(SelectedIndexProperty);
        set => SetValue(SelectedIndexProperty, value);
    }

    public int VisibleSegmentsCount
    {
        get => (int)GetValue(VisibleSegmentsCountProperty);
        set => SetValue(VisibleSegmentsCountProperty, value);
    }
}

public class SelectionChangedEventArgs : EventArgs
{
    /// <summary>The index now selected, -1 for none.</summary>
    public int NewIndex { get; init; }
}

public class SfSegmentItem
{
    public string Text { get; set; }
    public SegmentTextStyle TextStyle { get; set; }
}

public class SegmentTextStyle
{
    public double FontSize { get; set; }
    public string FontFamily { get; set; }
    public Color TextColor { get; set; }
}
