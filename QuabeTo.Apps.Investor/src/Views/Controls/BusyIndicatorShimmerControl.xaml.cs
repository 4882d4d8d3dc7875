/*
 * Code-behind whose constructor only builds the control's XAML-defined content through
 * InitializeComponent.
 */
namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class BusyIndicatorShimmerControl : ContentView
{
	public BusyIndicatorShimmerControl()
	{
		InitializeComponent();
	}
}
