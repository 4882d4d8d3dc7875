using QuabeTo.Apps.Investor.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls;
using QuabeTo.Apps.Investor.ViewModels;
using Newtonsoft.Json.Linq;
using Microsoft.Maui.Storage;
using Syncfusion.Maui.Popup;
using System;
using Microsoft.Extensions.Logging;
using QuabeTo.Apps.Investor.Services;
using Syncfusion.Maui.DataSource.Extensions;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Buttons;
#if LEFT_OUT
// Namespaces of the left-out constructor and handlers below, found nowhere in this project.
using PELREMEX.Common.Utils;
using QuabeTo.Apps.Investor.Views.Finances;
using QuabeTo.Apps.Investor.Views.Contracting;
#endif
using Syncfusion.Maui.Charts;
using QuabeTo.Apps.Investor.Models;
using QuabeTo.Apps.Investor.Views.Controls;
using CommunityToolkit.Maui.Converters;
using Syncfusion.Maui.PullToRefresh;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
namespace QuabeTo.Apps.Investor.Views

{
    public partial class WalletHomePage : ContentPage
    {
        private SfPullToRefresh pullToRefresh;
        private SfPopup popBuyTokens;
        private SfPopup popUpSelectTradeType;
        private SfCircularChart chart;
        private PieSeries pieSeries;
        private SfListView TokenList;
        private Syncfusion.Maui.Core.SfBusyIndicator busyindicator;

        #region Public Methods
#if LEFT_OUT
// Repeat the main file's constructor and handlers: WalletHomeViewModel, LogException, routes to pages found nowhere.
        private readonly ILogger<WalletHomePage> logger;
       
        /// <summary>
        /// InitializeComponent runs before the logger is stored. The handlers that use the logger
        /// only fire after construction.
        /// </summary>
        public WalletHomePage(ILogger<WalletHomePage> _Logger)
		{
            this.InitializeComponent();
            logger = _Logger;
        }
        public void OnPullToRefresh_Refreshing(object sender, EventArgs e)
        {
            // The refresh runs on a thread-pool task so the Refreshing event returns at once.
            // Exceptions are caught inside the task, because nothing awaits it.
            WalletHomeViewModel boundVm = BindingContext as WalletHomeViewModel;
            Task.Run(async () =>
            {
                try
                {
                    // The page's bound view model is refreshed; one is built from the page's logger only when none is bound.
                    WalletHomeViewModel vm = boundVm ?? new WalletHomeViewModel(logger);
                    await vm.OnPullToRefreshingInternalAsync();
                }
                catch (Exception ex)
                {
                    logger.LogException("WalletHomePage", ex);
                }
                finally
                {
                    this.Dispatcher.Dispatch(() => pullToRefresh.IsRefreshing = false);
                }
            });
        }
#endif
        public void PullToRefresh_Refreshing()
        {
        }
        #endregion
#if LEFT_OUT
// Repeat the main file's handlers: LogException, TokenHolding, routes to pages found nowhere.
        private void DepositButton_Clicked(object sender, EventArgs e)
        {
            // The same pattern is used by each action button: navigate by route name on the UI
            // thread and log any failure under the target page's name.
            this.Dispatcher.Dispatch(async () =>
            {
                try
                {
                    await Shell.Current.GoToAsync(nameof(AddFundDepositPage));
                }
                catch (Exception ex)
                {
                    logger.LogException("AddFundDepositPage", ex);
                }
            });
        }

        private void TransferButton_Clicked(object sender, EventArgs e)
        {
            this.Dispatcher.Dispatch(async () =>
            {
                try
                {
                    await Shell.Current.GoToAsync(nameof(TransferFundPage));
                }
                catch (Exception ex)
                {
                    logger.LogException("TransferFundPage", ex);
                }
            });
        }

        private void WithdrawalButton_Clicked(object sender, EventArgs e)
        {
            this.Dispatcher.Dispatch(async () =>
            {
                try
                {
                    await Shell.Current.GoToAsync(nameof(WithdrawalFundPage));
                }
                catch (Exception ex)
                {
                    logger.LogException("WithdrawalFundPage", ex);
                }
            });
        }

