/*
 * Builds the card deposit page in code, binding every control to the page's binding context. It
 * creates the named controls, registers them in the page's name scope and stores them in fields. A
 * shimmer placeholder and the busy indicator show while ShowBusyIndicator is true. The form and
 * buttons use the inverter resource to show otherwise, so that resource must be added before those
 * bindings look it up.
 */
#pragma warning disable
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace QuabeTo.Apps.Investor.Views
{
	public partial class CardDepositPage : ContentPage
	{
		private Controls.TransactionInitiatedPopupViewControl popUpTransactionInitiated;
		private Controls.TransactionCompletedPopupViewControl popUpTransactionCompleted;
		private Controls.GeneralSelectViewControl selectCardViewControl;
		private Controls.PaymentCardCompactViewControl paymentCardViewControl;
		/// <summary>
		/// The slider reads and writes DepositAmount, and its limits, step and tick frequency come
		/// from view-model properties.
		/// </summary>
		private Controls.RangeSliderControl AmountSlider;
		private Controls.TransactionLimitControl transactionLimitControl;
		private global::Syncfusion.Maui.Core.SfBusyIndicator busyindicator;

		/// <summary>
		/// Tells nullable analysis that all seven control fields are assigned once this method
		/// returns.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(popUpTransactionInitiated))]
		[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(popUpTransactionCompleted))]
		[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(selectCardViewControl))]
		[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(paymentCardViewControl))]
		[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(AmountSlider))]
		[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(transactionLimitControl))]
		[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(busyindicator))]
		private void InitializeComponent()
		{
			object FindResource(string key)
			{
				if (Resources.TryGetValue(key, out var value))
					return value;
				return Application.Current.Resources[key];
			}

			var inverter = new ViewModels.InverseBoolConverter();
			var popUpTransactionInitiated = new Controls.TransactionInitiatedPopupViewControl();
			var popUpTransactionCompleted = new Controls.TransactionCompletedPopupViewControl();
			var selectCardViewControl = new Controls.GeneralSelectViewControl();
			var paymentCardViewControl = new Controls.PaymentCardCompactViewControl();
			var AmountSlider = new Controls.RangeSliderControl();
			var transactionLimitControl = new Controls.TransactionLimitControl();
			var busyindicator = new global::Syncfusion.Maui.Core.SfBusyIndicator();

			var nameScope = global::Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this) ?? new global::Microsoft.Maui.Controls.Internals.NameScope();
			global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, nameScope);
			void Register(string name, Element element)
			{
				nameScope.RegisterName(name, element);
				if (element.StyleId == null)
					element.StyleId = name;
			}
			Register("popUpTransactionInitiated", popUpTransactionInitiated);
			Register("popUpTransactionCompleted", popUpTransactionCompleted);
			Register("selectCardViewControl", selectCardViewControl);
			Register("paymentCardViewControl", paymentCardViewControl);
			Register("AmountSlider", AmountSlider);
			Register("transactionLimitControl", transactionLimitControl);
			Register("busyindicator", busyindicator);
			this.popUpTransactionInitiated = popUpTransactionInitiated;
			this.popUpTransactionCompleted = popUpTransactionCompleted;
			this.selectCardViewControl = selectCardViewControl;
			this.paymentCardViewControl = paymentCardViewControl;
			this.AmountSlider = AmountSlider;
			this.transactionLimitControl = transactionLimitControl;
			this.busyindicator = busyindicator;

			var resources = new ResourceDictionary();
			Resources = resources;
			resources.Add("inverter", inverter);
			Shell.SetNavBarIsVisible(this, true);
			SetBinding(Page.TitleProperty, new Binding("Title"));

			var rootGrid = new Grid
			{
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			var pageStack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0d),
				BackgroundColor = (Color)FindResource("PrimaryPageBackground")
			};

			var shimmerStack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Orientation = StackOrientation.Vertical
			};
			shimmerStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowBusyIndicator"));
			shimmerStack.Children.Add(new Controls.BusyIndicatorShimmerControl());
			pageStack.Children.Add(shimmerStack);

			var contentGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			contentGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowBusyIndicator", converter: (IValueConverter)FindResource("inverter")));
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var popupStack = new StackLayout();
			Grid.SetRow(popupStack, 0);
			popUpTransactionInitiated.SetValue(Controls.TransactionInitiatedPopupViewControl.IsPopupOpenProperty, false);
			popUpTransactionInitiated.SetBinding(Controls.TransactionInitiatedPopupViewControl.HeaderTitleProperty, new Binding("LocalizationResourceManager[DepositGeneral_04310]", BindingMode.OneWay));
			popUpTransactionInitiated.SetBinding(Controls.TransactionInitiatedPopupViewControl.CloseButtonTextProperty, new Binding("LocalizationResourceManager[General_00110]", BindingMode.OneWay));
			popUpTransactionInitiated.SetBinding(Controls.TransactionInitiatedPopupViewControl.MainMessageTextProperty, new Binding("LocalizationResourceManager[WalletPage_01559]", BindingMode.OneWay));
			popUpTransactionInitiated.Closing += popUpTransactionInitiated_Closing;
			popupStack.Children.Add(popUpTransactionInitiated);
			popUpTransactionCompleted.SetValue(Controls.TransactionCompletedPopupViewControl.IsPopupOpenProperty, false);
			popUpTransactionCompleted.SetBinding(Controls.TransactionCompletedPopupViewControl.HeaderTitleProperty, new Binding("LocalizationResourceManager[DepositGeneral_04311]", BindingMode.OneWay));
			popUpTransactionCompleted.SetBinding(Controls.TransactionCompletedPopupViewControl.CloseButtonTextProperty, new Binding("LocalizationResourceManager[General_00110]", BindingMode.OneWay));
			popUpTransactionCompleted.SetBinding(Controls.TransactionCompletedPopupViewControl.MainMessageTextProperty, new Binding("LocalizationResourceManager[WalletPage_01559]", BindingMode.OneWay));
			popUpTransactionCompleted.Closing += popUpTransactionInitiated_Closing;
			popupStack.Children.Add(popUpTransactionCompleted);
			contentGrid.Children.Add(popupStack);

			var mainFrame = new Frame
			{
				Style = (Style)FindResource("MainPageFrameStyle")
			};
			Grid.SetRow(mainFrame, 1);

			var scrollStack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.Center
			};

			var formGrid = new Grid
			{
				Padding = new Thickness(10d, 10d, 10d, 10d),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55d) });
			formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var headingLabel = new Label();
			Grid.SetRow(headingLabel, 0);
			headingLabel.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[DepositCreditCardPage_04401]", BindingMode.OneWay));
			headingLabel.Style = (Style)FindResource("PageHeadingStyle");
			headingLabel.Margin = new Thickness(0d, 10d, 0d, 10d);
			headingLabel.Padding = new Thickness(0d);
			headingLabel.HorizontalOptions = LayoutOptions.Center;
			headingLabel.TextColor = (Color)FindResource("VeryDarkGray");
			headingLabel.FontAttributes = FontAttributes.Bold;
			formGrid.Children.Add(headingLabel);

			var paymentTypeImage = new Image();
			Grid.SetRow(paymentTypeImage, 1);
			paymentTypeImage.Margin = new Thickness(0d, 0d, 0d, 10d);
			paymentTypeImage.SetBinding(Image.SourceProperty, new Binding("PaymentTypeModel.IconFileName"));
			paymentTypeImage.HeightRequest = 40d;
			paymentTypeImage.HorizontalOptions = LayoutOptions.Center;
			paymentTypeImage.VerticalOptions = LayoutOptions.CenterAndExpand;
			formGrid.Children.Add(paymentTypeImage);

			var horizontalLine = new Controls.HorizontalLineControl();
			Grid.SetRow(horizontalLine, 2);
			horizontalLine.LineColor = (Color)FindResource("LogoBlue");
			formGrid.Children.Add(horizontalLine);

			var disabledMessageLabel = new Label();
			Grid.SetRow(disabledMessageLabel, 3);
			disabledMessageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayOperationDisabledMessage"));
			disabledMessageLabel.SetBinding(Label.TextProperty, new Binding("OperationDisableReasonMessage"));
			disabledMessageLabel.Style = (Style)FindResource("SectionHeadingStyle");
			disabledMessageLabel.Margin = new Thickness(0d, 10d, 0d, 10d);
			disabledMessageLabel.Padding = new Thickness(0d);
			disabledMessageLabel.HorizontalOptions = LayoutOptions.Center;
			disabledMessageLabel.TextColor = (Color)FindResource("ErrorRed");
			disabledMessageLabel.FontAttributes = FontAttributes.None;
			formGrid.Children.Add(disabledMessageLabel);

			Grid.SetRow(selectCardViewControl, 4);
			selectCardViewControl.Margin = new Thickness(0d, 10d, 0d, 0d);
			selectCardViewControl.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCardSelected", converter: (IValueConverter)FindResource("inverter")));
			selectCardViewControl.SetBinding(VisualElement.IsEnabledProperty, new Binding("OperationEnabled"));
			selectCardViewControl.SetBinding(Controls.GeneralSelectViewControl.CaptionTextProperty, new Binding("LocalizationResourceManager[WalletPage_01514]", BindingMode.OneWay));
			selectCardViewControl.ItemTapped += SelectPaymentCardViewControl_ItemTapped;
			formGrid.Children.Add(selectCardViewControl);

			Grid.SetRow(paymentCardViewControl, 4);
			paymentCardViewControl.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCardSelected"));
			paymentCardViewControl.SetBinding(Controls.PaymentCardCompactViewControl.CardImageFileProperty, new Binding("SelCard.PaymentCardType.ImageFileName"));
			paymentCardViewControl.SetBinding(Controls.PaymentCardCompactViewControl.IsDebitProperty, new Binding("SelCard.IsDebit"));
			paymentCardViewControl.SetBinding(Controls.PaymentCardCompactViewControl.CardDisplayLabelProperty, new Binding("SelCard.CardDisplayLabel"));
			paymentCardViewControl.SetValue(Controls.PaymentCardCompactViewControl.RightArrowVisibleProperty, true);
			paymentCardViewControl.ItemTapped += PaymentCardViewControl_ItemTapped;
			formGrid.Children.Add(paymentCardViewControl);

			var amountHintLabel = new Label();
			Grid.SetRow(amountHintLabel, 5);
			amountHintLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("OperationEnabled"));
			amountHintLabel.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[DepositGeneral_04301]", BindingMode.OneWay));
			amountHintLabel.Style = (Style)FindResource("SectionHeadingStyle");
			amountHintLabel.Margin = new Thickness(0d, 10d, 0d, 0d);
			amountHintLabel.Padding = new Thickness(0d);
			amountHintLabel.HorizontalOptions = LayoutOptions.Center;
			amountHintLabel.TextColor = (Color)FindResource("VeryDarkGray");
			amountHintLabel.FontAttributes = FontAttributes.None;
			formGrid.Children.Add(amountHintLabel);

			var amountGrid = new Grid
			{
				Padding = new Thickness(0d, 10d, 0d, 0d),
				Margin = new Thickness(0d),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(amountGrid, 6);
			amountGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60d) });
			amountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			amountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			Grid.SetRow(AmountSlider, 0);
			AmountSlider.SetBinding(Controls.RangeSliderControl.IsControlEnabledProperty, new Binding("OperationEnabled"));
			AmountSlider.SetBinding(Controls.RangeSliderControl.SelectedValueProperty, new Binding("DepositAmount"));
			AmountSlider.SetBinding(Controls.RangeSliderControl.SliderMinValueProperty, new Binding("SliderMinValue"));
			AmountSlider.SetBinding(Controls.RangeSliderControl.SliderMaxValueProperty, new Binding("SliderMaxValue"));
			AmountSlider.SetBinding(Controls.RangeSliderControl.SliderStepFrequencyProperty, new Binding("SliderStepFrequency"));
			AmountSlider.SetBinding(Controls.RangeSliderControl.SliderTickFrequencyProperty, new Binding("SliderTickFrequency"));
			amountGrid.Children.Add(AmountSlider);

			var amountCaptionLabel = new Label();
			Grid.SetRow(amountCaptionLabel, 1);
			amountCaptionLabel.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[DepositGeneral_04300]", BindingMode.OneWay));
			amountCaptionLabel.Style = (Style)FindResource("SectionHeadingStyle");
			amountCaptionLabel.Margin = new Thickness(0d);
			amountCaptionLabel.Padding = new Thickness(0d);
			amountCaptionLabel.FontAttributes = FontAttributes.Bold;
			amountCaptionLabel.HorizontalOptions = LayoutOptions.Center;
			amountGrid.Children.Add(amountCaptionLabel);

			var amountValueLabel = new Label();
			Grid.SetRow(amountValueLabel, 2);
			amountValueLabel.SetBinding(Label.TextProperty, new Binding("DepositAmountLabel"));
			amountValueLabel.Style = (Style)FindResource("MoneyLabelStyle");
			amountValueLabel.HorizontalOptions = LayoutOptions.Center;
			amountGrid.Children.Add(amountValueLabel);
			formGrid.Children.Add(amountGrid);

			Grid.SetRow(transactionLimitControl, 7);
			transactionLimitControl.BindingContext = "";
			transactionLimitControl.HorizontalOptions = LayoutOptions.Center;
			transactionLimitControl.Margin = new Thickness(0d);
			transactionLimitControl.SetValue(global::Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0d));
			formGrid.Children.Add(transactionLimitControl);

			var referenceFrame = new Frame
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0d),
				Margin = new Thickness(10d, 10d, 10d, 5d),
				HasShadow = false,
				BorderColor = (Color)FindResource("LogoBlue"),
				CornerRadius = 5f,
				BackgroundColor = (Color)FindResource("PrimaryControlBackground")
			};
			Grid.SetRow(referenceFrame, 8);

			var referenceGrid = new Grid
			{
				Padding = new Thickness(0d),
				Margin = new Thickness(10d, 10d, 10d, 10d),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			referenceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			referenceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var referenceCaptionSpan = new Span
			{
				FontSize = (double)FindResource("StandardFontSize"),
				FontAttributes = FontAttributes.Bold,
				TextColor = (Color)FindResource("VeryDarkGray")
			};
			referenceCaptionSpan.SetBinding(Span.TextProperty, new Binding("LocalizationResourceManager[DepositGeneral_04312]", BindingMode.OneWay));
			var separatorSpan = new Span
			{
				Text = ": ",
				FontSize = (double)FindResource("StandardFontSize"),
				TextColor = (Color)FindResource("VeryDarkGray")
			};
			var referenceNumberSpan = new Span
			{
				FontSize = (double)FindResource("StandardFontSize"),
				TextColor = (Color)FindResource("LogoBlue"),
				FontAttributes = FontAttributes.Bold
			};
			referenceNumberSpan.SetBinding(Span.TextProperty, new Binding("TransactionReferenceNumber"));
			var referenceLabel = new Label
			{
				FormattedText = new FormattedString { Spans = { referenceCaptionSpan, separatorSpan, referenceNumberSpan } }
			};
			Grid.SetRow(referenceLabel, 0);
			referenceGrid.Children.Add(referenceLabel);

			var openBracketSpan = new Span
			{
				Text = "(",
				FontSize = (double)FindResource("StandardFontSize"),
				TextColor = (Color)FindResource("LogoBlue")
			};
			var referenceNoteSpan = new Span
			{
				FontSize = (double)FindResource("StandardFontSize"),
				FontAttributes = FontAttributes.Italic,
				TextColor = (Color)FindResource("LogoBlue")
			};
			referenceNoteSpan.SetBinding(Span.TextProperty, new Binding("LocalizationResourceManager[DepositGeneral_04313]", BindingMode.OneWay));
			var closeBracketSpan = new Span
			{
				Text = ")",
				FontSize = (double)FindResource("StandardFontSize"),
				TextColor = (Color)FindResource("LogoBlue")
			};
			var referenceNoteLabel = new Label
			{
				FormattedText = new FormattedString { Spans = { openBracketSpan, referenceNoteSpan, closeBracketSpan } }
			};
			Grid.SetRow(referenceNoteLabel, 1);
			referenceGrid.Children.Add(referenceNoteLabel);
			referenceFrame.Content = referenceGrid;
			formGrid.Children.Add(referenceFrame);

			var infoFrame = new Frame
			{
				Style = (Style)FindResource("SectionFrameStyle"),
				Padding = new Thickness(0d),
				Margin = new Thickness(10d, 10d, 10d, 5d)
			};
			Grid.SetRow(infoFrame, 9);
			var infoLabel = new Label();
			infoLabel.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[WalletPage_01558]", BindingMode.OneWay));
			infoLabel.FontSize = (double)FindResource("StandardFontSize");
			infoLabel.Margin = new Thickness(10d);
			infoLabel.Padding = new Thickness(0d);
			infoLabel.HorizontalOptions = LayoutOptions.Center;
			infoLabel.TextColor = (Color)FindResource("VeryDarkGray");
			infoLabel.FontAttributes = FontAttributes.None;
			infoFrame.Content = infoLabel;
			formGrid.Children.Add(infoFrame);
			scrollStack.Children.Add(formGrid);

			var cardStackImage = new Image
			{
				Source = ImageSource.FromFile("card_stack_gray.png"),
				HeightRequest = 100d,
				Margin = new Thickness(0d),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.End
			};
			scrollStack.Children.Add(cardStackImage);

			var scrollView = new ScrollView
			{
				Content = scrollStack
			};
			mainFrame.Content = scrollView;
			contentGrid.Children.Add(mainFrame);

			var buttonStack = new StackLayout
			{
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical
			};
			Grid.SetRow(buttonStack, 2);
			buttonStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowBusyIndicator", converter: (IValueConverter)FindResource("inverter")));

			var buttonGrid = new Grid
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50d, GridUnitType.Star) });
			buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50d, GridUnitType.Star) });

			var cancelButton = new Button();
			Grid.SetColumn(cancelButton, 0);
			cancelButton.SetBinding(Button.TextProperty, new Binding("LocalizationResourceManager[General_00112]", BindingMode.OneWay));
			cancelButton.Margin = new Thickness(5d, 0d, 5d, 5d);
			cancelButton.Style = (Style)FindResource("SecondaryButtonStyle");
			cancelButton.Clicked += BtnCancel_Clicked;
			cancelButton.HorizontalOptions = LayoutOptions.FillAndExpand;
			cancelButton.IsEnabled = true;
			buttonGrid.Children.Add(cancelButton);

			var confirmButton = new Button();
			Grid.SetColumn(confirmButton, 1);
			confirmButton.SetBinding(Button.TextProperty, new Binding("LocalizationResourceManager[General_00113]", BindingMode.OneWay));
			confirmButton.Margin = new Thickness(0d, 0d, 5d, 5d);
			confirmButton.Style = (Style)FindResource("MainButtonStyle");
			confirmButton.Clicked += BtnConfirm_Clicked;
			confirmButton.HorizontalOptions = LayoutOptions.FillAndExpand;
			confirmButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("ConfirmButtonEnabled"));
			buttonGrid.Children.Add(confirmButton);
			buttonStack.Children.Add(buttonGrid);
			contentGrid.Children.Add(buttonStack);
			pageStack.Children.Add(contentGrid);
			rootGrid.Children.Add(pageStack);

			busyindicator.SetBinding(global::Syncfusion.Maui.Core.SfBusyIndicator.IsRunningProperty, new Binding("ShowBusyIndicator"));
			busyindicator.Style = (Style)FindResource("BusyIndicatorStyle");
			rootGrid.Children.Add(busyindicator);

			Content = rootGrid;
		}
	}
}
