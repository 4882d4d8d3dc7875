// Stand-in for Syncfusion.Maui.Popup's SfPopup: nothing is drawn. Opening (Show() or IsOpen = true)
// builds the header, content and footer views from their templates and makes them the popup's
// children, so they inherit its BindingContext; with ShowFooter and no FooterTemplate the footer is
// a Button showing AcceptButtonText that closes the popup. Closing (Dismiss(), IsOpen = false or the
// accept button) raises Closing, which may cancel, then removes the views and raises Closed.
using System.ComponentModel;

namespace Syncfusion.Maui.Popup;

/// <summary>
/// FooterHeight and IsFullScreen are only stored here: the footer built on opening is not sized by
/// FooterHeight and nothing fills the screen, whereas the real popup applies both to its layout.
/// </summary>
public class SfPopup : ContentView
{
    public static readonly BindableProperty IsOpenProperty =
        BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopup), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfPopup)b).OnIsOpenChanged((bool)n),
            coerceValue: (b, v) => ((SfPopup)b).CoerceIsOpen((bool)v));

    public static readonly BindableProperty HeaderTemplateProperty =
        BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfPopup), null);

    public static readonly BindableProperty ContentTemplateProperty =
        BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(SfPopup), null);

    public static readonly BindableProperty FooterTemplateProperty =
        BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(SfPopup), null);

    public static readonly BindableProperty ShowFooterProperty =
        BindableProperty.Create(nameof(ShowFooter), typeof(bool), typeof(SfPopup), false);

    public static readonly BindableProperty AcceptButtonTextProperty =
        BindableProperty.Create(nameof(AcceptButtonText), typeof(string), typeof(SfPopup), "ACCEPT");

    public static readonly BindableProperty StaysOpenProperty =
        BindableProperty.Create(nameof(StaysOpen), typeof(bool), typeof(SfPopup), false);

    public static readonly BindableProperty IsFullScreenProperty =
        BindableProperty.Create(nameof(IsFullScreen), typeof(bool), typeof(SfPopup), false);

    public static readonly BindableProperty FooterHeightProperty =
        BindableProperty.Create(nameof(FooterHeight), typeof(double), typeof(SfPopup), 0d);

    public event EventHandler<CancelEventArgs> Closing;

    public event EventHandler Closed;

    public bool IsOpen
    {
        get => (bool)GetValue(IsOpenProperty);
        set => SetValue(IsOpenProperty, value);
    }

    public DataTemplate HeaderTemplate
    {
        get => (DataTemplate)GetValue(HeaderTemplateProperty);
        set => SetValue(HeaderTemplateProperty, value);
    }

    public DataTemplate ContentTemplate
    {
        get => (DataTemplate)GetValue(ContentTemplateProperty);
        set => SetValue(ContentTemplateProperty, value);
    }

    public DataTemplate FooterTemplate
    {
        get => (DataTemplate)GetValue(FooterTemplateProperty);
        set => SetValue(FooterTemplateProperty, value);
    }

    public bool ShowFooter
    {
        get => (bool)GetValue(ShowFooterProperty);
        set => SetValue(ShowFooterProperty, value);
    }

    public string AcceptButtonText
    {
        get => (string)GetValue(AcceptButtonTextProperty);
        set => SetValue(AcceptButtonTextProperty, value);
    }

    /// <summary>When false a tap outside the popup would close it; no such tap arrives here.</summary>
    public bool StaysOpen
    {
        get => (bool)GetValue(StaysOpenProperty);
        set => SetValue(StaysOpenProperty, value);
    }

    public bool IsFullScreen
    {
        get => (bool)GetValue(IsFullScreenProperty);
        set => SetValue(IsFullScreenProperty, value);
    }

    public double FooterHeight
    {
        get => (double)GetValue(FooterHeightProperty);
        set => SetValue(FooterHeightProperty, value);
    }

    public void Show() => IsOpen = true;

    public void Dismiss() => IsOpen = false;

    bool CoerceIsOpen(bool open)
    {
        if (open || !IsOpen)
            return open;
        var args = new CancelEventArgs();
        Closing?.Invoke(this, args);
        return args.Cancel;
    }

    void OnIsOpenChanged(bool open)
    {
        if (!open)
        {
            Content = null;
            Closed?.Invoke(this, EventArgs.Empty);
            return;
        }

        var views = new VerticalStackLayout();
        AddFrom(views, HeaderTemplate);
        AddFrom(views, ContentTemplate);
        if (ShowFooter)
        {
            if (FooterTemplate != null)
                AddFrom(views, FooterTemplate);
            else
                views.Children.Add(CreateAcceptFooter());
        }
        Content = views;
    }

    static void AddFrom(Layout views, DataTemplate template)
    {
        var content = template?.CreateContent();
        if (content is ViewCell cell)
            content = cell.View;
        if (content is View view)
            views.Children.Add(view);
    }

    View CreateAcceptFooter()
    {
        var accept = new Button();
        accept.SetBinding(Button.TextProperty, new Binding(nameof(AcceptButtonText), source: this));
        accept.Clicked += (s, e) => Dismiss();
        return accept;
    }
}
