using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using QuabeTo.Apps.Investor.Views;
#if LEFT_OUT
// Namespaces of the left-out tail below, found nowhere in this project.
using QuabeTo.Common.Entities.Constants;
using QuabeTo.ViewModels;
#endif
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.Popup;
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Apps.Investor.ViewModels;

namespace QuabeTo.Apps.Investor.Views;

public partial class TransferPage : ContentPage
{
    int pageStackSizeCopy;
	TransferPageViewModel? viewModel => BindingContext as TransferPageViewModel;

    SfPopup popUpConfirmTransfer;
    TransactionInitiatedPopupViewControl popUpTransactionInitiated;
    ScrollView mainScroll;
    Syncfusion.Maui.Buttons.SfSegmentedControl segmentedTransferType;
    GeneralSelectViewControl selectRecipentControl;
    RecipientCompactViewControl recipientViewControl;
    Grid TokenTransferFrame;
    SfComboBox cmbTokens;
    RangeSliderControl tokenRangeSlider;
    Grid FundsTransferFrame;
    RangeSliderControl fundsRangeSlider;
    TransactionLimitControl transactionLimitControl;
    Button btnCancel;
    Button btnContinue;
    Syncfusion.Maui.Core.SfBusyIndicator busyindicator;
    
    public TransferPage()
	{
		InitializeComponent();
		InitializePageLayout();
	}

    /// <summary>
    /// Builds the page; called after the XAML's InitializeComponent, whose confirmation panel
    /// (layout) it replaces as the page's content and which the confirmation popup then shows.
    /// </summary>
    private void InitializePageLayout()
    {
        Resources = new ResourceDictionary();
        Resources.Add("inverter", new InverseBoolConverter());
        Shell.SetNavBarIsVisible(this, true);
        this.SetBinding(TitleProperty, "Title");

        var rootGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

        var shimmerLayout = new StackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Start,
            Orientation = StackOrientation.Vertical
        };
        shimmerLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowBusyIndicator");
        shimmerLayout.Children.Add(new BusyIndicatorShimmerControl());
        rootGrid.Children.Add(shimmerLayout);