        private void TokenList_ItemTapped(object? sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
        {
            Task.Run(async () =>
            {
                try
                {
                    // Shell navigation has to run on the UI thread, so the tap handler posts it
                    // back through the page's Dispatcher.
                    this.Dispatcher.Dispatch(delegate
                    {
                        // Only TokenHolding items navigate; a tap on anything else, or with no
                        // event args, does nothing. The tapped holding is not passed to the target
                        // page.
                        if (e != null && e.DataItem is TokenHolding objTokenHolding)
                        {
                            Shell.Current.GoToAsync(nameof(ChartInvestmentProjectPage));
                        }
                    });
                }
                catch (Exception ex)
                {
                    logger.LogException("ChartInvestmentProjectPage", ex);
                }
            });
        }
#endif

        /// <summary>
        /// Looks in the page's own resources first, then the application's. A missing key gives
        /// default(T): null for Style and Color, 0 for double. A value of the wrong type throws
        /// InvalidCastException.
        /// </summary>
        private T GetStaticResource<T>(string key)
        {
            if (Resources.TryGetValue(key, out object value)
                || (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)))
            {
                return (T)value;
            }
            return default;
        }

        /// <summary>
        /// A slice's label in the holdings chart: its asset type and its share in percent.
        /// </summary>
        private View CreateLabelTemplate()
        {
            Label label = new Label { Style = GetStaticResource<Style>("SubTexStyle") };
            FormattedString text = new FormattedString();
            Span assetType = new Span();
            assetType.SetBinding(Span.TextProperty, "Item.AssetType");
            text.Spans.Add(assetType);
            text.Spans.Add(new Span { Text = ": " });
            Span percent = new Span();
            percent.SetBinding(Span.TextProperty, new Binding("Item.PercentHolding", stringFormat: "{0:N1} %"));
            text.Spans.Add(percent);
            label.FormattedText = text;
            return label;
        }

        /// <summary>
        /// The title of a popup, in the manner of the other pages' popup headers.
        /// </summary>
        private View CreatePopupTitle(BindingBase titleBinding)
        {
            Grid grid = new Grid { Margin = new Thickness(0) };
            Label titleLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                TextColor = Colors.WhiteSmoke,
                FontSize = GetStaticResource<double>("PopUpTitleFontSize")
            };
            titleLabel.SetBinding(Label.TextProperty, titleBinding);
            grid.Children.Add(titleLabel);
            return grid;
        }

        private View CreateBuyTokensHeader()
        {
            return CreatePopupTitle(new Binding("LocalizationResourceManager[PurchaseTokensPage_04000]", BindingMode.OneWay));
        }

        /// <summary>
        /// The categories whose tokens can be bought; tapping one opens the purchase page for it.
        /// </summary>
        private View CreateBuyTokensContent()
        {
            SfListView categoryList = new SfListView
            {
                SelectionBackground = Brush.Transparent,
                ItemSize = 50,
                ItemTemplate = new DataTemplate(() =>
                {
                    Grid row = new Grid { Margin = new Thickness(5), ColumnSpacing = 10 };
                    row.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(40)));
                    row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
                    row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));

                    Image icon = new Image { VerticalOptions = LayoutOptions.Center };
                    icon.SetBinding(Image.SourceProperty, "Icon");
                    row.Children.Add(icon);

