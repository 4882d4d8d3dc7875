/*
 * Builds the header template for the transfer confirmation popup: a grid holding one centered,
 * wrapping label bound to TransferConfirmationPopUpLabel.
 */
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Popup;

namespace QuabeTo.Apps.Investor.Views;

public partial class TransferPage : ContentPage
{
	private DataTemplate LoadDataTemplate()
	{
		// The factory runs each time the template is realized, so each header gets a new grid and
		// label.
		return new DataTemplate(() =>
		{
			var grid = new Grid()
			{
				Margin = new Thickness(0)
			};

			// Font size comes from the page resources first, else from the application resources.
			var text = new Label()
			{
				FontSize = Resources.TryGetValue("PopUpTitleFontSize", out var fontSize)
					? (double)fontSize
					: (double)Application.Current.Resources["PopUpTitleFontSize"],
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.WordWrap,
				TextColor = Colors.WhiteSmoke,
			};

			text.SetBinding(Label.TextProperty, "TransferConfirmationPopUpLabel");

			grid.Add(text);
			return grid;
		});
	}
}
