using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Newtonsoft.Json;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Apps.Investor.Views.Controls;
using System;

namespace QuabeTo.Apps.Investor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
#if LEFT_OUT
// Name SliderCurrentValue and BudgetRangeSliderStepFrequency, found nowhere, and the left-out InvestmentData.
    [QueryProperty(nameof(SliderCurrentValue), nameof(SliderCurrentValue))]
    [QueryProperty(nameof(InvestmentData), nameof(InvestmentData))]
    [QueryProperty(nameof(BudgetRangeSliderStepFrequency), nameof(BudgetRangeSliderStepFrequency))]
#endif
    public partial class SellTokensPage : ContentPage
    {
        /******************************
         * member variables
         ******************************/

        #region member variables

        private Syncfusion.Maui.Popup.SfPopup popUpConfirmTokensSale;
        private TransactionInitiatedPopupViewControl popUpTransactionInitiated;
        private ScrollView mainScroll;
        private RangeSliderControl BudgetRangeSlider;
        private TransactionLimitControl transactionLimitControl;
        private Button btnCancelSell;
        private Button btnContinue;
        private Syncfusion.Maui.Core.SfBusyIndicator busyindicator;

        #endregion


        /******************************
         * properties
         ******************************/

        #region properties

        // ------------------------
        // navigation parameters
        // ------------------------
       
#if LEFT_OUT
// TransactionInitiatedViewModel exists nowhere in this project.

        /// <summary>
        /// TransactionInitiatedViewModel to pass as navigation parameter
        /// </summary>
        public TransactionInitiatedViewModel InvestmentData
        {
            // This is set from the Shell query parameter of the same name, which arrives after the
            // constructor has run, so it is not available inside InitPage.
            get => investmentData;
            set => investmentData = value;
        }
        private TransactionInitiatedViewModel investmentData;
#endif

        #endregion



        /******************************
         * public interface methods
         ******************************/

        #region public methods

#if LEFT_OUT
// Repeats SellTokensPage.PopupHeader.cs's constructor and calls InitPage, found nowhere.
        public SellTokensPage()
        {
            // This must run before InitPage so that the controls stored in the fields exist.
            InitializeComponent();
            this.InitPage();
        }
#endif

        #endregion



        /******************************
         * event handlers
         ******************************/

        #region event handlers

#if LEFT_OUT
// Repeat the main file's handlers with NavigationService and LoggingService, found nowhere.
        // -------------------------------------
        // navigation handling
        // -------------------------------------


        /// <summary>
        /// cancel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void BtnCancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationService.Instance.GoBack();
            }
            catch (Exception ex)
            {
                // The logging task is discarded so a logging failure cannot escape this async void
                // handler, where it would go unobserved on the UI thread.
                _ = LoggingService.Instance.LogExceptionAsync(ex);
            }
        }


        /// <summary>
        /// continue
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtnContinue_Clicked(object sender, EventArgs e)
        {
            try
            {
                // show the confirm popup
                this.popUpConfirmTokensSale.Show();
            }
            catch (Exception ex)
            {
                _ = LoggingService.Instance.LogExceptionAsync(ex);
            }
        }


        /// <summary>
        /// transaction initiated popup closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void transactionInitiatedPopup_Closing(object? sender, EventArgs e)
        {
            // Work is posted to the main thread because the Closing event of the popup control may
            // not be raised there, and the binding change and navigation below must run on it.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // this hides the activity indicator and the outer stacklayout
                    this.ShowBusyIndicator = false;

                    // Navigation goes to the absolute "//Home" route, so this page is left even
                    // though it was pushed onto the stack.
                    await NavigationService.Instance.NavigateToAsync("//Home", true, true);
                }
                catch (Exception ex)
                {
                    _ = LoggingService.Instance.LogExceptionAsync(ex);
                }
            });
        }
