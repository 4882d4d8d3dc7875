// Stand-in for Syncfusion.Maui.Inputs' SfComboBox: the drop-down is not drawn; SelectedItem (two-way)
// holds the choice, and every change, from code, a binding or a test, raises SelectionChanged after
// SelectedItem holds the new value.
using System.Collections;

namespace Syncfusion.Maui.Inputs;

public class SfComboBox : View
{
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfComboBox), null);

    public static readonly BindableProperty SelectedItemProperty =
        BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfComboBox)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs { NewValue = n }));

    public static readonly BindableProperty DisplayMemberPathProperty =
        BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfComboBox), string.Empty);

    public static readonly BindableProperty PlaceholderProperty =
        BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(SfComboBox), string.Empty);

    public static readonly BindableProperty IsEditableProperty =
        BindableProperty.Create(nameof(IsEditable), typeof(bool), typeof(SfComboBox), false);

    public static readonly BindableProperty TextSearchModeProperty =
        BindableProperty.Create(nameof(TextSearchMode), typeof(ComboBoxTextSearchMode), typeof(SfComboBox), ComboBoxTextSearchMode.StartsWith);

    public static readonly BindableProperty SelectionModeProperty =
        BindableProperty.Create(nameof(SelectionMode), typeof(ComboBoxSelectionMode), typeof(SfComboBox), ComboBoxSelectionMode.Single);

    public static readonly BindableProperty IsClearButtonVisibleProperty =
        BindableProperty.Create(nameof(IsClearButtonVisible), typeof(bool), typeof(SfComboBox), false);

    public static readonly BindableProperty DropDownItemHeightProperty =
        BindableProperty.Create(nameof(DropDownItemHeight), typeof(double), typeof(SfComboBox), 0d);

    public static readonly BindableProperty ItemTemplateProperty =
        BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfComboBox), null);

    public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public object SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    public string DisplayMemberPath
    {
        get => (string)GetValue(DisplayMemberPathProperty);
        set => SetValue(DisplayMemberPathProperty, value);
    }

    public string Placeholder
    {
        get => (string)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    public bool IsEditable
    {
        get => (bool)GetValue(IsEditableProperty);
        set => SetValue(IsEditableProperty, value);
    }

    public ComboBoxTextSearchMode TextSearchMode
    {
        get => (ComboBoxTextSearchMode)GetValue(TextSearchModeProperty);
        set => SetValue(TextSearchModeProperty, value);
    }

    public ComboBoxSelectionMode SelectionMode
    {
        get => (ComboBoxSelectionMode)GetValue(SelectionModeProperty);
        set => SetValue(SelectionModeProperty, value);
    }

    public bool IsClearButtonVisible
    {
        get => (bool)GetValue(IsClearButtonVisibleProperty);
        set => SetValue(IsClearButtonVisibleProperty, value);
    }

    public double DropDownItemHeight
    {
        get => (double)GetValue(DropDownItemHeightProperty);
        set => SetValue(DropDownItemHeightProperty, value);
    }

    public DataTemplate ItemTemplate
    {
        get => (DataTemplate)GetValue(ItemTemplateProperty);
        set => SetValue(ItemTemplateProperty, value);
    }
}

/// <summary>
/// This enum and ComboBoxSelectionMode hold one value each, while Syncfusion's also have Contains
/// and Multiple, so markup that names those does not parse here.
/// </summary>
public enum ComboBoxTextSearchMode
{
    StartsWith
}

public enum ComboBoxSelectionMode
{
    Single
}

/// <summary>
/// Carries only NewValue, the SelectedItem just set. Syncfusion's arguments report AddedItems and
/// RemovedItems instead, so handlers written against those do not compile here.
/// </summary>
public class SelectionChangedEventArgs : EventArgs
{
    public object NewValue { get; init; }
}
