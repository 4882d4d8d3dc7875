using QuabeTo.Apps.Investor.ViewModels;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Inputs;

namespace QuabeTo.Apps.Investor.Views;

public partial class SecurityPage : ContentPage
{
#if LEFT_OUT
	// A second parameterless constructor: the main file's sets the view model.
	public SecurityPage()
	{
		InitializeComponent();
    }
#endif

	private sealed class NoteTemplate
	{
		internal object LoadDataTemplate()
		{
			var grid = new Grid
			{
				BackgroundColor = Colors.White,
				Margin = new Thickness(10, 10, 10, 0)
			};

			var label = new Label
			{
				LineBreakMode = LineBreakMode.WordWrap
			};
			// Resolved against the item's binding context, which must expose
			// LocalizationResourceManager.
			label.SetBinding(Label.TextProperty, new Binding("LocalizationResourceManager[LoginPage_00209]", BindingMode.TwoWay));
			label.SetDynamicResource(VisualElement.StyleProperty, "NormalPageTexStyle");
			// A locally set color overrides any color from the shared style.
			label.TextColor = Colors.Gray;

			grid.Children.Add(label);
			return grid;
		}
	}
}
