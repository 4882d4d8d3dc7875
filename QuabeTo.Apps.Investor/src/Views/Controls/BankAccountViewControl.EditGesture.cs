/*
 * Bank account view that builds its layout from markup and, when the edit button is clicked,
 * attaches a tap recognizer to that button.
 */
using Syncfusion.Maui.Buttons;

namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class BankAccountViewControl : ContentView
{
    public BankAccountViewControl()
    {
        InitializeComponent();
    }

    void btnEdit_Clicked(System.Object sender, System.EventArgs e)
    {
        var tapGestureRecognizer = new TapGestureRecognizer();
        tapGestureRecognizer.Command = new Command(() =>
        {
        });

        // The cast throws if this handler is wired to anything other than an SfButton.
        SfButton button = (SfButton)sender;
        button.GestureRecognizers.Add(
            tapGestureRecognizer
        );
    }
}
