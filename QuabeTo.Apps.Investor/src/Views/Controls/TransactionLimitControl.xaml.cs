/*
 * A tap opens the limits popup at a height of 400, closing it shrinks it back to 0, and its
 * contact button closes the popup before pushing the contact page.
 */
using Syncfusion.Maui.Popup;

namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class TransactionLimitControl : ContentView
{
    public TransactionLimitControl()
    {
        InitializeComponent();
    }

    private async void btn_ContactUs_Clicked(object sender, EventArgs e)
    {
        popUpShowLimits.IsOpen = false;
        await App.PushAsync(new ContactUsPage());
    }

    private void OnTapped(object sender, TappedEventArgs e)
    {
        popUpShowLimits.HeightRequest = 400;
        popUpShowLimits.IsOpen = true;
    }

    private void popUpShowLimits_Closed(object sender, EventArgs e)
    {
        // The height stays 0 while the popup is closed; the next tap sets it back to 400 before
        // reopening.
        popUpShowLimits.HeightRequest = 0;
    }
}
