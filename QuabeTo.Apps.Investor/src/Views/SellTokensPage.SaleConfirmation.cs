using QuabeTo.Apps.Investor.Resources.Localization;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Common.Entities;
using CommunityToolkit.Maui.Extensions;

namespace QuabeTo.Apps.Investor.Views;

#if LEFT_OUT
// A second XamlCompilation attribute of the class.
[XamlCompilation(XamlCompilationOptions.Compile)]
#endif
public partial class SellTokensPage : ContentPage
{
#if LEFT_OUT
// Repeat the main file's constructor and handlers with SellTokensPageVM and EnterPasswordPopup, found nowhere.
    public SellTokensPage(long _idInvestor)
	{
		InitializeComponent();

        BindingContext = new SellTokensPageVM(_idInvestor);
    }

    /// <summary>
    /// The button stays disabled while awaiting, so a second tap cannot start a second PopAsync.
    /// </summary>
    private async void btnCancelSale_Clicked(object sender, EventArgs e)
    {
        ((Button)sender).IsEnabled = false;
        await Navigation.PopAsync();
        ((Button)sender).IsEnabled = true;
    }

    private async void btnConfirmSale_Clicked(object sender, EventArgs e)
    {
        ((Button)sender).IsEnabled = false;
        var popup = new EnterPasswordPopup();
        // ShowPopupAsync returns whatever the popup closes with. A non-string result, such as null
        // when the popup is dismissed, skips both branches and only re-enables the button.
        var result = await this.ShowPopupAsync(popup);

        if (result is string _EnteredPassword)
        {
            // An empty entry shows an alert and keeps the page open. Any other non-empty entry
            // that fails the comparison below also keeps the page open, without an alert.
            if (string.IsNullOrEmpty(_EnteredPassword))
            {
                await DisplayAlert(AppResources.General_00148, AppResources.General_00132, "OK");
            }
            else if (_EnteredPassword == "check password")
            {
                await Navigation.PopAsync();
            }
        }

        ((Button)sender).IsEnabled = true;
    }
#endif

