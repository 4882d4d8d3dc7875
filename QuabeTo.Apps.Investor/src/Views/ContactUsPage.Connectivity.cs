/*
 * Binds the page to its view model and sends the user to the no-connection popup page whenever
 * network access falls below full internet. The popup header template builds a grid holding a
 * localized, word-wrapped title. The title's font size is looked up in page resources first, then
 * in application resources.
 */
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Apps.Investor.ViewModels;

namespace QuabeTo.Apps.Investor.Views;

public partial class ContactUsPage : ContentPage
{
    public ContactUsPage(ContactUsPageViewModel viewmodel)
    {
        InitializeComponent();
        BindingContext = viewmodel;

        Connectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;
    }

    void Current_ConnectivityChanged(object? sender, ConnectivityChangedEventArgs e)
    {
        // Any state other than Internet, such as ConstrainedInternet or Local, triggers
        // navigation, and the navigation task is not awaited.
        if (e.NetworkAccess != NetworkAccess.Internet)
        {
            Shell.Current.GoToAsync("//NoConnectionPopupPage");
        }
    }

    DataTemplate CreatePopupHeaderTemplate()
    {
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                Margin = new Thickness(10, 0, 10, 0)
            };

            var title = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = (double)FindResource("PopUpTitleFontSize"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Colors.WhiteSmoke
            };
            title.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[SetupPage_01706]", BindingMode.OneWay));

            grid.Children.Add(title);
            return grid;
        });
    }

    object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        // If the key is missing from both dictionaries, the application indexer throws.
        return Application.Current!.Resources[key];
    }
}
