using QuabeTo.Apps.Investor.ViewModels;
using Syncfusion.Maui.Core;

namespace QuabeTo.Apps.Investor.Views;

public partial class ContactUsPage : ContentPage
{
#if LEFT_OUT
	// AboutUsViewModel is found nowhere; the main file has the parameterless constructor.
	AboutUsViewModel vm;

	public ContactUsPage()
	{
		InitializeComponent();

		vm = new AboutUsViewModel();
		// Kept in a field so the click handler runs the command on the same instance the bindings
		// read.
		this.BindingContext = vm;
	}

	private void ButtonContactUs_Clicked(object s, EventArgs e)
	{
		vm.ContactUsCommand.Execute(null);
	}

#endif

	private DataTemplate CreateSupportRequestTemplate()
	{
		// The factory runs each time the template's content is created, so every instance gets its
		// own controls, bound to whatever BindingContext it receives.
		return new DataTemplate(() =>
		{
			var layout = new StackLayout
			{
				HeightRequest = 220,
				BackgroundColor = Colors.White,
				Margin = new Thickness(10, 10, 10, 10),
				Spacing = 10
			};

			var promptLabel = new Label
			{
				LineBreakMode = LineBreakMode.WordWrap
			};
			promptLabel.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[SetupPage_01742]", BindingMode.OneWay));
			promptLabel.Style = FindStyle("NormalPageTexStyle");
			promptLabel.TextColor = Colors.Gray;
			layout.Children.Add(promptLabel);

			var messageLayout = new SfTextInputLayout
			{
				HelperText = ""
			};
			messageLayout.SetBinding(SfTextInputLayout.HintProperty, new Binding("LocalizationResourceManager[SetupPage_01743]", BindingMode.OneWay));
			// The error text shows only while IsSupportRequestMessageEmpty is true.
			messageLayout.SetBinding(SfTextInputLayout.HasErrorProperty, new Binding("IsSupportRequestMessageEmpty"));
			messageLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, new Binding("LocalizationResourceManager[SetupPage_01744]", BindingMode.OneWay));
			messageLayout.Style = FindStyle("SfTextInputLayoutStyle");
			messageLayout.HeightRequest = 100;
			messageLayout.ShowHelperText = true;
			messageLayout.ShowHint = true;

			var messageEditor = new Editor();
			messageEditor.SetBinding(Editor.PlaceholderProperty, new Binding("LocalizationResourceManager[SetupPage_01743]", BindingMode.OneWay));
			messageEditor.AutoSize = EditorAutoSizeOption.TextChanges;
			messageEditor.Keyboard = Keyboard.Default;
			// Input is capped at 200 characters.
			messageEditor.MaxLength = 200;
			messageEditor.SetBinding(Editor.TextProperty, new Binding("SupportRequestMessage"));
			messageEditor.Style = FindStyle("MainEntryStyle");
			messageLayout.Content = messageEditor;
			layout.Children.Add(messageLayout);

			var errorLabel = new Label
			{
				LineBreakMode = LineBreakMode.WordWrap
			};
			errorLabel.SetBinding(Label.TextProperty, new Binding("SupportRequestError"));
			errorLabel.Style = FindStyle("NormalPageTexStyle");
			errorLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			errorLabel.TextColor = Colors.Red;
			layout.Children.Add(errorLabel);

			var sendingLabel = new Label();
			sendingLabel.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[General_00158]", BindingMode.OneWay));
			sendingLabel.Style = FindStyle("NormalPageTexStyle");
			// Shown only while WorkingSendingMessage is true.
			sendingLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("WorkingSendingMessage"));
			sendingLabel.VerticalOptions = LayoutOptions.Center;
			sendingLabel.HorizontalOptions = LayoutOptions.Center;
			sendingLabel.Padding = new Thickness(0);
			sendingLabel.Margin = new Thickness(0);
			sendingLabel.TextColor = Colors.Green;
			sendingLabel.FontAttributes = FontAttributes.Bold;
			layout.Children.Add(sendingLabel);

			return layout;
		});
	}

	/// <summary>
	/// Page resources are searched before application resources, so a page-level style wins over an
	/// app-wide style with the same key. Returns null when neither holds the key or the value is
	/// not a Style.
	/// </summary>
	private Style FindStyle(string key)
	{
		if (Resources.TryGetValue(key, out var value))
			return value as Style;
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value as Style;
		return null;
	}
}
