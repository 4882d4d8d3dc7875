/*
 * Builds a popup header template: a centered, word-wrapped label with localized text and a
 * resource-driven font size.
 */
using QuabeTo.Apps.Investor.ViewModels;

namespace QuabeTo.Apps.Investor.Views;

public partial class SecurityPage : ContentPage
{
    private DataTemplate CreatePopupHeaderTemplate()
    {
        // The lambda runs per inflation, so each header gets its own grid and label.
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                Margin = new Thickness(10, 0, 10, 0)
            };

            var titleLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Colors.WhiteSmoke
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[LoginPage_00208]", BindingMode.OneWay));
            // A dynamic resource, unlike a static value, follows later changes to
            // PopUpTitleFontSize.
            titleLabel.SetDynamicResource(Label.FontSizeProperty, "PopUpTitleFontSize");

            grid.Children.Add(titleLabel);
            return grid;
        });
    }
}