    /// <summary>
    /// Page resources are searched first, then the application's. Returns null if the key is absent
    /// or there is no current Application. Callers cast the result directly, so a missing
    /// "StandardFontSize" fails when it is unboxed to double.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        // Comparing with true turns a null Application.Current into a false result, which then
        // yields null.
        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }

    /// <summary>
    /// Builds the confirmation layout in code. Bindings are path strings, so they resolve against
    /// the BindingContext the view inherits once it is placed in this page.
    /// </summary>
    private View CreateSaleConfirmationView()
    {
        var layout = new StackLayout
        {
            Padding = new Thickness(0),
            Margin = new Thickness(0),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        var mainGrid = new Grid
        {
            Margin = new Thickness(10, 20, 10, 0),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Start,
            RowSpacing = 5
        };
        // The rows are the summary, the separator line and the buttons, in that order.
        mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

        // Summary: token, amount, description and fee
        var summaryGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.Center
        };
        Grid.SetRow(summaryGrid, 0);
        summaryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        summaryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        summaryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

        var tokenGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.Center
        };
        Grid.SetRow(tokenGrid, 0);
        Grid.SetColumn(tokenGrid, 0);
        Grid.SetColumnSpan(tokenGrid, 2);
        tokenGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        tokenGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

        var tokenIcon = new Image
        {
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            HeightRequest = 40,
            Margin = new Thickness(0, 0, 10, 0)
        };
        Grid.SetRow(tokenIcon, 0);
        Grid.SetColumn(tokenIcon, 0);
        Grid.SetColumnSpan(tokenIcon, 1);
        // This is a nested path. The icon stays empty while TokenTypeToSell is null.
        tokenIcon.SetBinding(Image.SourceProperty, new Binding("TokenTypeToSell.Icon"));
        tokenGrid.Children.Add(tokenIcon);

        var tokensLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center
        };
        Grid.SetRow(tokensLabel, 0);
        Grid.SetColumn(tokensLabel, 1);
        Grid.SetColumnSpan(tokensLabel, 1);
        tokensLabel.SetBinding(Label.TextProperty, new Binding("NumofTokensToSellLabel"));
        tokensLabel.Style = (Style)FindResource("MoneyLabelStyle");
        // A locally set FontAttributes takes precedence over the value from the style, whatever
        // order they are assigned in.
        tokensLabel.FontAttributes = FontAttributes.Bold;
        tokenGrid.Children.Add(tokensLabel);

        summaryGrid.Children.Add(tokenGrid);

        var descriptionLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center
        };
        Grid.SetRow(descriptionLabel, 1);
        // The text is looked up by key through the view model's LocalizationResourceManager
        // indexer. It is OneWay because the label never writes back.
        descriptionLabel.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[SellTokensPage_04117]", BindingMode.OneWay));
        descriptionLabel.Style = (Style)FindResource("NormalPageTexStyle");
        descriptionLabel.FontAttributes = FontAttributes.None;
        summaryGrid.Children.Add(descriptionLabel);

        var feeGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetRow(feeGrid, 2);
        // While IsThereTransactionFee is false, the fee grid is hidden and takes no space, so its
        // Auto row collapses to zero height.
        feeGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsThereTransactionFee"));
        feeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        feeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        feeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var feeIcon = new Image
        {
            HeightRequest = 30,
            Source = ImageSource.FromFile("service_fee.png"),
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(feeIcon, 0);
        Grid.SetColumn(feeIcon, 0);
        Grid.SetColumnSpan(feeIcon, 1);
        feeGrid.Children.Add(feeIcon);

        var feeLabel = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        Grid.SetRow(feeLabel, 0);
        Grid.SetColumn(feeLabel, 1);
        Grid.SetColumnSpan(feeLabel, 1);

        var feeText = new FormattedString();

        var feeCaptionSpan = new Span
        {
            FontSize = (double)FindResource("StandardFontSize"),
            FontAttributes = FontAttributes.None
        };
        feeCaptionSpan.SetBinding(Span.TextProperty, new Binding("LocalizationResourceManager[General_00128]", BindingMode.OneWay));
        feeText.Spans.Add(feeCaptionSpan);

        // The separator is a fixed literal and is not taken from the localized resources.
        var separatorSpan = new Span
        {
            Text = ":  ",
            FontSize = (double)FindResource("StandardFontSize")
        };
        feeText.Spans.Add(separatorSpan);

        // The fee value is bold and has a fixed color, while the caption uses the standard style.
        var feeValueSpan = new Span
        {
            FontSize = (double)FindResource("StandardFontSize"),
            TextColor = Color.FromArgb("#3183C4"),
            FontAttributes = FontAttributes.Bold
        };
        feeValueSpan.SetBinding(Span.TextProperty, new Binding("TransactionFeeLabel"));
        feeText.Spans.Add(feeValueSpan);

        feeLabel.FormattedText = feeText;
        feeGrid.Children.Add(feeLabel);

        summaryGrid.Children.Add(feeGrid);
        mainGrid.Children.Add(summaryGrid);

        var line = new HorizontalLineControl
        {
            Margin = new Thickness(0, 5, 0, 0)
        };
        Grid.SetRow(line, 1);
        mainGrid.Children.Add(line);

        // Buttons
        var buttonsLayout = new StackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Orientation = StackOrientation.Horizontal,
            Margin = new Thickness(0, 10, 0, 10),
            Padding = new Thickness(0)
        };
        Grid.SetRow(buttonsLayout, 2);

        var buttonsGrid = new Grid
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        buttonsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        // Equal star weights, 50 and 50, split the width 1:1 between Cancel and Confirm.
        buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
        buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

        var btnCancelSaleTokens = new Button
        {
            Margin = new Thickness(5, 5, 5, 5)
        };
        Grid.SetRow(btnCancelSaleTokens, 0);
        Grid.SetColumn(btnCancelSaleTokens, 0);
        btnCancelSaleTokens.SetBinding(Button.TextProperty, new Binding("LocalizationResourceManager[General_00112]", BindingMode.OneWay));
        btnCancelSaleTokens.Style = (Style)FindResource("SecondaryButtonStyle");
        // The same handlers serve these code-built buttons, and they rely on sender being a
        // Button.
        btnCancelSaleTokens.Clicked += btnCancelSale_Clicked;
        btnCancelSaleTokens.HorizontalOptions = LayoutOptions.FillAndExpand;
        btnCancelSaleTokens.IsEnabled = true;
        buttonsGrid.Children.Add(btnCancelSaleTokens);

        var btnConfirmSaleTokens = new Button
        {
            Margin = new Thickness(5, 5, 5, 5)
        };
        Grid.SetRow(btnConfirmSaleTokens, 0);
        Grid.SetColumn(btnConfirmSaleTokens, 1);
        btnConfirmSaleTokens.SetBinding(Button.TextProperty, new Binding("LocalizationResourceManager[General_00113]", BindingMode.OneWay));
        btnConfirmSaleTokens.Style = (Style)FindResource("MainButtonStyle");
        btnConfirmSaleTokens.ImageSource = ImageSource.FromFile("sell_token_yellow.png");
        btnConfirmSaleTokens.Clicked += btnConfirmSale_Clicked;
        btnConfirmSaleTokens.HorizontalOptions = LayoutOptions.FillAndExpand;
        btnConfirmSaleTokens.IsEnabled = true;
        buttonsGrid.Children.Add(btnConfirmSaleTokens);

        buttonsLayout.Children.Add(buttonsGrid);
        mainGrid.Children.Add(buttonsLayout);
        layout.Children.Add(mainGrid);

        return layout;
    }
}
