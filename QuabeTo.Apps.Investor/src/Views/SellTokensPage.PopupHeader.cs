/*
 * Builds the popup header template for the sell-tokens page: a centered, wrapping label bound to a
 * localized title, with its font size taken from resources.
 */
namespace QuabeTo.Apps.Investor.Views;

/// <summary>
/// 出售代币页
/// </summary>
public partial class SellTokensPage : ContentPage
{
    public SellTokensPage()
    {
        InitializeComponent();
    }

    private DataTemplate CreatePopupHeaderTemplate()
    {
        // The factory runs once per instantiated header, so each header gets its own grid and
        // label.
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                Margin = new Thickness(0)
            };

            var titleLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Colors.WhiteSmoke
            };
            // The path resolves against the header's BindingContext, which must expose
            // LocalizationResourceManager with a string indexer.
            titleLabel.SetBinding(Label.TextProperty,
                new Binding("LocalizationResourceManager[SellTokensPage_04108]", BindingMode.OneWay));

            object fontSize;
            // Page resources win; application resources are consulted only when the page lacks the
            // key and Application.Current exists, otherwise the default size stays.
            if (Resources.TryGetValue("PopUpTitleFontSize", out fontSize)
                || (Application.Current != null && Application.Current.Resources.TryGetValue("PopUpTitleFontSize", out fontSize)))
            {
                // The resource must hold a double, since this unboxing cast fails on any other
                // type.
                titleLabel.FontSize = (double)fontSize;
            }

            grid.Children.Add(titleLabel);
            return grid;
        });
    }
}
