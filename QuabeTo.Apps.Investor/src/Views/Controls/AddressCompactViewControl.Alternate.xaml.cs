/*
 * Content view whose constructor only builds its layout from markup.
 */
namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class AddressCompactViewControl : ContentView
{
    public AddressCompactViewControl()
    {
        InitializeComponent();
    }
}