#endif

        #endregion



        /******************************
         * layout
         ******************************/

        #region layout

        /// <summary>
        /// builds the page layout
        /// </summary>
        private void InitializeComponent()
        {
            this.Resources = new ResourceDictionary();
            this.Resources.Add("inverter", new InverseBoolConverter());

            Shell.SetNavBarIsVisible(this, true);
            this.SetBinding(Page.TitleProperty, new Binding("Title"));

            var rootGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // -------------------------------------
            // shimmer shown while busy
            // -------------------------------------

            var shimmerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical
            };
            shimmerLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowBusyIndicator"));
            shimmerLayout.Children.Add(new BusyIndicatorShimmerControl());
            rootGrid.Children.Add(shimmerLayout);

            // -------------------------------------
            // page content
            // -------------------------------------

            var outerLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            outerLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowBusyIndicator", converter: GetStaticResource<IValueConverter>("inverter")));

            var mainGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // popups
            var popupLayout = new StackLayout();
            Grid.SetRow(popupLayout, 0);

            popUpConfirmTokensSale = new Syncfusion.Maui.Popup.SfPopup();
            popUpConfirmTokensSale.IsFullScreen = false;
            popUpConfirmTokensSale.Style = GetStaticResource<Style>("SfPopupStyle");
            popUpConfirmTokensSale.StaysOpen = true;
            popUpConfirmTokensSale.HeaderTemplate = new DataTemplate(LoadConfirmTokensSaleHeaderTemplate);
            popUpConfirmTokensSale.ContentTemplate = new DataTemplate(LoadConfirmTokensSaleContentTemplate);
            popupLayout.Children.Add(popUpConfirmTokensSale);

            popUpTransactionInitiated = new TransactionInitiatedPopupViewControl();
            popUpTransactionInitiated.SetValue(TransactionInitiatedPopupViewControl.IsPopupOpenProperty, false);
            popUpTransactionInitiated.SetBinding(TransactionInitiatedPopupViewControl.HeaderTitleProperty, new Binding("LocalizationResourceManager[SellTokensPage_04110]", BindingMode.OneWay));
            popUpTransactionInitiated.SetBinding(TransactionInitiatedPopupViewControl.CloseButtonTextProperty, new Binding("LocalizationResourceManager[General_00110]", BindingMode.OneWay));
            popUpTransactionInitiated.SetBinding(TransactionInitiatedPopupViewControl.MainMessageTextProperty, new Binding("LocalizationResourceManager[WalletPage_01559]", BindingMode.OneWay));
            popUpTransactionInitiated.Closing += this.transactionInitiatedPopup_Closing;
            popupLayout.Children.Add(popUpTransactionInitiated);

            mainGrid.Children.Add(popupLayout);

            // main frame
            var mainFrame = new Frame();
            Grid.SetRow(mainFrame, 1);
            mainFrame.Style = GetStaticResource<Style>("MainPageFrameStyle");

            mainScroll = new ScrollView();

            var scrollLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var contentGrid = new Grid
            {
                Margin = new Thickness(10),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // heading
            var headingGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(headingGrid, 0);
            headingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var headingImage = new Image
            {
                Source = ImageSource.FromFile("sell_large_blue_icon.png"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 50d
            };
            Grid.SetRow(headingImage, 0);
            Grid.SetColumn(headingImage, 0);
            headingGrid.Children.Add(headingImage);

            var headingLabel = new Label();
            Grid.SetRow(headingLabel, 0);
            Grid.SetColumn(headingLabel, 1);
            headingLabel.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[SellTokensPage_04101]", BindingMode.OneWay));
            headingLabel.Style = GetStaticResource<Style>("SectionHeadingStyle");
            headingLabel.Margin = new Thickness(0, 10, 0, 10);
            headingLabel.Padding = new Thickness(0);
            headingLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            headingLabel.TextColor = GetStaticResource<Color>("VeryDarkGray");
            headingLabel.FontAttributes = FontAttributes.None;
            headingGrid.Children.Add(headingLabel);

            contentGrid.Children.Add(headingGrid);

            var headingLine = new HorizontalLineControl();
            Grid.SetRow(headingLine, 1);
            headingLine.LineColor = GetStaticResource<Color>("LogoBlue");
            contentGrid.Children.Add(headingLine);

            // operation disabled message
            var disabledMessageLabel = new Label();
            Grid.SetRow(disabledMessageLabel, 2);
            disabledMessageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayOperationDisabledMessage"));
            disabledMessageLabel.SetBinding(Label.TextProperty, new Binding("OperationDisableReasonMessage"));
            disabledMessageLabel.Style = GetStaticResource<Style>("SectionHeadingStyle");
            disabledMessageLabel.Margin = new Thickness(0, 10, 0, 10);
            disabledMessageLabel.Padding = new Thickness(0);
            disabledMessageLabel.HorizontalOptions = LayoutOptions.Center;
            disabledMessageLabel.TextColor = GetStaticResource<Color>("ErrorRed");
            disabledMessageLabel.FontAttributes = FontAttributes.None;
            contentGrid.Children.Add(disabledMessageLabel);

            // tokens selection
            var tokensGrid = new Grid
            {
                Padding = new Thickness(0, 10, 0, 0),
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(tokensGrid, 3);
            tokensGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tokensGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tokensGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tokensGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tokensGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tokensGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var sliderGrid = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Colors.Transparent
            };
            Grid.SetRow(sliderGrid, 0);

            BudgetRangeSlider = new RangeSliderControl();
            BudgetRangeSlider.SetBinding(RangeSliderControl.IsControlEnabledProperty, new Binding("OperationEnabled"));
            BudgetRangeSlider.SetBinding(RangeSliderControl.SelectedValueProperty, new Binding("NumofTokensToSell"));
            BudgetRangeSlider.SetBinding(RangeSliderControl.SliderMinValueProperty, new Binding("SliderMinValue"));
            BudgetRangeSlider.SetBinding(RangeSliderControl.SliderMaxValueProperty, new Binding("SliderMaxValue"));
            BudgetRangeSlider.SetBinding(RangeSliderControl.SliderStepFrequencyProperty, new Binding("SliderStepFrequency"));
            BudgetRangeSlider.SetBinding(RangeSliderControl.SliderTickFrequencyProperty, new Binding("SliderTickFrequency"));
            sliderGrid.Children.Add(BudgetRangeSlider);

            tokensGrid.Children.Add(sliderGrid);

            var tokensToSellGrid = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(tokensToSellGrid, 1);
            tokensToSellGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tokensToSellGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            tokensToSellGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tokenStackImage = new Image
            {
                WidthRequest = 60d,
                Source = ImageSource.FromFile("token_stack_blue.png"),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(tokenStackImage, 0);
            Grid.SetColumn(tokenStackImage, 0);
            tokensToSellGrid.Children.Add(tokenStackImage);

            var tokensToSellLabel = new Label();
            Grid.SetRow(tokensToSellLabel, 0);
            Grid.SetColumn(tokensToSellLabel, 1);
            tokensToSellLabel.SetBinding(Label.TextProperty, new Binding("NumofTokensToSellLabel"));
            tokensToSellLabel.Style = GetStaticResource<Style>("MoneyLabelStyle");
            tokensToSellLabel.Padding = new Thickness(0);
            tokensToSellLabel.Margin = new Thickness(10, 0, 0, 0);
            tokensToSellLabel.HorizontalOptions = LayoutOptions.Start;
            tokensToSellLabel.VerticalOptions = LayoutOptions.Center;
            tokensToSellLabel.VerticalTextAlignment = TextAlignment.Start;
            tokensToSellGrid.Children.Add(tokensToSellLabel);

            tokensGrid.Children.Add(tokensToSellGrid);

            var tokensLeftCaptionLabel = new Label();
            Grid.SetRow(tokensLeftCaptionLabel, 2);
            tokensLeftCaptionLabel.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[SellTokensPage_04106]", BindingMode.OneWay));
            tokensLeftCaptionLabel.Style = GetStaticResource<Style>("NormalPageTexStyle");
            tokensLeftCaptionLabel.HorizontalTextAlignment = TextAlignment.Center;
            tokensLeftCaptionLabel.FontAttributes = FontAttributes.Bold;
            tokensLeftCaptionLabel.VerticalOptions = LayoutOptions.Center;
            tokensGrid.Children.Add(tokensLeftCaptionLabel);

            var tokensLeftLabel = new Label();
            Grid.SetRow(tokensLeftLabel, 3);
            tokensLeftLabel.SetBinding(Label.TextProperty, new Binding("NumberOfTokensLeftInWalletLabel"));
            tokensLeftLabel.Style = GetStaticResource<Style>("MoneyLabelStyleSmaller");
            tokensLeftLabel.HorizontalTextAlignment = TextAlignment.Center;
            tokensLeftLabel.HorizontalOptions = LayoutOptions.Center;
            tokensLeftLabel.VerticalOptions = LayoutOptions.Center;
            tokensGrid.Children.Add(tokensLeftLabel);

            transactionLimitControl = new TransactionLimitControl();
            Grid.SetRow(transactionLimitControl, 4);
            transactionLimitControl.BindingContext = "";
            transactionLimitControl.HorizontalOptions = LayoutOptions.Center;
            transactionLimitControl.VerticalOptions = LayoutOptions.Start;
            transactionLimitControl.Margin = new Thickness(0);
            transactionLimitControl.Padding = new Thickness(0);
            tokensGrid.Children.Add(transactionLimitControl);

            var sellNoticeLabel = new Label();
            Grid.SetRow(sellNoticeLabel, 5);
            sellNoticeLabel.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[SellTokensPage_04107]", BindingMode.OneWay));
            sellNoticeLabel.HorizontalTextAlignment = TextAlignment.Center;
            sellNoticeLabel.VerticalTextAlignment = TextAlignment.Center;
            sellNoticeLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            sellNoticeLabel.Padding = new Thickness(0);
            sellNoticeLabel.Margin = new Thickness(10, 0, 10, 0);
            sellNoticeLabel.Style = GetStaticResource<Style>("SectionHeadingStyle");
            tokensGrid.Children.Add(sellNoticeLabel);

            contentGrid.Children.Add(tokensGrid);
            scrollLayout.Children.Add(contentGrid);

            var coinStackImage = new Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            coinStackImage.SetBinding(Image.SourceProperty, new Binding("CoinStackFileName"));
            scrollLayout.Children.Add(coinStackImage);

            mainScroll.Content = scrollLayout;
            mainFrame.Content = mainScroll;
            mainGrid.Children.Add(mainFrame);

            // buttons
            var buttonsLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(buttonsLayout, 2);
            buttonsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowBusyIndicator", converter: GetStaticResource<IValueConverter>("inverter")));

            var buttonsGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

            btnCancelSell = new Button();
            Grid.SetColumn(btnCancelSell, 0);
            btnCancelSell.SetBinding(Button.TextProperty, new Binding("LocalizationResourceManager[General_00112]", BindingMode.OneWay));
            btnCancelSell.Margin = new Thickness(5, 0, 5, 5);
            btnCancelSell.Style = GetStaticResource<Style>("SecondaryButtonStyle");
            btnCancelSell.Clicked += this.BtnCancel_Clicked;
            btnCancelSell.HorizontalOptions = LayoutOptions.FillAndExpand;
            btnCancelSell.IsEnabled = true;
            buttonsGrid.Children.Add(btnCancelSell);

            btnContinue = new Button();
            Grid.SetColumn(btnContinue, 1);
            btnContinue.SetBinding(Button.TextProperty, new Binding("LocalizationResourceManager[General_00127]", BindingMode.OneWay));
            btnContinue.Margin = new Thickness(0, 0, 5, 5);
            btnContinue.Style = GetStaticResource<Style>("MainButtonStyle");
            btnContinue.Clicked += this.BtnContinue_Clicked;
            btnContinue.HorizontalOptions = LayoutOptions.FillAndExpand;
            btnContinue.SetBinding(VisualElement.IsEnabledProperty, new Binding("ConfirmButtonEnabled"));
            buttonsGrid.Children.Add(btnContinue);

            buttonsLayout.Children.Add(buttonsGrid);
            mainGrid.Children.Add(buttonsLayout);

            outerLayout.Children.Add(mainGrid);
            rootGrid.Children.Add(outerLayout);

            // -------------------------------------
            // busy indicator
            // -------------------------------------

            busyindicator = new Syncfusion.Maui.Core.SfBusyIndicator();
            busyindicator.SetBinding(Syncfusion.Maui.Core.SfBusyIndicator.IsRunningProperty, new Binding("ShowBusyIndicator"));
            busyindicator.Style = GetStaticResource<Style>("BusyIndicatorStyle");
            rootGrid.Children.Add(busyindicator);

            this.Content = rootGrid;
        }


        /// <summary>
        /// the sale confirmation popup's header: SellTokensPage.PopupHeader.cs's title
        /// </summary>
        private object LoadConfirmTokensSaleHeaderTemplate()
        {
            return this.CreatePopupHeaderTemplate().CreateContent();
        }


        /// <summary>
        /// the sale confirmation popup's content: SellTokensPage.SaleConfirmation.cs's confirmation view
        /// </summary>
        private object LoadConfirmTokensSaleContentTemplate()
        {
            return this.CreateSaleConfirmationView();
        }


        /// <summary>
        /// looks up a resource in the page resources, then in the application resources
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        private T GetStaticResource<T>(string key)
        {
            // Page resources are checked first, so the "inverter" converter added in
            // InitializeComponent is found here and need not exist in the application resources.
            if (this.Resources.TryGetValue(key, out object value)
                || (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)))
            {
                // The cast throws InvalidCastException if the key holds a different type, so each
                // key must match the T its caller asks for.
                return (T)value;
            }

            // A missing key gives null for styles and converters, or a default Color, rather than
            // throwing, so a misspelled key shows up only as missing styling.
            return default;
        }

        #endregion
    }
}
