/*
 * Builds a password-change page in code, binding the reset-password popup, three password fields
 * and the cancel and confirm buttons to the binding context. ShowBusyIndicator switches the view:
 * when true the shimmer and busy indicator show, and the inverse converter hides the form and
 * buttons.
 */
namespace QuabeTo.Apps.Investor.Views;

using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Popup;

public partial class SecurityPage : ContentPage
{
    private SfPopup forgotPasswordDialog;
    private ScrollView mainScroll;
    private Button btn_ForgotPassword;
    private Button btnCancel;
    private Button btnConfirm;
    private SfBusyIndicator busyindicator;

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(forgotPasswordDialog))]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(mainScroll))]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(btn_ForgotPassword))]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(btnCancel))]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(btnConfirm))]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(busyindicator))]
    private void InitializeComponent()
    {
        global::Microsoft.Maui.Controls.Internals.INameScope? __nameScopeResult1 = global::Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this);
        if (__nameScopeResult1 is null)
        {
            __nameScopeResult1 = new global::Microsoft.Maui.Controls.Internals.NameScope();
        }
        var nameScope = (global::Microsoft.Maui.Controls.Internals.INameScope)__nameScopeResult1;

        global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("forgotPasswordDialog", forgotPasswordDialog = new global::Syncfusion.Maui.Popup.SfPopup());
        if (forgotPasswordDialog.StyleId is null) forgotPasswordDialog.StyleId = "forgotPasswordDialog";
        nameScope.RegisterName("mainScroll", mainScroll = new global::Microsoft.Maui.Controls.ScrollView());
        if (mainScroll.StyleId is null) mainScroll.StyleId = "mainScroll";
        nameScope.RegisterName("btn_ForgotPassword", btn_ForgotPassword = new global::Microsoft.Maui.Controls.Button());
        if (btn_ForgotPassword.StyleId is null) btn_ForgotPassword.StyleId = "btn_ForgotPassword";
        nameScope.RegisterName("btnCancel", btnCancel = new global::Microsoft.Maui.Controls.Button());
        if (btnCancel.StyleId is null) btnCancel.StyleId = "btnCancel";
        nameScope.RegisterName("btnConfirm", btnConfirm = new global::Microsoft.Maui.Controls.Button());
        if (btnConfirm.StyleId is null) btnConfirm.StyleId = "btnConfirm";
        nameScope.RegisterName("busyindicator", busyindicator = new global::Syncfusion.Maui.Core.SfBusyIndicator());
        if (busyindicator.StyleId is null) busyindicator.StyleId = "busyindicator";

        var inverter = new global::QuabeTo.Apps.Investor.ViewModels.InverseBoolConverter();
        this.Resources = new ResourceDictionary
        {
            { "inverter", inverter }
        };

        Shell.SetNavBarIsVisible(this, true);
        this.SetBinding(Page.TitleProperty, new Binding("Title"));

        var rootGrid = new Grid
        {
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        forgotPasswordDialog.SetBinding(SfPopup.IsOpenProperty, new Binding("ForgotPasswordPopupOpen"));
        forgotPasswordDialog.ShowFooter = true;
        forgotPasswordDialog.Style = (Style)FindStaticResource("SfPopupStyle");
        forgotPasswordDialog.HeaderTemplate = CreatePopupHeaderTemplate();
        forgotPasswordDialog.ContentTemplate = new DataTemplate(new NoteTemplate().LoadDataTemplate);
        forgotPasswordDialog.FooterTemplate = CreateConfirmResetPasswordTemplate();
        rootGrid.Children.Add(forgotPasswordDialog);

        var contentLayout = new StackLayout
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Orientation = StackOrientation.Vertical
        };
        contentLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowBusyIndicator", converter: inverter));

        var shimmerLayout = new StackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Start,
            Orientation = StackOrientation.Vertical
        };
        shimmerLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowBusyIndicator"));
        shimmerLayout.Children.Add(new global::QuabeTo.Apps.Investor.Views.Controls.BusyIndicatorShimmerControl());
        contentLayout.Children.Add(shimmerLayout);

        var mainFrame = new Frame
        {
            Style = (Style)FindStaticResource("MainPageFrameStyle")
        };

        mainScroll.VerticalOptions = LayoutOptions.FillAndExpand;

        var formLayout = new StackLayout
        {
            Orientation = StackOrientation.Vertical,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };

        var headingLabel = new Label
        {
            Style = (Style)FindStaticResource("PageHeadingStyle"),
            HorizontalOptions = LayoutOptions.Center,
            TextColor = Colors.Black,
            FontAttributes = FontAttributes.None,
            Margin = new Thickness(0, 10, 0, 3),
            Padding = new Thickness(0)
        };
        headingLabel.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[SetupPage_01708]", BindingMode.OneWay));
        formLayout.Children.Add(headingLabel);

        btn_ForgotPassword.SetBinding(Button.TextProperty, new Binding("LocalizationResourceManager[SetupPage_01715]", BindingMode.OneWay));
        btn_ForgotPassword.Style = (Style)FindStaticResource("textURLStyle");
        btn_ForgotPassword.BackgroundColor = Colors.White;
        btn_ForgotPassword.Clicked += btn_ForgotPassword_Clicked;
        formLayout.Children.Add(btn_ForgotPassword);

        var passwordGrid = new Grid
        {
            Margin = new Thickness(10, 10, 10, 10),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            Padding = new Thickness(0),
            RowDefinitions =
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto }
            },
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = GridLength.Star }
            }
        };

        var currentPasswordImage = new Image
        {
            HeightRequest = 25d,
            Source = ImageSource.FromFile("ic_key.png"),
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(currentPasswordImage, 0);
        Grid.SetColumn(currentPasswordImage, 0);
        passwordGrid.Children.Add(currentPasswordImage);

        var currentPasswordLayout = new SfTextInputLayout
        {
            Style = (Style)FindStaticResource("SfTextInputLayoutStyle"),
            EnablePasswordVisibilityToggle = true,
            CharMaxLength = 15
        };
        Grid.SetRow(currentPasswordLayout, 0);
        Grid.SetColumn(currentPasswordLayout, 1);
        currentPasswordLayout.SetBinding(SfTextInputLayout.HelperTextProperty, new Binding("LocalizationResourceManager[SetupPage_01710]", BindingMode.OneWay));
        currentPasswordLayout.SetBinding(SfTextInputLayout.HintProperty, new Binding("LocalizationResourceManager[SetupPage_01710]", BindingMode.OneWay));
        currentPasswordLayout.SetBinding(SfTextInputLayout.HasErrorProperty, new Binding("BaseRegistrationViewModel.CurrentPasswordHasError"));
        currentPasswordLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, new Binding("BaseRegistrationViewModel.CurrentPasswordErrorText"));
        var currentPasswordEntry = new Entry
        {
            IsPassword = true,
            Style = (Style)FindStaticResource("MainEntryStyle"),
            MaxLength = 15
        };
        currentPasswordEntry.SetBinding(Entry.TextProperty, new Binding("BaseRegistrationViewModel.CurrentPassword"));
        currentPasswordLayout.Content = currentPasswordEntry;
        passwordGrid.Children.Add(currentPasswordLayout);

        var newPasswordImage = new Image
        {
            HeightRequest = 25d,
            Source = ImageSource.FromFile("ic_key.png"),
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(newPasswordImage, 1);
        Grid.SetColumn(newPasswordImage, 0);
        passwordGrid.Children.Add(newPasswordImage);

        var newPasswordLayout = new SfTextInputLayout
        {
            Style = (Style)FindStaticResource("SfTextInputLayoutStyle"),
            EnablePasswordVisibilityToggle = true,
            CharMaxLength = 15
        };
        Grid.SetRow(newPasswordLayout, 1);
        Grid.SetColumn(newPasswordLayout, 1);
        newPasswordLayout.SetBinding(SfTextInputLayout.HelperTextProperty, new Binding("LocalizationResourceManager[SetupPage_01716]", BindingMode.OneWay));
        newPasswordLayout.SetBinding(SfTextInputLayout.HintProperty, new Binding("LocalizationResourceManager[SetupPage_01711]", BindingMode.OneWay));
        newPasswordLayout.SetBinding(SfTextInputLayout.HasErrorProperty, new Binding("BaseRegistrationViewModel.PasswordHasError"));
        newPasswordLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, new Binding("BaseRegistrationViewModel.PasswordErrorText"));
        var newPasswordEntry = new Entry
        {
            IsPassword = true,
            Style = (Style)FindStaticResource("MainEntryStyle"),
            MaxLength = 15
        };
        newPasswordEntry.SetBinding(Entry.TextProperty, new Binding("BaseRegistrationViewModel.Password"));
        newPasswordLayout.Content = newPasswordEntry;
        passwordGrid.Children.Add(newPasswordLayout);

        var confirmPasswordImage = new Image
        {
            HeightRequest = 25d,
            Source = ImageSource.FromFile("ic_key.png"),
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(confirmPasswordImage, 2);
        Grid.SetColumn(confirmPasswordImage, 0);
        passwordGrid.Children.Add(confirmPasswordImage);

        var confirmPasswordLayout = new SfTextInputLayout
        {
            Style = (Style)FindStaticResource("SfTextInputLayoutStyle"),
            EnablePasswordVisibilityToggle = false,
            CharMaxLength = 15
        };
        Grid.SetRow(confirmPasswordLayout, 2);
        Grid.SetColumn(confirmPasswordLayout, 1);
        confirmPasswordLayout.SetBinding(SfTextInputLayout.HelperTextProperty, new Binding("LocalizationResourceManager[SetupPage_01717]", BindingMode.OneWay));
        confirmPasswordLayout.SetBinding(SfTextInputLayout.HintProperty, new Binding("LocalizationResourceManager[SetupPage_01712]", BindingMode.OneWay));
        confirmPasswordLayout.SetBinding(SfTextInputLayout.HasErrorProperty, new Binding("BaseRegistrationViewModel.ConfirmPasswordHasError"));
        confirmPasswordLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, new Binding("BaseRegistrationViewModel.ConfirmPasswordErrorText"));
        confirmPasswordLayout.SetBinding(SfTextInputLayout.IsEnabledProperty, new Binding("BaseRegistrationViewModel.PasswordHasError", converter: inverter));
        confirmPasswordLayout.SetBinding(SfTextInputLayout.ShowTrailingViewProperty, new Binding("BaseRegistrationViewModel.ConfirmPasswordMatches"));
        confirmPasswordLayout.TrailingView = new Label
        {
            TextColor = Colors.ForestGreen,
            FontSize = (double)FindStaticResource("StandardFontSize"),
            Text = "✔"
        };
        var confirmPasswordEntry = new Entry
        {
            IsPassword = true,
            Style = (Style)FindStaticResource("MainEntryStyle"),
            MaxLength = 15
        };
        confirmPasswordEntry.SetBinding(Entry.TextProperty, new Binding("BaseRegistrationViewModel.ConfirmPassword"));
        confirmPasswordLayout.Content = confirmPasswordEntry;
        passwordGrid.Children.Add(confirmPasswordLayout);

        formLayout.Children.Add(passwordGrid);
        mainScroll.Content = formLayout;
        mainFrame.Content = mainScroll;
        contentLayout.Children.Add(mainFrame);

        var buttonLayout = new StackLayout
        {
            VerticalOptions = LayoutOptions.End,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Orientation = StackOrientation.Vertical
        };
        buttonLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowBusyIndicator", converter: inverter));

        var buttonGrid = new Grid
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) }
            }
        };

        Grid.SetColumn(btnCancel, 0);
        btnCancel.SetBinding(Button.TextProperty, new Binding("LocalizationResourceManager[General_00112]", BindingMode.OneWay));
        btnCancel.Margin = new Thickness(5, 0, 5, 5);
        btnCancel.Style = (Style)FindStaticResource("SecondaryButtonStyle");
        btnCancel.Clicked += BtnCancel_Clicked;
        btnCancel.HorizontalOptions = LayoutOptions.FillAndExpand;
        btnCancel.IsEnabled = true;
        buttonGrid.Children.Add(btnCancel);

        Grid.SetColumn(btnConfirm, 1);
        btnConfirm.SetBinding(Button.TextProperty, new Binding("LocalizationResourceManager[General_00113]", BindingMode.OneWay));
        btnConfirm.Margin = new Thickness(0, 0, 5, 5);
        btnConfirm.Style = (Style)FindStaticResource("MainButtonStyle");
        btnConfirm.Clicked += BtnConfirm_Clicked;
        btnConfirm.HorizontalOptions = LayoutOptions.FillAndExpand;
        btnConfirm.SetBinding(VisualElement.IsEnabledProperty, new Binding("ConfirmButtonEnabled"));
        buttonGrid.Children.Add(btnConfirm);

        buttonLayout.Children.Add(buttonGrid);
        contentLayout.Children.Add(buttonLayout);
        rootGrid.Children.Add(contentLayout);

        busyindicator.SetBinding(SfBusyIndicator.IsRunningProperty, new Binding("ShowBusyIndicator"));
        busyindicator.Style = (Style)FindStaticResource("BusyIndicatorStyle");
        rootGrid.Children.Add(busyindicator);

        this.Content = rootGrid;
    }

    private object FindStaticResource(string key)
    {
        // InitializeComponent replaces page resources with a dictionary holding only the
        // converter, so styles resolve from application resources.
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        // A missing key throws while the page is being built, instead of leaving a control
        // unstyled.
        throw new KeyNotFoundException($"StaticResource not found for key {key}");
    }
}
