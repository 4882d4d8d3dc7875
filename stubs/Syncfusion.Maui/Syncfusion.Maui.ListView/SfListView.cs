// Stand-in for Syncfusion.Maui.ListView's SfListView and its event arguments: nothing is drawn. Its
// children are the header view, one view per item (built from SelectedItemTemplate for the selected
// item when given, else from ItemTemplate; the item is its BindingContext), the start-swipe view of a
// swiped item, and the footer view; it follows ItemsSource replacement and INotifyCollectionChanged.
// No platform sends taps or swipes here, so TapItem and SwipeItem perform them.
using System.Collections;
using System.Collections.Specialized;

namespace Syncfusion.Maui.ListView;

public class SfListView : VerticalStackLayout
{
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

    public static readonly BindableProperty ItemTemplateProperty =
        BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).ShowItems());

    public static readonly BindableProperty SelectedItemTemplateProperty =
        BindableProperty.Create(nameof(SelectedItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).ShowItems());

    public static readonly BindableProperty StartSwipeTemplateProperty =
        BindableProperty.Create(nameof(StartSwipeTemplate), typeof(DataTemplate), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).ShowItems());

    public static readonly BindableProperty HeaderTemplateProperty =
        BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).ShowHeaderAndFooter());

    public static readonly BindableProperty FooterTemplateProperty =
        BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).ShowHeaderAndFooter());

    public static readonly BindableProperty SelectedItemProperty =
        BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfListView)b).OnSelectedItemChanged());

    public static readonly BindableProperty SelectionModeProperty =
        BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);

    public static readonly BindableProperty AllowSwipingProperty =
        BindableProperty.Create(nameof(AllowSwiping), typeof(bool), typeof(SfListView), false);

    public static readonly BindableProperty SelectionBackgroundProperty =
        BindableProperty.Create(nameof(SelectionBackground), typeof(Brush), typeof(SfListView), null);

    public static readonly BindableProperty ItemSizeProperty =
        BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 0d);

    public static readonly BindableProperty HeaderSizeProperty =
        BindableProperty.Create(nameof(HeaderSize), typeof(double), typeof(SfListView), 0d);

    public static readonly BindableProperty FooterSizeProperty =
        BindableProperty.Create(nameof(FooterSize), typeof(double), typeof(SfListView), 0d);

    public static readonly BindableProperty IsStickyHeaderProperty =
        BindableProperty.Create(nameof(IsStickyHeader), typeof(bool), typeof(SfListView), false);

    public static readonly BindableProperty IsStickyFooterProperty =
        BindableProperty.Create(nameof(IsStickyFooter), typeof(bool), typeof(SfListView), false);

    public static readonly BindableProperty StickyFooterPositionProperty =
        BindableProperty.Create(nameof(StickyFooterPosition), typeof(StickyFooterPosition), typeof(SfListView), StickyFooterPosition.Body);

    public static readonly BindableProperty ScrollBarVisibilityProperty =
        BindableProperty.Create(nameof(ScrollBarVisibility), typeof(ScrollBarVisibility), typeof(SfListView), ScrollBarVisibility.Default);

    View header;
    View footer;
    readonly List<View> itemViews = new List<View>();
    object swipedItem;

    public event EventHandler<ItemTappedEventArgs> ItemTapped;

    public event EventHandler<SwipeEndedEventArgs> SwipeEnded;

    public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public DataTemplate ItemTemplate
    {
        get => (DataTemplate)GetValue(ItemTemplateProperty);
        set => SetValue(ItemTemplateProperty, value);
    }

    public DataTemplate SelectedItemTemplate
    {
        get => (DataTemplate)GetValue(SelectedItemTemplateProperty);
        set => SetValue(SelectedItemTemplateProperty, value);
    }

    public DataTemplate StartSwipeTemplate
    {
        get => (DataTemplate)GetValue(StartSwipeTemplateProperty);
        set => SetValue(StartSwipeTemplateProperty, value);
    }

    public DataTemplate HeaderTemplate
    {
        get => (DataTemplate)GetValue(HeaderTemplateProperty);
        set => SetValue(HeaderTemplateProperty, value);
    }

    public DataTemplate FooterTemplate
    {
        get => (DataTemplate)GetValue(FooterTemplateProperty);
        set => SetValue(FooterTemplateProperty, value);
    }

    public object SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    public SelectionMode SelectionMode
    {
        get => (SelectionMode)GetValue(SelectionModeProperty);
        set => SetValue(SelectionModeProperty, value);
    }

    public bool AllowSwiping
    {
        get => (bool)GetValue(AllowSwipingProperty);
        set => SetValue(AllowSwipingProperty, value);
    }

    public Brush SelectionBackground
    {
        get => (Brush)GetValue(SelectionBackgroundProperty);
        set => SetValue(SelectionBackgroundProperty, value);
    }

    public double ItemSize
    {
        get => (double)GetValue(ItemSizeProperty);
        set => SetValue(ItemSizeProperty, value);
    }

    public double HeaderSize
    {
        get => (double)GetValue(HeaderSizeProperty);
        set => SetValue(HeaderSizeProperty, value);
    }

    public double FooterSize
    {
        get => (double)GetValue(FooterSizeProperty);
        set => SetValue(FooterSizeProperty, value);
    }

    public bool IsStickyHeader
    {
        get => (bool)GetValue(IsStickyHeaderProperty);
        set => SetValue(IsStickyHeaderProperty, value);
    }

    public bool IsStickyFooter
    {
        get => (bool)GetValue(IsStickyFooterProperty);
        set => SetValue(IsStickyFooterProperty, value);
    }

    public StickyFooterPosition StickyFooterPosition
    {
        get => (StickyFooterPosition)GetValue(StickyFooterPositionProperty);
        set => SetValue(StickyFooterPositionProperty, value);
    }

    public ScrollBarVisibility ScrollBarVisibility
    {
        get => (ScrollBarVisibility)GetValue(ScrollBarVisibilityProperty);
        set => SetValue(ScrollBarVisibilityProperty, value);
    }

    /// <summary>The user taps the item: raises ItemTapped, then selects the item unless SelectionMode is None.</summary>
    public void TapItem(object item)
    {
        ItemTapped?.Invoke(this, new ItemTappedEventArgs { DataItem = item });
        if (SelectionMode == SelectionMode.None || Equals(SelectedItem, item))
            return;
        SelectedItem = item;
        SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs { AddedItems = new List<object> { item } });
    }

    /// <summary>The user swipes the item from its start (when AllowSwiping): shows its start-swipe view and raises SwipeEnded.</summary>
    public void SwipeItem(object item)
    {
        if (!AllowSwiping)
            return;
        swipedItem = item;
        ShowItems();
        SwipeEnded?.Invoke(this, new SwipeEndedEventArgs { DataItem = item });
    }

    /// <summary>Closes the swiped item's start-swipe view.</summary>
    public void ResetSwipeItem(bool animate)
    {
        // animate is ignored. The start-swipe view is dropped from the children at once, with no
        // slide back.
        swipedItem = null;
        ShowItems();
    }

    /// <summary>Nothing is drawn here, so there is no viewport to bring the item into.</summary>
    public void ScrollTo(int index, bool animate)
    {
    }

    void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
    {
        if (oldItems is INotifyCollectionChanged oldNotifier)
            oldNotifier.CollectionChanged -= OnCollectionChanged;
        if (newItems is INotifyCollectionChanged newNotifier)
            newNotifier.CollectionChanged += OnCollectionChanged;
        ShowItems();
    }

    void OnSelectedItemChanged()
    {
        if (SelectedItemTemplate != null)
            ShowItems();
    }

    void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowItems();

    void ShowHeaderAndFooter()
    {
        header = Build(HeaderTemplate);
        footer = Build(FooterTemplate);
        ShowChildren();
    }

    void ShowItems()
    {
        // Every item's view is built afresh on each call, with no reuse or virtualization as in
        // Syncfusion's list. Views and any state they hold are replaced whenever the source, a
        // template, the selection or a swipe changes.
        itemViews.Clear();
        foreach (var item in ItemsSource ?? Array.Empty<object>())
        {
            var template = SelectedItemTemplate != null && Equals(item, SelectedItem) ? SelectedItemTemplate : ItemTemplate;
            AddItemView(template, item);
            if (Equals(item, swipedItem))
                AddItemView(StartSwipeTemplate, item);
        }
        ShowChildren();
    }

    void AddItemView(DataTemplate template, object item)
    {
        var view = Build(template);
        if (view == null)
            return;
        view.BindingContext = item;
        itemViews.Add(view);
    }

    void ShowChildren()
    {
        Children.Clear();
        foreach (var view in itemViews.Prepend(header).Append(footer).Where(v => v != null))
            Children.Add(view);
    }

    static View Build(DataTemplate template)
    {
        var content = template?.CreateContent();
        return content is ViewCell cell ? cell.View : content as View;
    }
}

/// <summary>
/// Only None and Single exist here. Syncfusion's SelectionMode also has SingleDeselect and
/// Multiple, so markup that names those does not parse.
/// </summary>
public enum SelectionMode
{
    None,
    Single
}

public enum StickyFooterPosition
{
    Body
}

/// <summary>
/// Only DataItem is set here. Syncfusion's tap arguments also carry the item type and the tap
/// position.
/// </summary>
public class ItemTappedEventArgs : EventArgs
{
    public object DataItem { get; init; }
}

/// <summary>
/// Only DataItem exists here. Syncfusion's swipe arguments also give the swipe direction and
/// offset.
/// </summary>
public class SwipeEndedEventArgs : EventArgs
{
    public object DataItem { get; init; }
}

/// <summary>
/// Only AddedItems is carried, and TapItem fills it with the one tapped item. Syncfusion's
/// arguments also give RemovedItems.
/// </summary>
public class ItemSelectionChangedEventArgs : EventArgs
{
    public IList<object> AddedItems { get; init; }
}