                    Label name = new Label { Style = GetStaticResource<Style>("NormalPageTexStyle"), FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
                    Grid.SetColumn(name, 1);
                    name.SetBinding(Label.TextProperty, "TitleLabel");
                    row.Children.Add(name);

                    Label price = new Label { TextType = TextType.Html, VerticalOptions = LayoutOptions.Center };
                    Grid.SetColumn(price, 2);
                    price.SetBinding(Label.TextProperty, "TokenUnitPriceLabel");
                    row.Children.Add(price);
                    return row;
                })
            };
            categoryList.SetBinding(SfListView.ItemsSourceProperty, "ListCategoriesCollection");
            categoryList.ItemTapped += Handle_BuyCategoryItemTapped;
            return categoryList;
        }

        private View CreateSelectTradeTypeHeader()
        {
            return CreatePopupTitle(new Binding("SelectedTokenHoldingModel.IndustryName"));
        }

        /// <summary>
        /// Buy more of the chosen holding, or sell some of it.
        /// </summary>
        private View CreateSelectTradeTypeContent()
        {
            Grid buttonsGrid = new Grid { Margin = new Thickness(10), ColumnSpacing = 10 };
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));

            Button buyButton = new Button { Style = GetStaticResource<Style>("MainButtonStyle"), ImageSource = ImageSource.FromFile("buy_icon.png") };
            buyButton.SetBinding(Button.TextProperty, new Binding("LocalizationResourceManager[PurchaseTokensPage_04000]", BindingMode.OneWay));
            buyButton.Clicked += btnBuy_Clicked;
            buttonsGrid.Children.Add(buyButton);

            Button sellButton = new Button { Style = GetStaticResource<Style>("MainButtonStyle"), ImageSource = ImageSource.FromFile("sell_token_yellow.png") };
            Grid.SetColumn(sellButton, 1);
            sellButton.SetBinding(Button.TextProperty, new Binding("LocalizationResourceManager[SellTokensPage_04100]", BindingMode.OneWay));
            sellButton.Clicked += btnSell_Clicked;
            buttonsGrid.Children.Add(sellButton);
            return buttonsGrid;
        }

        /// <summary>
        /// The holdings list's header: its caption and the button that buys tokens of a category.
        /// </summary>
        private View CreateTokenListHeader()
        {
            Grid header = new Grid { Padding = new Thickness(10, 0, 5, 0), BackgroundColor = Colors.White };
            header.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            header.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));

            Label caption = new Label { Style = GetStaticResource<Style>("SectionHeadingStyle"), VerticalOptions = LayoutOptions.Center };
            caption.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[General_00125]", BindingMode.OneWay, GetStaticResource<IValueConverter>("TextCaseConverter")));
            header.Children.Add(caption);

            SfButton buyTokenButton = new SfButton
            {
                Style = GetStaticResource<Style>("SfMainButtonStyle"),
                ImageSource = ImageSource.FromFile("ic_buy_small_blue_icon.png"),
                ShowIcon = true,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(buyTokenButton, 1);
            buyTokenButton.SetBinding(SfButton.TextProperty, new Binding("LocalizationResourceManager[PurchaseTokensPage_04000]", BindingMode.OneWay));
            buyTokenButton.Clicked += btnBuyToken_Clicked;
            header.Children.Add(buyTokenButton);
            return header;
        }

        /// <summary>
        /// A holding: the category's icon and name, and how many tokens are held.
        /// </summary>
        private View CreateTokenListItem()
        {
            Border border = new Border { Style = GetStaticResource<Style>("BottonBorderStyle") };
            Grid row = new Grid { Margin = new Thickness(5), ColumnSpacing = 10 };
            row.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(40)));
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));

            Image icon = new Image { VerticalOptions = LayoutOptions.Center };
            icon.SetBinding(Image.SourceProperty, "Icon");
            row.Children.Add(icon);

            Label name = new Label { Style = GetStaticResource<Style>("NormalPageTexStyle"), FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
            Grid.SetColumn(name, 1);
            name.SetBinding(Label.TextProperty, "IndustryName");
            row.Children.Add(name);

            Label tokensHeld = new Label { Style = GetStaticResource<Style>("NormalPageTexStyle"), VerticalOptions = LayoutOptions.Center };
            Grid.SetColumn(tokensHeld, 2);
            tokensHeld.SetBinding(Label.TextProperty, "NumberOfTokensHeldLabel");
            row.Children.Add(tokensHeld);

            Label tokenIcon = new Label { TextType = TextType.Html, TextColor = GetStaticResource<Color>("HTMLTokenSymbolColor"), VerticalOptions = LayoutOptions.Center };
            Grid.SetColumn(tokenIcon, 3);
            tokenIcon.SetBinding(Label.TextProperty, "TokenIcon");
            row.Children.Add(tokenIcon);

            border.Content = row;
            return border;
        }

        /// <summary>
        /// Builds the whole visual tree in code. The converters and label template are added to
        /// Resources before any binding or series that uses them. The bindings resolve against a
        /// BindingContext supplied elsewhere.
        /// </summary>
        private void InitializeComponent()
        {
            // Page resources
            InverseBoolConverter inverter = new InverseBoolConverter();
            TextCaseConverter textCaseConverter = new TextCaseConverter { Type = TextCaseType.Upper };
            Resources.Add("inverter", inverter);
            Resources.Add("TextCaseConverter", textCaseConverter);

            Shell.SetNavBarIsVisible(this, true);
            Shell.SetTabBarIsVisible(this, true);
            this.SetBinding(TitleProperty, "Title");

            DataTemplate labelTemplate = new DataTemplate(CreateLabelTemplate);
            Resources.Add("labelTemplate", labelTemplate);

            // Pull to refresh
            pullToRefresh = new SfPullToRefresh
            {
                TransitionMode = PullToRefreshTransitionType.Push,
                PullingThreshold = 100,
                RefreshViewHeight = 30,
                RefreshViewThreshold = 40,
                RefreshViewWidth = 30,
                ProgressColor = GetStaticResource<Color>("BusyIndicatorSpinnerColor"),
                ProgressThickness = 7
            };
            pullToRefresh.Refreshing += OnPullToRefresh_Refreshing;

            Grid rootGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

            StackLayout pageLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                BackgroundColor = GetStaticResource<Color>("PrimaryPageBackground")
            };

            // Shimmer shown while loading
            StackLayout shimmerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical
            };
            shimmerLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowBusyIndicator");
            shimmerLayout.Children.Add(new BusyIndicatorShimmerControl());
            pageLayout.Children.Add(shimmerLayout);

            Grid contentGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            contentGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            contentGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));

            // Popups
            StackLayout popupLayout = new StackLayout();
            Grid.SetRow(popupLayout, 0);

            popBuyTokens = new SfPopup
            {
                IsFullScreen = false,
                Style = GetStaticResource<Style>("SfPopupStyle"),
                ShowFooter = true,
                StaysOpen = true,
                FooterHeight = 50,
                HeaderTemplate = new DataTemplate(CreateBuyTokensHeader),
                ContentTemplate = new DataTemplate(CreateBuyTokensContent)
            };
            popBuyTokens.SetBinding(SfPopup.AcceptButtonTextProperty, new Binding("LocalizationResourceManager[General_00112]", BindingMode.OneWay));
            popupLayout.Children.Add(popBuyTokens);

            popUpSelectTradeType = new SfPopup
            {
                IsFullScreen = false,
                Style = GetStaticResource<Style>("SfPopupStyle"),
                ShowFooter = true,
                StaysOpen = true,
                FooterHeight = 50,
                HeaderTemplate = new DataTemplate(CreateSelectTradeTypeHeader),
                ContentTemplate = new DataTemplate(CreateSelectTradeTypeContent)
            };
            popUpSelectTradeType.SetBinding(SfPopup.AcceptButtonTextProperty, new Binding("LocalizationResourceManager[General_00112]", BindingMode.OneWay));
            popupLayout.Children.Add(popUpSelectTradeType);

            contentGrid.Children.Add(popupLayout);

            // Wallet content
            ScrollView scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            Grid.SetRow(scrollView, 1);

            StackLayout walletLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0),
                BackgroundColor = Colors.Black
            };
            walletLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowBusyIndicator", converter: inverter));
            walletLayout.Children.Add(new HorizontalLineControl());

            // Cash on hand
            Grid cashGrid = new Grid
            {
                Padding = new Thickness(10, 5, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            cashGrid.RowDefinitions.Add(new RowDefinition(new GridLength(40)));
            cashGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            cashGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            cashGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));

            Image cashImage = new Image
            {
                Source = ImageSource.FromFile("money_stack.png"),
                Margin = new Thickness(0, 0, 0, 5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(cashImage, 0);
            Grid.SetColumn(cashImage, 0);
            cashGrid.Children.Add(cashImage);

            Label cashLabel = new Label
            {
                Style = GetStaticResource<Style>("MoneyLabelStyle"),
                Padding = new Thickness(0),
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = Microsoft.Maui.TextAlignment.End,
                VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center
            };
            Grid.SetRow(cashLabel, 0);
            Grid.SetColumn(cashLabel, 1);
            cashLabel.SetBinding(Label.TextProperty, "CashOnHandLabel");
            cashGrid.Children.Add(cashLabel);

            Label cashCaption = new Label
            {
                Style = GetStaticResource<Style>("PageHeadingStyle"),
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Start,
                VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = Colors.White
            };
            Grid.SetRow(cashCaption, 0);
            Grid.SetColumn(cashCaption, 2);
            cashCaption.SetBinding(Label.TextProperty, "CashOnHandCaption");
            cashGrid.Children.Add(cashCaption);

            walletLayout.Children.Add(cashGrid);
            walletLayout.Children.Add(new HorizontalLineControl());

            // Tokens on hand
            Grid tokensGrid = new Grid
            {
                Padding = new Thickness(10, 5, 10, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            tokensGrid.RowDefinitions.Add(new RowDefinition(new GridLength(40)));
            tokensGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            tokensGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            tokensGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            tokensGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));

            Image tokensImage = new Image
            {
                Source = ImageSource.FromFile("token_stack_yellow.png"),
                Margin = new Thickness(0, 0, 0, 5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(tokensImage, 0);
            Grid.SetColumn(tokensImage, 0);
            tokensGrid.Children.Add(tokensImage);

            Label tokensLabel = new Label
            {
                Style = GetStaticResource<Style>("MoneyLabelStyle"),
                Padding = new Thickness(0),
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = Microsoft.Maui.TextAlignment.Start
            };
            Grid.SetRow(tokensLabel, 0);
            Grid.SetColumn(tokensLabel, 1);
            tokensLabel.SetBinding(Label.TextProperty, "TokensOnHandLabel");
            tokensGrid.Children.Add(tokensLabel);

            Label tokensCaption = new Label
            {
                Style = GetStaticResource<Style>("PageHeadingStyle"),
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = Microsoft.Maui.TextAlignment.Start,
                FontAttributes = FontAttributes.Bold,
                TextColor = Colors.White
            };
            Grid.SetRow(tokensCaption, 0);
            Grid.SetColumn(tokensCaption, 2);
            tokensCaption.SetBinding(Label.TextProperty, "TokensOnHandCaption");
            tokensGrid.Children.Add(tokensCaption);

            walletLayout.Children.Add(tokensGrid);

            // Market value of the tokens
            Label marketValueLabel = new Label
            {
                Style = GetStaticResource<Style>("NormalPageTexStyle"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 5)
            };
            FormattedString marketValueText = new FormattedString();
            Span marketValueCaption = new Span
            {
                TextColor = Colors.White,
                FontAttributes = FontAttributes.Bold
            };
            marketValueCaption.SetBinding(Span.TextProperty, new Binding("LocalizationResourceManager[WalletPage_01504]", BindingMode.OneWay));
            marketValueText.Spans.Add(marketValueCaption);
            marketValueText.Spans.Add(new Span { Text = ": " });
            Span marketValue = new Span
            {
                TextColor = Color.FromRgb(49, 131, 196),
                FontAttributes = FontAttributes.Bold,
                FontSize = GetStaticResource<double>("LargeFontSize")
            };
            marketValue.SetBinding(Span.TextProperty, "TokensMarketValueLabel");
            marketValueText.Spans.Add(marketValue);
            marketValueLabel.FormattedText = marketValueText;
            walletLayout.Children.Add(marketValueLabel);
            walletLayout.Children.Add(new HorizontalLineControl());

            // Deposit, transfer and withdrawal buttons
            Grid buttonsGrid = new Grid
            {
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                ColumnSpacing = 10
            };
            buttonsGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(3, GridUnitType.Star)));
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(3, GridUnitType.Star)));
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(3, GridUnitType.Star)));

            SfButton depositButton = new SfButton
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 5, 0),
                TextColor = Colors.White,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                ImageSource = ImageSource.FromFile("deposit_icon.png"),
                ShowIcon = true,
                ImageSize = 60,
                Stroke = Brush.Transparent,
                Background = Brush.Transparent,
                ImageAlignment = Syncfusion.Maui.Core.Alignment.Top,
                LineBreakMode = Microsoft.Maui.LineBreakMode.WordWrap
            };
            Grid.SetRow(depositButton, 0);
            Grid.SetColumn(depositButton, 0);
            depositButton.SetBinding(SfButton.TextProperty, new Binding("LocalizationResourceManager[WalletPage_01505]", BindingMode.OneWay, textCaseConverter));
            depositButton.Clicked += DepositButton_Clicked;
            buttonsGrid.Children.Add(depositButton);

            SfButton transferButton = new SfButton
            {
                Padding = new Thickness(0),
                Margin = new Thickness(5, 10, 5, 0),
                TextColor = Colors.White,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                ImageSource = ImageSource.FromFile("transfer_icon_large.png"),
                ShowIcon = true,
                ImageSize = 50,
                Stroke = Brush.Transparent,
                Background = Brush.Transparent,
                ImageAlignment = Syncfusion.Maui.Core.Alignment.Top,
                LineBreakMode = Microsoft.Maui.LineBreakMode.WordWrap
            };
            Grid.SetRow(transferButton, 0);
            Grid.SetColumn(transferButton, 1);
            transferButton.SetBinding(SfButton.TextProperty, new Binding("LocalizationResourceManager[WalletPage_01507]", BindingMode.OneWay, textCaseConverter));
            transferButton.Clicked += TransferButton_Clicked;
            buttonsGrid.Children.Add(transferButton);

            SfButton withdrawalButton = new SfButton
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                TextColor = Colors.White,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                ImageSource = ImageSource.FromFile("withdrawal_icon.png"),
                ShowIcon = true,
                ImageSize = 60,
                Stroke = Brush.Transparent,
                Background = Brush.Transparent,
                ImageAlignment = Syncfusion.Maui.Core.Alignment.Top,
                LineBreakMode = Microsoft.Maui.LineBreakMode.WordWrap
            };
            Grid.SetRow(withdrawalButton, 0);
            Grid.SetColumn(withdrawalButton, 2);
            withdrawalButton.SetBinding(SfButton.TextProperty, new Binding("LocalizationResourceManager[WalletPage_01506]", BindingMode.OneWay, textCaseConverter));
            withdrawalButton.Clicked += WithdrawalButton_Clicked;
            buttonsGrid.Children.Add(withdrawalButton);

            walletLayout.Children.Add(buttonsGrid);
            walletLayout.Children.Add(new HorizontalLineControl());

            // Holdings chart
            chart = new SfCircularChart
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            chart.SetBinding(VisualElement.IsVisibleProperty, "IsThereAnythingInTheWallet");
            CompressedLayout.SetIsHeadless(chart, true);

            pieSeries = new PieSeries
            {
                EndAngle = -180,
                XBindingPath = "AssetType",
                YBindingPath = "PercentHolding",
                ShowDataLabels = true,
                LabelTemplate = labelTemplate,
                Radius = 0.7,
                DataLabelSettings = new CircularDataLabelSettings
                {
                    LabelPosition = ChartDataLabelPosition.Outside,
                    SmartLabelAlignment = SmartLabelAlignment.Shift
                }
            };
            pieSeries.SetBinding(ChartSeries.ItemsSourceProperty, "ListChartHoldingPercents");
            pieSeries.SetBinding(ChartSeries.PaletteBrushesProperty, "ListCustomBrushes");
            CompressedLayout.SetIsHeadless(pieSeries, true);
            chart.Series.Add(pieSeries);
            walletLayout.Children.Add(chart);

            // Token holdings list
            Grid tokenListGrid = new Grid
            {
                Margin = new Thickness(0, 5, 0, 0),
                Padding = new Thickness(0),
                BackgroundColor = Colors.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                MinimumHeightRequest = 400
            };
            tokenListGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));

            Grid coinGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Colors.White
            };
            coinGrid.Children.Add(new Image { Source = ImageSource.FromFile("coinstack1.png") });
            tokenListGrid.Children.Add(coinGrid);

            TokenList = new SfListView
            {
                SelectionBackground = Brush.Transparent,
                BackgroundColor = Colors.Transparent,
                ItemSize = 50,
                HeaderSize = 50,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                IsStickyHeader = true,
                HeaderTemplate = new DataTemplate(CreateTokenListHeader),
                ItemTemplate = new DataTemplate(CreateTokenListItem)
            };
            TokenList.SetBinding(SfListView.ItemsSourceProperty, "ListTokenHoldingsCollection");
            TokenList.ItemTapped += TokenList_ItemTapped;
            tokenListGrid.Children.Add(TokenList);

            walletLayout.Children.Add(tokenListGrid);
            scrollView.Content = walletLayout;
            contentGrid.Children.Add(scrollView);
            pageLayout.Children.Add(contentGrid);
            rootGrid.Children.Add(pageLayout);

            // Busy indicator
            busyindicator = new Syncfusion.Maui.Core.SfBusyIndicator
            {
                Style = GetStaticResource<Style>("BusyIndicatorStyle")
            };
            busyindicator.SetBinding(Syncfusion.Maui.Core.SfBusyIndicator.IsRunningProperty, "ShowBusyIndicator");
            rootGrid.Children.Add(busyindicator);

            pullToRefresh.PullableContent = rootGrid;
            Content = pullToRefresh;
        }
    }
}
