/*
 * Builds in code a data template for a panel with a masked text entry, a red message label and two
 * buttons. The entry and label bind to CouponCodeEntered and OperationResultMessage, and the
 * button captions come from LocalizationResourceManager. Both buttons are wired to the page's
 * click handlers. Styles and font sizes come from FindStaticResource, which searches page
 * resources and then application resources.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Inputs;

using QuabeTo.Apps.Investor.ViewModels;

namespace QuabeTo.Apps.Investor.Views;

public partial class Register_FinalizePage : ContentPage
{
	public Register_FinalizePage(Register_FinalizePageViewModel thisVM)
	{
		InitializeComponent();

		// The view model becomes the binding context only after InitializeComponent has built the
		// XAML tree.
		BindingContext = thisVM;
	}

	private DataTemplate CreateCouponEntryTemplate()
	{
		// The factory runs each time the template is inflated, so every instance gets fresh
		// controls and its own Clicked subscriptions.
		return new DataTemplate(() =>
		{
			// The mask has ten positions, so the entry takes at most ten characters.
			var enterSecurityCode = new SfMaskedEntry
			{
				StyleId = "enterSecurityCode",
				Margin = new Thickness(0),
				Mask = "AAAAAAAAAA",
				MaskType = MaskedEntryMaskType.Simple,
				FontSize = (double)FindStaticResource("CouponCodeEntryFontSize"),
				FontFamily = "SourceCodePro-Medium.ttf#Source Code Pro",
				FontAttributes = FontAttributes.Bold,
				Style = (Style)FindStaticResource("SfMaskedEntryStyle"),
				HorizontalTextAlignment = TextAlignment.Center
			};
			enterSecurityCode.SetBinding(SfMaskedEntry.ValueProperty, new Binding("CouponCodeEntered"));

			var codeFrame = new Frame
			{
				BorderColor = Colors.LightGray,
				HasShadow = false,
				Margin = new Thickness(5),
				Padding = new Thickness(0),
				BackgroundColor = Colors.White,
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Fill,
				Content = enterSecurityCode
			};
			// Row 0 of contentGrid is its only star-sized row, so the entry frame gets whatever
			// height the label and buttons leave.
			Grid.SetRow(codeFrame, 0);

			var resultLabel = new Label
			{
				Style = (Style)FindStaticResource("NormalPageTexStyle"),
				FontSize = (double)FindStaticResource("SmallFontSize"),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Padding = new Thickness(0),
				Margin = new Thickness(0),
				FontAttributes = FontAttributes.Bold,
				TextColor = Colors.Red
			};
			resultLabel.SetBinding(Label.TextProperty, new Binding("OperationResultMessage"));
			Grid.SetRow(resultLabel, 1);

			var btnCancelCouponEntry = new Button
			{
				StyleId = "btnCancelCouponEntry",
				Style = (Style)FindStaticResource("SecondaryButtonStyle"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsEnabled = true
			};
			// The indexer path looks up key General_00112 on LocalizationResourceManager. OneWay
			// lets the caption change when that manager signals a change, with nothing written
			// back.
			btnCancelCouponEntry.SetBinding(Button.TextProperty, new Binding("LocalizationResourceManager[General_00112]", BindingMode.OneWay));
			btnCancelCouponEntry.Clicked += btnCancelCouponEntry_Clicked;
			Grid.SetColumn(btnCancelCouponEntry, 0);

			var btnConfirmCouponEntry = new Button
			{
				StyleId = "btnConfirmCouponEntry",
				Style = (Style)FindStaticResource("MainButtonStyle"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsEnabled = true
			};
			btnConfirmCouponEntry.SetBinding(Button.TextProperty, new Binding("LocalizationResourceManager[General_00113]", BindingMode.OneWay));
			btnConfirmCouponEntry.Clicked += btnConfirmCouponEntry_Clicked;
			// Column 1 stays empty as a 10-unit gap, so the button row spans 130 + 10 + 130 = 270
			// units.
			Grid.SetColumn(btnConfirmCouponEntry, 2);

			var buttonsGrid = new Grid
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(130) },
					new ColumnDefinition { Width = new GridLength(10) },
					new ColumnDefinition { Width = new GridLength(130) }
				}
			};
			buttonsGrid.Children.Add(btnCancelCouponEntry);
			buttonsGrid.Children.Add(btnConfirmCouponEntry);

			var buttonsStack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Horizontal,
				Margin = new Thickness(0, 10, 0, 5),
				Padding = new Thickness(0)
			};
			// The horizontal stack holds only the fixed-width grid and supplies the top and bottom
			// spacing around the buttons.
			buttonsStack.Children.Add(buttonsGrid);
			Grid.SetRow(buttonsStack, 2);

			var contentGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto }
				}
			};
			contentGrid.Children.Add(codeFrame);
			contentGrid.Children.Add(resultLabel);
			contentGrid.Children.Add(buttonsStack);

			var rootStack = new StackLayout
			{
				Margin = new Thickness(5, 10, 5, 10),
				Padding = new Thickness(0),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			rootStack.Children.Add(contentGrid);

			return rootStack;
		});
	}

	/// <summary>
	/// Page-level resources are checked first, so a page key shadows an application key with the
	/// same name. When neither dictionary has the key, the result is null.
	/// </summary>
	private object FindStaticResource(string key)
	{
		if (Resources != null && Resources.TryGetValue(key, out var value))
			return value;

		// Application.Current is checked because it can be null when no application object exists.
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;

		return null;
	}
}
