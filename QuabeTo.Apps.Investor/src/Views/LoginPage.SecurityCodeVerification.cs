namespace QuabeTo.Apps.Investor.Views;

using Microsoft.Maui.Controls.Internals;
using QuabeTo.Apps.Investor.Resources.Localization;
using QuabeTo.Apps.Investor.ViewModels;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Inputs;

public partial class LoginPage : ContentPage
{
#if LEFT_OUT
	// A second copy of the constructor in LoginPage.xaml.cs; LoginViewModel has no parameterless constructor.
	public LoginPage()
	{
        this.InitializeComponent();
        // Set after InitializeComponent, so bindings declared in the page resolve against this
        // view model.
        BindingContext = new LoginViewModel();
	}
#endif

	/// <summary>
	/// Builds the security-code view: heading in row 0, code box in row 1, buttons in row 3.
	/// </summary>
	private View CreateSecurityCodeVerificationContent()
	{
		var titleLabel = new Label();
		Grid.SetRow(titleLabel, 0);
		// The indexer binding looks up the text in the localization manager at run time.
		titleLabel.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[HomePage_01403]", BindingMode.OneWay));
		titleLabel.Style = FindStaticResource("NormalPageTexStyle") as Style;
		titleLabel.TextColor = FindStaticResource("VeryDarkGray") as Color;
		titleLabel.Padding = new Thickness(0);
		titleLabel.Margin = new Thickness(10, 5, 10, 5);

		var enterSecurityCode = new SfMaskedEntry
		{
			StyleId = "enterSecurityCode",
			Margin = new Thickness(0)
		};
		// Two-way by default for this property, so the entered code reaches
		// VerificationCodeEntered on the view model.
		enterSecurityCode.SetBinding(SfMaskedEntry.ValueProperty, new Binding("VerificationCodeEntered"));
		// Five digit slots separated by spaces, so the code is limited to five numeric characters.
		enterSecurityCode.Mask = "0 0 0 0 0";
		enterSecurityCode.MaskType = MaskedEntryMaskType.Simple;
		enterSecurityCode.Keyboard = Keyboard.Numeric;
		// The unboxing cast throws if "PINEntryFontSize" is found in neither dictionary (null) or
		// is not stored as a double, unlike the "as" casts elsewhere, which just yield null.
		enterSecurityCode.FontSize = (double)FindStaticResource("PINEntryFontSize");
		enterSecurityCode.FontAttributes = FontAttributes.Bold;
		enterSecurityCode.Style = FindStaticResource("SfMaskedEntryStyle") as Style;
		enterSecurityCode.HorizontalTextAlignment = TextAlignment.Center;

		var securityCodeFrame = new Frame
		{
			BorderColor = Colors.LightGray,
			HasShadow = false,
			Margin = new Thickness(5, 0, 5, 0),
			Padding = new Thickness(0),
			BackgroundColor = Colors.White,
			VerticalOptions = LayoutOptions.Fill,
			HorizontalOptions = LayoutOptions.Fill,
			Content = enterSecurityCode
		};
		Grid.SetRow(securityCodeFrame, 1);

		var btnCancelPINVerification = new SfButton
		{
			StyleId = "btnCancelPINVerification"
		};
		Grid.SetRow(btnCancelPINVerification, 0);
		Grid.SetColumn(btnCancelPINVerification, 0);
		btnCancelPINVerification.SetBinding(SfButton.TextProperty, new Binding("LocalizationResourceManager[General_00112]", BindingMode.OneWay));
		btnCancelPINVerification.Margin = new Thickness(5, 0, 5, 0);
		btnCancelPINVerification.Style = FindStaticResource("SfSecondaryButtonStyle") as Style;
		btnCancelPINVerification.Clicked += btnCancelSecurityCodeVerification_Clicked;
		btnCancelPINVerification.HorizontalOptions = LayoutOptions.FillAndExpand;
		btnCancelPINVerification.IsEnabled = true;

		var btnSubmitSecurityCodeVerification = new SfButton
		{
			StyleId = "btnSubmitSecurityCodeVerification"
		};
		Grid.SetRow(btnSubmitSecurityCodeVerification, 0);
		Grid.SetColumn(btnSubmitSecurityCodeVerification, 1);
		btnSubmitSecurityCodeVerification.SetBinding(SfButton.TextProperty, new Binding("LocalizationResourceManager[General_00113]", BindingMode.OneWay));
		btnSubmitSecurityCodeVerification.Margin = new Thickness(5, 0, 5, 0);
		btnSubmitSecurityCodeVerification.Style = FindStaticResource("SfMainButtonStyle") as Style;
		btnSubmitSecurityCodeVerification.ImageSource = ImageSource.FromFile("ic_verified_yellow.png");
		btnSubmitSecurityCodeVerification.ImageSize = 25;
		btnSubmitSecurityCodeVerification.ShowIcon = true;
		btnSubmitSecurityCodeVerification.Clicked += btnSubmitSecurityCodeVerification_Clicked;
		btnSubmitSecurityCodeVerification.HorizontalOptions = LayoutOptions.FillAndExpand;
		btnSubmitSecurityCodeVerification.IsEnabled = true;

		var buttonsGrid = new Grid
		{
			VerticalOptions = LayoutOptions.FillAndExpand,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			RowDefinitions =
			{
				new RowDefinition(GridLength.Auto)
			},
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(50, GridUnitType.Star)),
				new ColumnDefinition(new GridLength(50, GridUnitType.Star))
			}
		};
		buttonsGrid.Children.Add(btnCancelPINVerification);
		buttonsGrid.Children.Add(btnSubmitSecurityCodeVerification);

		var buttonsLayout = new StackLayout
		{
			HorizontalOptions = LayoutOptions.FillAndExpand,
			Orientation = StackOrientation.Horizontal,
			Margin = new Thickness(0, 5, 0, 5),
			Padding = new Thickness(0)
		};
		// Row 3 of the content grid; row 2 stays empty. The row and column set on each button
		// apply only inside buttonsGrid.
		Grid.SetRow(buttonsLayout, 3);
		buttonsLayout.Children.Add(buttonsGrid);

		var contentGrid = new Grid
		{
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Start,
			RowDefinitions =
			{
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto)
			}
		};
		contentGrid.Children.Add(titleLabel);
		contentGrid.Children.Add(securityCodeFrame);
		contentGrid.Children.Add(buttonsLayout);

		var securityCodeLayout = new StackLayout
		{
			Margin = new Thickness(5, 0, 5, 10),
			Padding = new Thickness(0),
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.FillAndExpand
		};
		securityCodeLayout.Children.Add(contentGrid);

		// The view is built in code, so its named controls are registered in a scope of their own
		// on the returned layout so they can be found by name there.
		INameScope nameScope = new NameScope();
		NameScope.SetNameScope(securityCodeLayout, nameScope);
		nameScope.RegisterName("enterSecurityCode", enterSecurityCode);
		nameScope.RegisterName("btnCancelPINVerification", btnCancelPINVerification);
		nameScope.RegisterName("btnSubmitSecurityCodeVerification", btnSubmitSecurityCodeVerification);

		return securityCodeLayout;
	}

	/// <summary>
	/// Looks up a resource on the page first, then in the application dictionary, so a page entry
	/// overrides an application entry with the same key. Returns null when neither holds the key.
	/// </summary>
	private object FindStaticResource(string key)
	{
		if (Resources != null && Resources.TryGetValue(key, out var value))
		{
			return value;
		}

		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
		{
			return value;
		}

		return null;
	}
}
