/*
 * Builds the contact page's visual tree in code. A root grid overlays a busy indicator on a
 * content stack that hides while ShowBusyIndicator is true. The page grid stacks three rows: a
 * popup, a framed scrollable list of contact buttons, and a close button. Each named control is
 * registered in the page's name scope and stored in a field so that click handlers can reach it.
 */
#pragma warning disable
namespace QuabeTo.Apps.Investor.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;
using QuabeTo.Apps.Investor.ViewModels;
using CommunityToolkit.Maui.Converters;



/// <summary>
/// Class containing ContactUs Page View
/// </summary>
public partial class ContactUsPage : global::Microsoft.Maui.Controls.ContentPage
{
	/// <summary>
	/// The popup's footer comes from SendMessageTemplate, which is given this page as its root.
	/// </summary>
	private global::Syncfusion.Maui.Popup.SfPopup contactUsDialog;
	private ScrollView mainScroll;
	private global::Syncfusion.Maui.Buttons.SfButton btn_CallUs;
	private global::Syncfusion.Maui.Buttons.SfButton btn_EmailUs;
	private global::Syncfusion.Maui.Buttons.SfButton btn_Support;
	private global::Syncfusion.Maui.Buttons.SfButton btn_SupportRequest;
	private global::Syncfusion.Maui.Buttons.SfButton btnClose;
	private global::Syncfusion.Maui.Core.SfBusyIndicator busyindicator;

