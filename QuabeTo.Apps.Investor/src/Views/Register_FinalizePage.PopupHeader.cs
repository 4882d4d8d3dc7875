/*
 * Builds the popup header template for the registration finalize page: a centered, word-wrapped
 * title bound to a localized string, sized by a resource looked up on the page first and then
 * application-wide.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace QuabeTo.Apps.Investor.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class Register_FinalizePage : ContentPage
{
    private DataTemplate CreatePopupHeaderTemplate()
    {
        // The factory runs on each instantiation, so each header gets its own grid and label.
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                Margin = new Thickness(10, 0, 10, 0)
            };

            var titleLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = (double)FindResource("PopUpTitleFontSize"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Colors.WhiteSmoke
            };
            titleLabel.SetBinding(Label.TextProperty,
                new Binding("LocalizationResourceManager[RegisterPagesFinalizePage_00907]", BindingMode.OneWay));

            grid.Children.Add(titleLabel);
            return grid;
        });
    }

    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        // Page resources take precedence; a key missing from both dictionaries makes this indexer
        // throw.
        return Application.Current.Resources[key];
    }
}
