/*
 * Shows a list of payment cards for the debit or non-debit type, lets the user pick one, and
 * closes by popping itself off the Shell navigation stack. The view model built in the constructor
 * holds the list, the chosen card in SelCard and the busy flag, and every handler reaches it by
 * casting BindingContext. LoadData fetches the cards, and PreSelectCard and OnAppearing highlight
 * and scroll to SelCard. Creating or editing a card pushes CreateEditPaymentCardPage and reloads
 * the list when that page disappears.
 */
using Microsoft.Extensions.DependencyInjection;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Apps.Investor.ViewModels;
using System.Linq;

namespace QuabeTo.Apps.Investor.Views;

public partial class PaymentCardSelectListPage : ContentPage
{
    public PaymentCardSelectListPage(string sTitle, bool bIsDebit)
    {
        InitializeComponent();

        // The handlers below all cast BindingContext back to this view model type, so replacing it
        // with another type would make those casts throw.
        this.BindingContext = new PaymentCardSelectListPageViewModel(App.ServiceProvider.GetService<BaseViewModel>(), sTitle, bIsDebit);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        AppShell.SetNavBarTitle(Title);
        Shell.SetTabBarIsVisible(this, false);

        // Re-applies the selection each time the page shows, so a card set through PreSelectCard
        // before navigation is highlighted once the list is visible.
        SelectAndScrollInList();
    }

    /// <summary>
    /// Returns the bool from LoadRESTDataAsync, or false when it throws, after the exception is
    /// passed to Utils.HandleError.
    /// </summary>
    public async Task<bool> LoadData(bool bIsDebit = false)
    {
        bool bRet = false;
        PaymentCardSelectListPageViewModel vm = (PaymentCardSelectListPageViewModel)this.BindingContext;

        try
        {
            vm.ShowBusyIndicator = true;
            bRet = await vm.LoadRESTDataAsync(bIsDebit);
            vm.ShowBusyIndicator = false;
        } 
        catch (Exception ex) 
        {
            Utils.HandleError(ex);
        }

        return bRet;
    }

    public void PreSelectCard(PaymentCardModel selCard)
    {
        ((PaymentCardSelectListPageViewModel)this.BindingContext).SelCard = selCard;

        SelectAndScrollInList();
    }

    private void SelectAndScrollInList()
    {
        PaymentCardSelectListPageViewModel vm = (PaymentCardSelectListPageViewModel)this.BindingContext;

        if (vm.SelCard != null)
        {
            // Selection matches by Id, so a card object obtained elsewhere, such as a newly
            // created one, still highlights its list entry. The scroll index instead comes from
            // IndexOf on SelCard itself, so scrolling happens only when IndexOf finds that object.
            listViewPaymentCards.SelectedItem = vm.ListPaymentCards.Where(c => c.Id == vm.SelCard.Id).FirstOrDefault();

            int iItemFoundIndex = vm.ListPaymentCards.IndexOf(vm.SelCard);
            if (iItemFoundIndex != -1)
            {
                listViewPaymentCards.ScrollTo(iItemFoundIndex, true);
            }
        }
    }

    private async void BtnSelect_Clicked(object sender, EventArgs e) => await Shell.Current.Navigation.PopAsync();

    /// <summary>
    /// Clearing SelCard makes the page close with no selection, whereas Select pops with SelCard as
    /// it stands.
    /// </summary>
    private async void BtnCancel_Clicked(object sender, EventArgs e)
    {
        ((PaymentCardSelectListPageViewModel)this.BindingContext).SelCard = null;

        await Shell.Current.Navigation.PopAsync();
    }

    private async void btnCreateNew_Clicked(object sender, EventArgs e)
    {
        PaymentCardSelectListPageViewModel vm = (PaymentCardSelectListPageViewModel)this.BindingContext;
        vm.ShowBusyIndicator = true;

        Page page_CreateNewCard = new CreateEditPaymentCardPage(vm.IsDebit, null);

        // Subscribing before the push lets the list react when the new page closes.
        page_CreateNewCard.Disappearing += CreateNewCardPage_Disappearing;
        await App.PushAsync(page_CreateNewCard);

        vm.ShowBusyIndicator = false;
    }

    private async void CreateNewCardPage_Disappearing(object sender, EventArgs e)
    {
        CreateEditPaymentCardPageViewModel createPaymentCardPageVM = (CreateEditPaymentCardPageViewModel)((CreateEditPaymentCardPage)sender).BindingContext;
        // Only a successful creation triggers a reload, and the new card is selected after the
        // reload so it is looked up in the fresh list.
        if (createPaymentCardPageVM.CardSucessfullyCreated)
        {
            PaymentCardSelectListPageViewModel vm = (PaymentCardSelectListPageViewModel)this.BindingContext;
            vm.ShowBusyIndicator = true;

            await vm.LoadRESTDataAsync(vm.IsDebit);
            vm.ShowBusyIndicator = false;

            PreSelectCard(createPaymentCardPageVM.NewCard);
        }
    }

    private async void paymentCardControl_EditButtonClicked(object sender, EventArgs e)
    {
        PaymentCardSelectListPageViewModel vm = (PaymentCardSelectListPageViewModel)this.BindingContext;
        vm.ShowBusyIndicator = true;

        PaymentCardModel paymentCard = ((Views.Controls.PaymentCardViewControl)sender).DataItem;

        Page page_EditCard = new CreateEditPaymentCardPage(paymentCard.IsDebit, paymentCard);

        page_EditCard.Disappearing += EditCardPage_Disappearing;
        await App.PushAsync(page_EditCard);

        vm.ShowBusyIndicator = false;
    }

    private async void EditCardPage_Disappearing(object sender, EventArgs e)
    {
        PaymentCardSelectListPageViewModel vm = (PaymentCardSelectListPageViewModel)this.BindingContext;
        vm.ShowBusyIndicator = true;

        // The list reloads whenever the edit page disappears, whether or not anything was saved.
        await vm.LoadRESTDataAsync(vm.IsDebit);
        vm.ShowBusyIndicator = false;
    }
}
