/*
 * Shows the user's payment cards through a view model built around a BaseViewModel taken from the
 * app's service provider. The constructor starts the first load without awaiting it. Swiping a
 * card asks for confirmation, then deletes the card and reloads the list. The edit button opens an
 * editor page, and the list reloads when that page disappears. Each of these steps sets
 * ShowBusyIndicator around its awaited work.
 */
using Microsoft.Extensions.DependencyInjection;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Entities.Models;
using Syncfusion.Maui.ListView;

namespace QuabeTo.Apps.Investor.Views;

public partial class PaymentCardsListPage : ContentPage
{
	public PaymentCardsListPage()
	{
		InitializeComponent();
        BindingContext = new PaymentCardListPageViewModel(App.ServiceProvider.GetService<BaseViewModel>());
        // Not awaited, so the constructor returns before the data arrives. The returned bool is
        // discarded, and errors are handled inside LoadData.
        LoadData();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        AppShell.SetNavBarTitle(Title);
        Shell.SetTabBarIsVisible(this, false);
    }

    private async Task<bool> LoadData()
    {
        bool bRet = false;

        var vm = (PaymentCardListPageViewModel)BindingContext;

        try
        {
            vm.ShowBusyIndicator = true;

            // The inner catch lets execution go on to clear the busy indicator when loading fails.
            try
            {
                await vm.LoadRESTDataAsync();
                bRet = true;
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
            }

            vm.ShowBusyIndicator = false;
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }

        return bRet;
    }

    private async void ListView_SwipeEnded(object sender, SwipeEndedEventArgs e)
    {
        // DisplayAlert returns true only when the third argument, the accept button, is chosen.
        if (await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Instance["SetupPage_01738"].ToString(),
                                                LocalizationResourceManager.Instance["General_00137"].ToString(),
                                                LocalizationResourceManager.Instance["General_00153"].ToString(),
                                                LocalizationResourceManager.Instance["General_00154"].ToString())
                                                )
        {
            var swipedConfiguration = e.DataItem as PaymentCardModel;
            var vm = (PaymentCardListPageViewModel)BindingContext;

            vm.ShowBusyIndicator = true;

            await vm.DeleteSelectedCard(swipedConfiguration);
            // Reloading after the delete rebuilds the list from the REST source instead of editing
            // it locally.
            await vm.LoadRESTDataAsync();

            vm.ShowBusyIndicator = false;
        }

        // Runs whether or not the user confirmed, so the swiped row always closes.
        paymentCardsList.ResetSwipeItem(false);
    }

    private async void BtnClose_Clicked(object sender, EventArgs e)
    {
        await Shell.Current.Navigation.PopAsync();
    }

    private async void paymentCardControl_EditButtonClicked(object sender, EventArgs e)
    {
        var vm = (PaymentCardListPageViewModel)BindingContext;
        vm.ShowBusyIndicator = true;

        var selectedCard = (sender as PaymentCardViewControl).DataItem;

        var page = new CreateEditPaymentCardPage(selectedCard.IsDebit, selectedCard);
        // Any close of the editor, saved or cancelled, triggers a reload.
        page.Disappearing += EditCardPage_Disappearing;
        await App.PushAsync(page);

        // Runs once the push completes, not when editing ends.
        vm.ShowBusyIndicator = false;
    }

    private async void EditCardPage_Disappearing(object sender, EventArgs e)
    {
        var vm = (PaymentCardListPageViewModel)BindingContext;
        vm.ShowBusyIndicator = true;

        await vm.LoadRESTDataAsync();

        vm.ShowBusyIndicator = false;
    }
}