        var contentLayout = new StackLayout
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Orientation = StackOrientation.Vertical
        };
        contentLayout.SetBinding(VisualElement.IsVisibleProperty, InvertedBinding("ShowBusyIndicator"));

        var pageGrid = new Grid
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            }
        };

        var popupsLayout = new StackLayout();
        Grid.SetRow(popupsLayout, 0);

        popUpConfirmTransfer = new SfPopup
        {
            IsFullScreen = false,
            Style = FindResource<Style>("SfPopupStyle"),
            StaysOpen = true,
            HeaderTemplate = new DataTemplate(new ConfirmTransferHeaderTemplate { root = this }.LoadDataTemplate),
            ContentTemplate = new DataTemplate(new ConfirmTransferContentTemplate { root = this }.LoadDataTemplate)
        };
        popupsLayout.Children.Add(popUpConfirmTransfer);

        popUpTransactionInitiated = new TransactionInitiatedPopupViewControl();
        popUpTransactionInitiated.SetValue(TransactionInitiatedPopupViewControl.IsPopupOpenProperty, false);
        popUpTransactionInitiated.SetBinding(TransactionInitiatedPopupViewControl.HeaderTitleProperty, LocalizedBinding("TransferPage_04916"));
        popUpTransactionInitiated.SetBinding(TransactionInitiatedPopupViewControl.CloseButtonTextProperty, LocalizedBinding("General_00110"));
        popUpTransactionInitiated.SetBinding(TransactionInitiatedPopupViewControl.MainMessageTextProperty, LocalizedBinding("WalletPage_01559"));
        popUpTransactionInitiated.Closing += popUpTransactionInitiated_Closing;
        popupsLayout.Children.Add(popUpTransactionInitiated);
        pageGrid.Children.Add(popupsLayout);

        var mainFrame = new Frame { Style = FindResource<Style>("MainPageFrameStyle") };
        Grid.SetRow(mainFrame, 1);

        var scrollLayout = new StackLayout
        {
            Orientation = StackOrientation.Vertical,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.Center
        };

        var formGrid = new Grid
        {
            Padding = new Thickness(10),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            RowSpacing = 5,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(80)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            }
        };

        // Transfer type selection
        var segmentFrame = new Frame
        {
            Style = FindResource<Style>("MainPageFrameStyle"),
            Margin = new Thickness(5, 5, 5, 0)
        };
        Grid.SetRow(segmentFrame, 0);
        var segmentGrid = new Grid
        {
            Padding = new Thickness(5, 0, 5, 0),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        segmentedTransferType = new Syncfusion.Maui.Buttons.SfSegmentedControl
        {
            Style = FindResource<Style>("SfSegmentedControlStyle"),
            SelectedIndex = 0,
            VisibleSegmentsCount = 2
        };
        segmentedTransferType.SetBinding(Syncfusion.Maui.Buttons.SfSegmentedControl.ItemsSourceProperty, "SegmentItems");
        segmentedTransferType.SelectionChanged += TransferType_SelectionChanged;
        segmentGrid.Children.Add(segmentedTransferType);
        segmentFrame.Content = segmentGrid;
        formGrid.Children.Add(segmentFrame);

        var headingLabel = new Label
        {
            Style = FindResource<Style>("SectionHeadingStyle"),
            HorizontalOptions = LayoutOptions.Center,
            TextColor = Colors.Black,
            FontAttributes = FontAttributes.None,
            Margin = new Thickness(0, 10, 0, 3),
            Padding = new Thickness(0)
        };
        Grid.SetRow(headingLabel, 1);
        headingLabel.SetBinding(Label.TextProperty, LocalizedBinding("TransferPage_04915"));
        formGrid.Children.Add(headingLabel);

        var transferModeLabel = new Label
        {
            Style = FindResource<Style>("SectionHeadingStyle"),
            HorizontalOptions = LayoutOptions.Center,
            TextColor = FindResource<Color>("LogoBlue"),
            Margin = new Thickness(0, 0, 0, 10),
            Padding = new Thickness(0),
            FontAttributes = FontAttributes.Bold
        };
        Grid.SetRow(transferModeLabel, 2);
        transferModeLabel.SetBinding(Label.TextProperty, "TransferModeLabel");
        formGrid.Children.Add(transferModeLabel);

        var horizontalLine = new HorizontalLineControl { LineColor = FindResource<Color>("LogoBlue") };
        Grid.SetRow(horizontalLine, 3);
        formGrid.Children.Add(horizontalLine);

        var operationDisabledLabel = new Label
        {
            Style = FindResource<Style>("SectionHeadingStyle"),
            Margin = new Thickness(0, 10, 0, 10),
            Padding = new Thickness(0),
            HorizontalOptions = LayoutOptions.Center,
            TextColor = FindResource<Color>("ErrorRed"),
            FontAttributes = FontAttributes.None
        };
        Grid.SetRow(operationDisabledLabel, 4);
        operationDisabledLabel.SetBinding(VisualElement.IsVisibleProperty, "DisplayOperationDisabledMessage");
        operationDisabledLabel.SetBinding(Label.TextProperty, "OperationDisableReasonMessage");
        formGrid.Children.Add(operationDisabledLabel);

        // Recipient selection
        selectRecipentControl = new GeneralSelectViewControl { Margin = new Thickness(10, 0, 10, 0) };
        Grid.SetRow(selectRecipentControl, 5);
        selectRecipentControl.SetBinding(VisualElement.IsVisibleProperty, InvertedBinding("IsTransferRecipientSelected"));
        selectRecipentControl.SetBinding(GeneralSelectViewControl.CaptionTextProperty, LocalizedBinding("WalletPage_01562"));
        selectRecipentControl.ItemTapped += SelectRecipientControl_ItemTapped;
        formGrid.Children.Add(selectRecipentControl);

        recipientViewControl = new RecipientCompactViewControl { Margin = new Thickness(0, 0, 10, 0) };
        Grid.SetRow(recipientViewControl, 5);
        recipientViewControl.SetBinding(VisualElement.IsVisibleProperty, "IsTransferRecipientSelected");
        recipientViewControl.SetBinding(RecipientCompactViewControl.CountryIconFileNameProperty, "SelTransferRecipient.Country.IconFileName");
        recipientViewControl.SetBinding(RecipientCompactViewControl.NameAndEmailLabelProperty, "SelTransferRecipient.NameAndEmailLabel");
        recipientViewControl.SetValue(RecipientCompactViewControl.RightArrowVisibleProperty, true);
        recipientViewControl.ItemTapped += RecipientViewControl_ItemTapped;
        formGrid.Children.Add(recipientViewControl);

        // Token transfer
        TokenTransferFrame = new Grid
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            Margin = new Thickness(10, 0, 10, 0),
            IsVisible = true,
            RowDefinitions =
            {
                new RowDefinition(new GridLength(70)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            }
        };
        Grid.SetRow(TokenTransferFrame, 6);

        var tokenSelectGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Margin = new Thickness(0, 10, 0, 0),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)
            }
        };
        Grid.SetRow(tokenSelectGrid, 0);

        var tokenIcon = new Image
        {
            HeightRequest = 40,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(tokenIcon, 0);
        Grid.SetColumnSpan(tokenIcon, 1);
        tokenIcon.SetBinding(Image.SourceProperty, "TokenTypeToTransfer.Icon");
        tokenSelectGrid.Children.Add(tokenIcon);

        cmbTokens = new SfComboBox
        {
            Style = FindResource<Style>("SfReadOnlyComboBoxStyle"),
            IsEditable = false,
            TextSearchMode = ComboBoxTextSearchMode.StartsWith,
            BackgroundColor = Colors.Transparent,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            DisplayMemberPath = "IndustryName",
            SelectionMode = ComboBoxSelectionMode.Single,
            DropDownItemHeight = 50,
            ItemTemplate = new DataTemplate(new TokenItemTemplate { root = this }.LoadDataTemplate)
        };
        Grid.SetColumn(cmbTokens, 1);
        cmbTokens.SetBinding(SfComboBox.ItemsSourceProperty, "ListTokenHoldingsCollection");
        cmbTokens.SetBinding(SfComboBox.SelectedItemProperty, "TokenTypeToTransfer");
        cmbTokens.SetBinding(SfComboBox.PlaceholderProperty, LocalizedBinding("TransferPage_04906"));
        cmbTokens.SelectionChanged += cmbTkens_SelectionChanged;
        tokenSelectGrid.Children.Add(cmbTokens);
        TokenTransferFrame.Children.Add(tokenSelectGrid);

        var tokenSliderGrid = new Grid
        {
            Padding = new Thickness(0, 20, 0, 0),
            Margin = new Thickness(0),
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            BackgroundColor = Colors.Transparent
        };
        Grid.SetRow(tokenSliderGrid, 1);
        tokenRangeSlider = new RangeSliderControl();
        tokenRangeSlider.SetBinding(RangeSliderControl.IsControlEnabledProperty, "OperationEnabled");
        tokenRangeSlider.SetBinding(RangeSliderControl.SelectedValueProperty, "NumofTokensToTransfer");
        tokenRangeSlider.SetBinding(RangeSliderControl.SliderMinValueProperty, "SliderMinValue");
        tokenRangeSlider.SetBinding(RangeSliderControl.SliderMaxValueProperty, "SliderMaxValue");
        tokenRangeSlider.SetBinding(RangeSliderControl.SliderStepFrequencyProperty, "SliderStepFrequency");
        tokenRangeSlider.SetBinding(RangeSliderControl.SliderTickFrequencyProperty, "SliderTickFrequency");
        tokenSliderGrid.Children.Add(tokenRangeSlider);
        TokenTransferFrame.Children.Add(tokenSliderGrid);

        var tokenAmountGrid = new Grid
        {
            Padding = new Thickness(0),
            Margin = new Thickness(0),
            HorizontalOptions = LayoutOptions.CenterAndExpand
        };
        Grid.SetRow(tokenAmountGrid, 2);
        var tokenAmountLabel = new Label { Style = FindResource<Style>("MoneyLabelStyle") };
        tokenAmountLabel.SetBinding(Label.TextProperty, "NumofTokensToTransferLabel");
        tokenAmountGrid.Children.Add(tokenAmountLabel);
        TokenTransferFrame.Children.Add(tokenAmountGrid);

        var tokensLeftCaption = new Label
        {
            Style = FindResource<Style>("NormalPageTexStyle"),
            HorizontalTextAlignment = TextAlignment.Center,
            FontAttributes = FontAttributes.Bold,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(tokensLeftCaption, 3);
        tokensLeftCaption.SetBinding(Label.TextProperty, LocalizedBinding("SellTokensPage_04106"));
        TokenTransferFrame.Children.Add(tokensLeftCaption);

        var tokensLeftLabel = new Label
        {
            Style = FindResource<Style>("MoneyLabelStyleSmaller"),
            HorizontalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(tokensLeftLabel, 4);
        tokensLeftLabel.SetBinding(Label.TextProperty, "NumberOfTokensLeftInWalletLabel");
        TokenTransferFrame.Children.Add(tokensLeftLabel);
        formGrid.Children.Add(TokenTransferFrame);

        // Funds transfer
        FundsTransferFrame = new Grid
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            Margin = new Thickness(10, 0, 10, 0),
            IsVisible = false,
            RowSpacing = 5,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            }
        };
        Grid.SetRow(FundsTransferFrame, 6);

        var fundsSliderGrid = new Grid
        {
            Padding = new Thickness(0, 20, 0, 0),
            Margin = new Thickness(0),
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            BackgroundColor = Colors.Transparent
        };
        Grid.SetRow(fundsSliderGrid, 0);
        Grid.SetColumn(fundsSliderGrid, 0);
        fundsRangeSlider = new RangeSliderControl();
        fundsRangeSlider.SetBinding(RangeSliderControl.IsControlEnabledProperty, "OperationEnabled");
        fundsRangeSlider.SetBinding(RangeSliderControl.SelectedValueProperty, "FundsToTransfer");
        fundsRangeSlider.SetBinding(RangeSliderControl.SliderMinValueProperty, "SliderMinValue");
        fundsRangeSlider.SetBinding(RangeSliderControl.SliderMaxValueProperty, "SliderMaxValue");
        fundsRangeSlider.SetBinding(RangeSliderControl.SliderStepFrequencyProperty, "SliderStepFrequency");
        fundsRangeSlider.SetBinding(RangeSliderControl.SliderTickFrequencyProperty, "SliderTickFrequency");
        fundsSliderGrid.Children.Add(fundsRangeSlider);
        FundsTransferFrame.Children.Add(fundsSliderGrid);

        var fundsAmountGrid = new Grid
        {
            Padding = new Thickness(0),
            Margin = new Thickness(0),
            HorizontalOptions = LayoutOptions.CenterAndExpand
        };
        Grid.SetRow(fundsAmountGrid, 1);
        var fundsAmountLabel = new Label { Style = FindResource<Style>("MoneyLabelStyle") };
        fundsAmountLabel.SetBinding(Label.TextProperty, "FundsToTransferLabel");
        fundsAmountGrid.Children.Add(fundsAmountLabel);
        FundsTransferFrame.Children.Add(fundsAmountGrid);

        var minAmountLabel = new Label
        {
            Style = FindResource<Style>("NormalPageTexStyle"),
            HorizontalOptions = LayoutOptions.Center
        };
        Grid.SetRow(minAmountLabel, 2);
        var minAmountText = new FormattedString();
        minAmountText.Spans.Add(new Span { Text = "(" });
        var minAmountCaptionSpan = new Span();
        minAmountCaptionSpan.SetBinding(Span.TextProperty, LocalizedBinding("TransferPage_04914"));
        minAmountText.Spans.Add(minAmountCaptionSpan);
        minAmountText.Spans.Add(new Span { Text = ": " });
        var minAmountValueSpan = new Span
        {
            TextColor = Color.FromArgb("#3183C4"),
            FontAttributes = FontAttributes.Bold
        };
        minAmountValueSpan.SetBinding(Span.TextProperty, "MinAmountToTransferLabel");
        minAmountText.Spans.Add(minAmountValueSpan);
        minAmountText.Spans.Add(new Span { Text = ")" });
        minAmountLabel.FormattedText = minAmountText;
        FundsTransferFrame.Children.Add(minAmountLabel);

        var fundsLeftCaption = new Label
        {
            Style = FindResource<Style>("NormalPageTexStyle"),
            HorizontalTextAlignment = TextAlignment.Center,
            FontAttributes = FontAttributes.Bold,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(fundsLeftCaption, 3);
        fundsLeftCaption.SetBinding(Label.TextProperty, LocalizedBinding("General_00126"));
        FundsTransferFrame.Children.Add(fundsLeftCaption);

        var fundsLeftLabel = new Label
        {
            Style = FindResource<Style>("MoneyLabelStyleSmaller"),
            HorizontalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(fundsLeftLabel, 4);
        fundsLeftLabel.SetBinding(Label.TextProperty, "FundsLeftInWalletLabel");
        FundsTransferFrame.Children.Add(fundsLeftLabel);
        formGrid.Children.Add(FundsTransferFrame);

        transactionLimitControl = new TransactionLimitControl
        {
            BindingContext = "",
            HorizontalOptions = LayoutOptions.Center,
            Margin = new Thickness(0),
            Padding = new Thickness(0)
        };
        Grid.SetRow(transactionLimitControl, 7);
        formGrid.Children.Add(transactionLimitControl);

        scrollLayout.Children.Add(formGrid);
        mainScroll = new ScrollView { Content = scrollLayout };
        mainFrame.Content = mainScroll;
        pageGrid.Children.Add(mainFrame);

        // Buttons
        var buttonsLayout = new StackLayout
        {
            VerticalOptions = LayoutOptions.End,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Orientation = StackOrientation.Vertical
        };
        Grid.SetRow(buttonsLayout, 2);
        buttonsLayout.SetBinding(VisualElement.IsVisibleProperty, InvertedBinding("ShowBusyIndicator"));

        var buttonsGrid = new Grid
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(50, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(50, GridUnitType.Star))
            }
        };

        btnCancel = new Button
        {
            Margin = new Thickness(5, 0, 5, 5),
            Style = FindResource<Style>("SecondaryButtonStyle"),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            IsEnabled = true
        };
        Grid.SetColumn(btnCancel, 0);
        btnCancel.SetBinding(Button.TextProperty, LocalizedBinding("General_00112"));
        btnCancel.Clicked += BtnCancel_Clicked;
        buttonsGrid.Children.Add(btnCancel);

        btnContinue = new Button
        {
            Margin = new Thickness(0, 0, 5, 5),
            Style = FindResource<Style>("MainButtonStyle"),
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetColumn(btnContinue, 1);
        btnContinue.SetBinding(Button.TextProperty, LocalizedBinding("General_00127"));
        btnContinue.Clicked += BtnContinue_Clicked;
        btnContinue.SetBinding(VisualElement.IsEnabledProperty, "ConfirmButtonEnabled");
        buttonsGrid.Children.Add(btnContinue);

        buttonsLayout.Children.Add(buttonsGrid);
        pageGrid.Children.Add(buttonsLayout);
        contentLayout.Children.Add(pageGrid);
        rootGrid.Children.Add(contentLayout);

        busyindicator = new Syncfusion.Maui.Core.SfBusyIndicator { Style = FindResource<Style>("BusyIndicatorStyle") };
        busyindicator.SetBinding(Syncfusion.Maui.Core.SfBusyIndicator.IsRunningProperty, "ShowBusyIndicator");
        rootGrid.Children.Add(busyindicator);

        Content = rootGrid;
    }

    T FindResource<T>(string key)
    {
        // Page resources are searched first, then application resources; a missing key returns the
        // default value for T.
        if (!Resources.TryGetValue(key, out var value))
            Application.Current?.Resources.TryGetValue(key, out value);
        return (T)value!;
    }

    Binding InvertedBinding(string path)
    {
        return new Binding(path, converter: FindResource<IValueConverter>("inverter"));
    }

    static Binding LocalizedBinding(string key)
    {
        // One-way binding to the indexer, so label text follows the localization manager when the
        // language changes.
        return new Binding($"LocalizationResourceManager[{key}]", BindingMode.OneWay);
    }

    private sealed class ConfirmTransferHeaderTemplate
    {
        internal TransferPage root;

        // The confirmation popup's header: TransferPage.ConfirmTransferHeader.cs's title.
        internal object LoadDataTemplate() => root.LoadDataTemplate().CreateContent();
    }

    private sealed class ConfirmTransferContentTemplate
    {
        internal TransferPage root;

        // The confirmation popup's content: the XAML's confirmation panel.
        internal object LoadDataTemplate() => root.layout;
    }

    private sealed class TokenItemTemplate
    {
        internal TransferPage root;

        // A token of the token picker: its icon and its category's name.
        internal object LoadDataTemplate()
        {
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Star)
                }
            };

            var icon = new Image
            {
                HeightRequest = 30,
                Margin = new Thickness(5, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center
            };
            icon.SetBinding(Image.SourceProperty, "Icon");
            grid.Children.Add(icon);

            var name = new Label
            {
                Style = root.FindResource<Style>("NormalPageTexStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(name, 1);
            name.SetBinding(Label.TextProperty, "IndustryName");
            grid.Children.Add(name);
            return grid;
        }
    }

#if LEFT_OUT
// Repeat the main file's handlers and need TokenHoldingItem, DebugLog, ChooseTransferRecipientsPage and view model members found nowhere.
	public void Init()
    {
        try
        {
            viewModel?.Initialize();
        }
        catch (Exception ex)
        {
            DebugLog.Logging($"Excepción TransferPage.Init(): {ex.Message} StackTrace:{ex.StackTrace}");
        }

    }

    protected override void OnDisappearing()
    {
        // Events are released on every disappear, including when the recipient picker is pushed
        // over this page.
        viewModel?.UnsubscribeEvents();
        base.OnDisappearing();
    }

    private async void popUpSelectRecipient_Closed(object sender, EventArgs e)
    {
        await viewModel.DisplaySendTransferAsync();
    }

    /// <summary>
    /// Closing the initiated-transfer message hands navigation to the view model instead of
    /// returning to this form.
    /// </summary>
    private void popUpTransactionInitiated_Closing(object sender, EventArgs e)
    {
        viewModel.PushBackOnNavigationStack();
    }

    private void TransferType_SelectionChanged(object sender, Syncfusion.Maui.Buttons.SelectionChangedEventArgs e)
    {
        if (sender is Syncfusion.Maui.Buttons.SfSegmentedControl segment)
        {
            // An index of -1 means no segment is selected, and it is never written to the view
            // model.
            if (e.NewIndex != -1)
            {
                viewModel.SelectedSegmentControlIndex = e.NewIndex;
            }
        }
    }

    private void cmbTkens_SelectionChanged(object sender, Syncfusion.Maui.Inputs.SelectionChangedEventArgs e)
    {
        viewModel.TokenTypeToTransfer = (TokenHoldingItem)e.NewValue;
    }

    private void SelectRecipientControl_ItemTapped(object sender, EventArgs e)
    {
        // The modified list is filled from the full list only when it is empty, so an existing
        // filtered list is kept.
        if (!viewModel.ListRecipientsModifiedCollection.IsAny())
            viewModel.ListRecipientsModifiedCollection = viewModel.ListRecipientsCollection;
            viewModel.DisplaySelectRecipientCommand.Execute(null);
    }

    private void RecipientViewControl_ItemTapped(object sender, EventArgs e)
    {
        ChooseTransferRecipient();
    }

    private void btnCancel_Tapped(object sender, EventArgs e)
    {
        OnBackButtonPressed();
    }

    private void btnContinue_Tapped(object sender, EventArgs e)
    {
        viewModel.ContinueSendTransferCommand.Execute(null);
    }

    private void BtnCancel_Clicked(object sender, EventArgs e)
    {
        OnBackButtonPressed();
    }

    private void BtnContinue_Clicked(object sender, EventArgs e)
    {
        viewModel.ContinueSendTransferCommand.Execute(null);
    }

    private void ChooseTransferRecipient()
    {
        // Only runs when already on the UI thread; from a background thread the tap does nothing
        // and no page is pushed.
        if (!Dispatcher.IsDispatchRequired)
            {
                // Stack depth is recorded before the push so it reflects the page count with this
                // page on top.
                pageStackSizeCopy = Navigation.NavigationStack.Count;
                Shell.SetNavBarIsVisible(this,false);
                ContentPage destPage;

                // The picker shares this page's view model so a chosen recipient shows up here; a
                // fresh view model is used only when the binding context is not one.
                if (BindingContext is TransferPageViewModel basePageViewModel)
                    destPage = new ChooseTransferRecipientsPage(basePageViewModel, false);
                else
                    destPage = new ChooseTransferRecipientsPage(new TransferPageViewModel(), false);

                // Fires when the picker leaves the screen, which restores the full recipient list
                // and clears selection flags for the next visit.
                destPage.Disappearing += Navigating_Disappearing;                
                Navigation.PushAsync(destPage, false);
            }
    }

    private void Navigating_Disappearing(object? sender, EventArgs e)
    {                
        if (sender is ChooseTransferRecipientsPage)       
        viewModel.ListRecipientsModifiedCollection = viewModel.ListRecipientsCollection;
        // Runs for any sender, not only the picker page, because only the assignment above sits
        // under the type check.
        viewModel.SetAllRecipientsSelectedToFalse();
    }
#endif
}