	/// <summary>
	/// Converters must be added to resources before the bindings that look them up by key, or the
	/// indexer throws. All eight fields are set before this returns.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(contactUsDialog))]
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(mainScroll))]
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(btn_CallUs))]
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(btn_EmailUs))]
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(btn_Support))]
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(btn_SupportRequest))]
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(btnClose))]
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(busyindicator))]
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
	private void InitializeComponent()
	{
		InverseBoolConverter inverter = new InverseBoolConverter();
		TextCaseConverter textCaseConverter = new TextCaseConverter();
		ResourceDictionary resources = new ResourceDictionary();
		global::Syncfusion.Maui.Popup.SfPopup popup = new global::Syncfusion.Maui.Popup.SfPopup();
		StackLayout popupStack = new StackLayout();
		Label headingLabel = new Label();
		Label descriptionLabel = new Label();
		global::Syncfusion.Maui.Buttons.SfButton callUsButton = new global::Syncfusion.Maui.Buttons.SfButton();
		global::Syncfusion.Maui.Buttons.SfButton emailUsButton = new global::Syncfusion.Maui.Buttons.SfButton();
		global::Syncfusion.Maui.Buttons.SfButton supportButton = new global::Syncfusion.Maui.Buttons.SfButton();
		global::Syncfusion.Maui.Buttons.SfButton supportRequestButton = new global::Syncfusion.Maui.Buttons.SfButton();
		Grid contactGrid = new Grid();
		StackLayout scrollStack = new StackLayout();
		ScrollView scroll = new ScrollView();
		Frame mainFrame = new Frame();
		global::Syncfusion.Maui.Buttons.SfButton closeButton = new global::Syncfusion.Maui.Buttons.SfButton();
		Grid pageGrid = new Grid();
		StackLayout contentStack = new StackLayout();
		global::Syncfusion.Maui.Core.SfBusyIndicator busyIndicator = new global::Syncfusion.Maui.Core.SfBusyIndicator();
		Grid rootGrid = new Grid();

		INameScope nameScope = NameScope.GetNameScope(this);
		if (nameScope == null)
		{
			nameScope = new NameScope();
		}
		NameScope.SetNameScope(this, nameScope);
		nameScope.RegisterName("contactUsDialog", popup);
		if (popup.StyleId == null)
		{
			popup.StyleId = "contactUsDialog";
		}
		nameScope.RegisterName("mainScroll", scroll);
		if (scroll.StyleId == null)
		{
			scroll.StyleId = "mainScroll";
		}
		nameScope.RegisterName("btn_CallUs", callUsButton);
		if (callUsButton.StyleId == null)
		{
			callUsButton.StyleId = "btn_CallUs";
		}
		nameScope.RegisterName("btn_EmailUs", emailUsButton);
		if (emailUsButton.StyleId == null)
		{
			emailUsButton.StyleId = "btn_EmailUs";
		}
		nameScope.RegisterName("btn_Support", supportButton);
		if (supportButton.StyleId == null)
		{
			supportButton.StyleId = "btn_Support";
		}
		nameScope.RegisterName("btn_SupportRequest", supportRequestButton);
		if (supportRequestButton.StyleId == null)
		{
			supportRequestButton.StyleId = "btn_SupportRequest";
		}
		nameScope.RegisterName("btnClose", closeButton);
		if (closeButton.StyleId == null)
		{
			closeButton.StyleId = "btnClose";
		}
		nameScope.RegisterName("busyindicator", busyIndicator);
		if (busyIndicator.StyleId == null)
		{
			busyIndicator.StyleId = "busyindicator";
		}
		this.contactUsDialog = popup;
		this.mainScroll = scroll;
		this.btn_CallUs = callUsButton;
		this.btn_EmailUs = emailUsButton;
		this.btn_Support = supportButton;
		this.btn_SupportRequest = supportRequestButton;
		this.btnClose = closeButton;
		this.busyindicator = busyIndicator;

		this.Resources = resources;
		resources.Add("inverter", inverter);
		textCaseConverter.Type = TextCaseType.Upper;
		resources.Add("TextCaseConverter", textCaseConverter);

		this.SetValue(Shell.NavBarIsVisibleProperty, true);
		this.SetBinding(Page.TitleProperty, new Binding("Title"));
		this.Resources = resources;

		rootGrid.VerticalOptions = LayoutOptions.FillAndExpand;

		contentStack.VerticalOptions = LayoutOptions.FillAndExpand;
		contentStack.HorizontalOptions = LayoutOptions.FillAndExpand;
		contentStack.Orientation = StackOrientation.Vertical;
		contentStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowBusyIndicator", converter: (IValueConverter)resources["inverter"]));

		pageGrid.VerticalOptions = LayoutOptions.FillAndExpand;
		pageGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
		pageGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));
		pageGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

		Grid.SetRow(popupStack, 0);
		popup.SetValue(global::Syncfusion.Maui.Popup.SfPopup.ShowFooterProperty, true);
		popup.SetValue(global::Syncfusion.Maui.Popup.SfPopup.FooterHeightProperty, 50d);
		popup.SetDynamicResource(VisualElement.StyleProperty, "SfPopupStyle");
		popup.HeaderTemplate = CreatePopupHeaderTemplate();
		popup.ContentTemplate = CreateSupportRequestTemplate();
		popup.FooterTemplate = new DataTemplate(new SendMessageTemplate { root = this }.LoadDataTemplate);
		popupStack.Children.Add(popup);
		pageGrid.Children.Add(popupStack);

		Grid.SetRow(mainFrame, 1);
		mainFrame.SetDynamicResource(VisualElement.StyleProperty, "MainPageFrameStyle");
		mainFrame.Margin = new Microsoft.Maui.Thickness(5d, 5d, 5d, 0d);
		scroll.VerticalOptions = LayoutOptions.FillAndExpand;
		scrollStack.Orientation = StackOrientation.Vertical;
		scrollStack.VerticalOptions = LayoutOptions.FillAndExpand;
		scrollStack.HorizontalOptions = LayoutOptions.FillAndExpand;

		contactGrid.Margin = new Microsoft.Maui.Thickness(10d, 10d, 10d, 10d);
		contactGrid.RowSpacing = 17d;
		contactGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
		contactGrid.VerticalOptions = LayoutOptions.FillAndExpand;
		contactGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
		contactGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
		contactGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
		contactGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
		contactGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
		contactGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
		contactGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
		contactGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));

		Grid.SetRow(headingLabel, 0);
		Grid.SetColumnSpan(headingLabel, 2);
		headingLabel.SetDynamicResource(VisualElement.StyleProperty, "SectionHeadingStyle");
		headingLabel.TextColor = Color.FromRgb(48, 48, 48);
		headingLabel.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[SetupPage_01724]", BindingMode.OneWay));
		headingLabel.VerticalOptions = LayoutOptions.Start;
		headingLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
		headingLabel.Padding = new Microsoft.Maui.Thickness(0d, 0d, 0d, 10d);
		contactGrid.Children.Add(headingLabel);

		Grid.SetRow(descriptionLabel, 1);
		Grid.SetColumnSpan(descriptionLabel, 2);
		descriptionLabel.SetDynamicResource(VisualElement.StyleProperty, "NormalPageTexStyle");
		descriptionLabel.TextColor = Color.FromRgb(48, 48, 48);
		descriptionLabel.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[SetupPage_01725]", BindingMode.OneWay));
		descriptionLabel.VerticalOptions = LayoutOptions.Start;
		descriptionLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
		descriptionLabel.Padding = new Microsoft.Maui.Thickness(0d, 0d, 0d, 10d);
		contactGrid.Children.Add(descriptionLabel);

		Grid.SetRow(callUsButton, 2);
		Grid.SetColumn(callUsButton, 1);
		callUsButton.SetValue(global::Syncfusion.Maui.Core.ButtonBase.ImageSourceProperty, ImageSource.FromFile("ic_action_local_phone_active.png"));
		callUsButton.SetBinding(global::Syncfusion.Maui.Core.ButtonBase.TextProperty, new Binding("ContactUsPhoneNumberLabel"));
		callUsButton.SetDynamicResource(VisualElement.StyleProperty, "SfImageButtonURLStyle");
		callUsButton.Clicked += this.btn_CallUs_Clicked;
		contactGrid.Children.Add(callUsButton);

		Grid.SetRow(emailUsButton, 3);
		Grid.SetColumn(emailUsButton, 1);
		emailUsButton.SetValue(global::Syncfusion.Maui.Core.ButtonBase.ImageSourceProperty, ImageSource.FromFile("ic_email_active.png"));
		emailUsButton.SetBinding(global::Syncfusion.Maui.Core.ButtonBase.TextProperty, new Binding("ContactUsEmailLabel"));
		emailUsButton.SetDynamicResource(VisualElement.StyleProperty, "SfImageButtonURLStyle");
		emailUsButton.Clicked += this.btn_EmailUs_Clicked;
		contactGrid.Children.Add(emailUsButton);

		Grid.SetRow(supportButton, 4);
		Grid.SetColumn(supportButton, 1);
		supportButton.SetValue(global::Syncfusion.Maui.Core.ButtonBase.ImageSourceProperty, ImageSource.FromFile("ic_email_active.png"));
		supportButton.SetBinding(global::Syncfusion.Maui.Core.ButtonBase.TextProperty, new Binding("SupportEmailLabel"));
		supportButton.SetDynamicResource(VisualElement.StyleProperty, "SfImageButtonURLStyle");
		supportButton.Clicked += this.btn_EmailSupport_Clicked;
		contactGrid.Children.Add(supportButton);

		Grid.SetRow(supportRequestButton, 5);
		Grid.SetColumn(supportRequestButton, 1);
		supportRequestButton.SetValue(global::Syncfusion.Maui.Core.ButtonBase.ImageSourceProperty, ImageSource.FromFile("ic_supportrequest_active"));
		supportRequestButton.SetBinding(global::Syncfusion.Maui.Core.ButtonBase.TextProperty, new Binding("LocalizationResourceManager[SetupPage_01726]", BindingMode.OneWay));
		supportRequestButton.SetDynamicResource(VisualElement.StyleProperty, "SfImageButtonURLStyle");
		supportRequestButton.Clicked += this.btn_SupportRequest_Clicked;
		contactGrid.Children.Add(supportRequestButton);

		scrollStack.Children.Add(contactGrid);
		scroll.Content = scrollStack;
		mainFrame.Content = scroll;
		pageGrid.Children.Add(mainFrame);

		Grid.SetRow(closeButton, 2);
		closeButton.SetBinding(global::Syncfusion.Maui.Core.ButtonBase.TextProperty, new Binding("LocalizationResourceManager[General_00110]", BindingMode.OneWay, (IValueConverter)resources["TextCaseConverter"]));
		closeButton.SetDynamicResource(VisualElement.StyleProperty, "SfImageButtonBottomOfPage");
		closeButton.Clicked += this.BtnClose_Clicked;
		closeButton.SetValue(global::Syncfusion.Maui.Core.ButtonBase.ShowIconProperty, false);
		closeButton.SetValue(global::Syncfusion.Maui.Core.ButtonBase.HorizontalTextAlignmentProperty, Microsoft.Maui.TextAlignment.Center);
		closeButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("ConfirmButtonEnabled"));
		pageGrid.Children.Add(closeButton);

		contentStack.Children.Add(pageGrid);
		rootGrid.Children.Add(contentStack);

		busyIndicator.SetBinding(global::Syncfusion.Maui.Core.SfBusyIndicator.IsRunningProperty, new Binding("ShowBusyIndicator"));
		busyIndicator.SetDynamicResource(VisualElement.StyleProperty, "BusyIndicatorStyle");
		rootGrid.Children.Add(busyIndicator);

		this.Content = rootGrid;
	}
}
