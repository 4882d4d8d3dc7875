using QuabeTo.Apps.Investor.Views;

namespace QuabeTo.Apps.Investor.Views;
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Popup;
using QuabeTo.Apps.Investor.ViewModels;
public partial class LoginPage : ContentPage
{
	private SfPopup forgotPasswordDialog;
	private SfPopup resetPasswordDialog;
	private SfPopup popUpNeedToUpdateDevice;
	private SfPopup popUpValidateSecurityCode;
	private SfTextInputLayout passwordLayout;
	private Entry password;
	private Button btn_ForgotPassword;
	private SfSwitch switchRememberMe;
	private Button btnRegister;
	private SfBusyIndicator busyindicator;

#if LEFT_OUT
	// A second copy of the constructor in LoginPage.xaml.cs, which also sets the view model.
	public LoginPage()
	{
		InitializeComponent();
	}
#endif

	/// <summary>
	/// Looks up the page's own resources first, then the application's; the application lookup
	/// throws if the key is in neither, so a missing style key fails page construction.
	/// </summary>
	private object GetStaticResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
		{
			return value;
		}
		return Application.Current.Resources[key];
	}

	private static Binding LocalizedText(string key)
	{
		// Builds an indexer path, so for "LoginPage_00212" the text follows whatever value the
		// binding context's manager returns for that key.
		return new Binding("LocalizationResourceManager[" + key + "]", BindingMode.OneWay);
	}

	/// <summary>
	/// Builds the page in code; the resource dictionary is created first because later lookups read
	/// it.
	/// </summary>
	private void InitializeComponent()
	{
		Resources = new ResourceDictionary();
		Resources.Add("inverter", new InverseBoolConverter());
		Shell.SetNavBarIsVisible(this, false);
		Shell.SetTabBarIsVisible(this, false);
		BackgroundImageSource = ImageSource.FromFile("background.png");

		var rootGrid = new Grid
		{
			Margin = new Thickness(0),
			Padding = new Thickness(0)
		};

		var mainStack = new StackLayout
		{
			Margin = new Thickness(0, 0, 0, 0),
			Padding = new Thickness(0),
			VerticalOptions = LayoutOptions.FillAndExpand,
			HorizontalOptions = LayoutOptions.Center,
			BackgroundColor = Colors.Transparent
		};

		var mainGrid = new Grid
		{
			VerticalOptions = LayoutOptions.FillAndExpand,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			BackgroundColor = Colors.Transparent,
			Margin = new Thickness(40, 40, 40, 40)
		};
		mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
		mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

		// Header: logo, version and test mode banner
		var headerGrid = new Grid
		{
			Margin = new Thickness(0),
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Start
		};
		Grid.SetRow(headerGrid, 0);
		headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
		headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
		headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
		headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

		var logo = new Image { VerticalOptions = LayoutOptions.Center };
		Grid.SetRow(logo, 0);
		Grid.SetColumn(logo, 0);
		logo.SetBinding(Image.SourceProperty, "QuabetoLogoFileLocalizedName");
		headerGrid.Children.Add(logo);

		var versionLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Center,
			TextColor = Colors.White,
			Margin = new Thickness(0, 50, 0, 0)
		};
		Grid.SetRow(versionLabel, 1);
		Grid.SetColumnSpan(versionLabel, 3);
		var versionTitleSpan = new Span();
		versionTitleSpan.SetBinding(Span.TextProperty, LocalizedText("LoginPage_00212"));
		versionTitleSpan.FontSize = (double)GetStaticResource("StandardFontSize");
		var versionSpan = new Span();
		versionSpan.SetBinding(Span.TextProperty, "AppVersion");
		var versionText = new FormattedString();
		versionText.Spans.Add(versionTitleSpan);
		versionText.Spans.Add(new Span { Text = ": " });
		versionText.Spans.Add(versionSpan);
		versionLabel.FormattedText = versionText;
		headerGrid.Children.Add(versionLabel);

		var testModeLabel = new Label
		{
			Margin = new Thickness(0, 50, 0, 0),
			HorizontalOptions = LayoutOptions.Center,
			Text = "TEST MODE",
			TextColor = Colors.OrangeRed,
			BackgroundColor = Colors.Black,
			FontAttributes = FontAttributes.Bold,
			FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
		};
		Grid.SetRow(testModeLabel, 2);
		Grid.SetColumnSpan(testModeLabel, 3);
		testModeLabel.SetBinding(VisualElement.IsVisibleProperty, "IsTestMode");
		headerGrid.Children.Add(testModeLabel);

		mainGrid.Children.Add(headerGrid);

		// Popups
		var popupStack = new StackLayout();
		Grid.SetRow(popupStack, 1);

		forgotPasswordDialog = new SfPopup
		{
			ShowFooter = true,
			FooterHeight = 50,
			Style = (Style)GetStaticResource("SfPopupStyle"),
			HeaderTemplate = new DataTemplate(new ForgotPasswordHeaderTemplate { root = this }.LoadDataTemplate),
			ContentTemplate = new DataTemplate(new ForgotPasswordContentTemplate { root = this }.LoadDataTemplate),
			FooterTemplate = new DataTemplate(new ForgotPasswordFooterTemplate { root = this }.LoadDataTemplate)
		};
		popupStack.Children.Add(forgotPasswordDialog);

		resetPasswordDialog = new SfPopup
		{
			ShowFooter = true,
			FooterHeight = 50,
			Style = (Style)GetStaticResource("SfPopupStyle"),
			HeaderTemplate = new DataTemplate(new ResetPasswordHeaderTemplate { root = this }.LoadDataTemplate),
			ContentTemplate = new DataTemplate(new ResetPasswordContentTemplate { root = this }.LoadDataTemplate),
			FooterTemplate = new DataTemplate(new ResetPasswordFooterTemplate { root = this }.LoadDataTemplate)
		};
		popupStack.Children.Add(resetPasswordDialog);

		popUpNeedToUpdateDevice = new SfPopup
		{
			StaysOpen = true,
			HeightRequest = 300,
			Style = (Style)GetStaticResource("SfPopupStyle"),
			HeaderTemplate = new DataTemplate(new NeedToUpdateDeviceHeaderTemplate { root = this }.LoadDataTemplate),
			ContentTemplate = new DataTemplate(new NeedToUpdateDeviceContentTemplate { root = this }.LoadDataTemplate)
		};
		popUpNeedToUpdateDevice.SetBinding(SfPopup.IsOpenProperty, "NeedsToUpdatePopupOpen");
		popupStack.Children.Add(popUpNeedToUpdateDevice);

		popUpValidateSecurityCode = new SfPopup
		{
			StaysOpen = true,
			Style = (Style)GetStaticResource("SfPopupStyle"),
			HeaderTemplate = new DataTemplate(new ValidateSecurityCodeHeaderTemplate { root = this }.LoadDataTemplate),
			ContentTemplate = new DataTemplate(new ValidateSecurityCodeContentTemplate { root = this }.LoadDataTemplate)
		};
		popUpValidateSecurityCode.SetBinding(SfPopup.IsOpenProperty, "ValidateSecurityCodePopupOpen");
		popUpValidateSecurityCode.Closed += popUpValidateSecurityCode_Closed;
		popupStack.Children.Add(popUpValidateSecurityCode);

		mainGrid.Children.Add(popupStack);

		// Login form
		var loginGrid = new Grid
		{
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.EndAndExpand,
			BackgroundColor = Colors.Transparent
		};
		Grid.SetRow(loginGrid, 2);
		for (int row = 0; row < 6; row++)
		{
			loginGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		}

		var userNameLayout = new SfTextInputLayout
		{
			ContainerType = ContainerType.None,
			IsHintAlwaysFloated = true,
			Style = (Style)GetStaticResource("SfTextInputLayoutStyle")
		};
		Grid.SetRow(userNameLayout, 0);
		userNameLayout.SetBinding(SfTextInputLayout.HasErrorProperty, "IsLoginUserNameEmpty");
		userNameLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, LocalizedText("LoginPage_00201"));
		var userNameEntry = new Entry
		{
			Style = (Style)GetStaticResource("MainEntryStyle"),
			BackgroundColor = Colors.Transparent,
			TextColor = Colors.White,
			PlaceholderColor = Colors.White
		};
		userNameEntry.SetBinding(Entry.PlaceholderProperty, LocalizedText("LoginPage_00210"));
		userNameEntry.SetBinding(Entry.TextProperty, "LoginUserName");
		userNameLayout.Content = userNameEntry;
		loginGrid.Children.Add(userNameLayout);

		passwordLayout = new SfTextInputLayout
		{
			EnablePasswordVisibilityToggle = true,
			ContainerType = ContainerType.None,
			IsHintAlwaysFloated = true,
			Style = (Style)GetStaticResource("SfTextInputLayoutStyle")
		};
		Grid.SetRow(passwordLayout, 1);
		passwordLayout.SetBinding(SfTextInputLayout.HasErrorProperty, "IsPasswordEmpty");
		passwordLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, LocalizedText("LoginPage_00202"));
		password = new Entry
		{
			IsPassword = true,
			Style = (Style)GetStaticResource("MainEntryStyle"),
			BackgroundColor = Colors.Transparent,
			TextColor = Colors.White,
			PlaceholderColor = Colors.White
		};
		password.SetBinding(Entry.PlaceholderProperty, LocalizedText("LoginPage_00211"));
		password.SetBinding(Entry.TextProperty, "Password");
		passwordLayout.Content = password;
		loginGrid.Children.Add(passwordLayout);

		btn_ForgotPassword = new Button
		{
			Margin = new Thickness(0, 0, 0, 0),
			Style = (Style)GetStaticResource("LinkButtonStyle")
		};
		Grid.SetRow(btn_ForgotPassword, 2);
		btn_ForgotPassword.SetBinding(Button.TextProperty, LocalizedText("LoginPage_00203"));
		btn_ForgotPassword.Clicked += btn_ForgotPassword_Clicked;
		loginGrid.Children.Add(btn_ForgotPassword);

		var logInButton = new Button
		{
			Margin = new Thickness(0, 20, 0, 0),
			Style = (Style)GetStaticResource("MainButtonStyle")
		};
		Grid.SetRow(logInButton, 3);
		logInButton.SetBinding(Button.TextProperty, LocalizedText("LoginPage_00205"));
		logInButton.Clicked += LogInButton_OnClicked;
		loginGrid.Children.Add(logInButton);

		var rememberMeGrid = new Grid
		{
			VerticalOptions = LayoutOptions.Center,
			Margin = new Thickness(0, 15, 0, 15)
		};
		Grid.SetRow(rememberMeGrid, 4);
		rememberMeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		rememberMeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
		rememberMeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

		switchRememberMe = new SfSwitch
		{
			Style = (Style)GetStaticResource("SFSwitchStyle")
		};
		Grid.SetRow(switchRememberMe, 0);
		Grid.SetColumn(switchRememberMe, 0);
		switchRememberMe.SetBinding(SfSwitch.IsOnProperty, "RememberMe");
		switchRememberMe.StateChanged += SfSwitchRememberMe_StateChanged;
		rememberMeGrid.Children.Add(switchRememberMe);

		var rememberMeLabel = new Label
		{
			Style = (Style)GetStaticResource("MainSwitchTitleStyle"),
			TextColor = Colors.White
		};
		Grid.SetRow(rememberMeLabel, 0);
		Grid.SetColumn(rememberMeLabel, 1);
		rememberMeLabel.SetBinding(Label.TextProperty, LocalizedText("LoginPage_00204"));
		rememberMeGrid.Children.Add(rememberMeLabel);

		loginGrid.Children.Add(rememberMeGrid);

		btnRegister = new Button
		{
			Style = (Style)GetStaticResource("MainButtonStyle")
		};
		Grid.SetRow(btnRegister, 5);
		btnRegister.SetBinding(Button.TextProperty, LocalizedText("LoginPage_00206"));
		btnRegister.Clicked += btnRegister_Clicked;
		loginGrid.Children.Add(btnRegister);

		mainGrid.Children.Add(loginGrid);
		mainStack.Children.Add(mainGrid);
		rootGrid.Children.Add(mainStack);

		busyindicator = new SfBusyIndicator
		{
			Style = (Style)GetStaticResource("BusyIndicatorStyle")
		};
		busyindicator.SetBinding(SfBusyIndicator.IsRunningProperty, "ShowBusyIndicator");
		rootGrid.Children.Add(busyindicator);

		Content = rootGrid;
	}
}
