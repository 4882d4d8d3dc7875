/*
 * Shows a contact page whose data comes from a view model that wraps the BaseViewModel resolved
 * from App.ServiceProvider. Each time the page appears it sets the nav bar title, hides the tab
 * bar and starts loading REST data behind a busy indicator. The buttons dial the phone number,
 * open an email draft or show a popup for a support request. Sending that request validates the
 * text, calls the view model, then either confirms and closes the popup or shows an error. Every
 * handler casts BindingContext back to ContactUsPageViewModel, so the binding context must stay
 * that type.
 */
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Extensions.DependencyInjection;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using Syncfusion.Maui.Popup;

namespace QuabeTo.Apps.Investor.Views
{
    public partial class ContactUsPage : ContentPage
    {
        public ContactUsPage()
        {
            InitializeComponent();
            this.BindingContext = new ContactUsPageViewModel(App.ServiceProvider.GetService<BaseViewModel>());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Update top nav bar
            AppShell.SetNavBarTitle(this.Title);
            Shell.SetTabBarIsVisible(this, false);

            // LoadData is not awaited, so the page shows while data loads and its bool result is
            // discarded.
            LoadData();
        }

        private async Task<bool> LoadData()
        {
            bool bRet = false;
            ContactUsPageViewModel vm = (ContactUsPageViewModel)BindingContext;
            try
            {
                vm.ShowBusyIndicator = true;

                try
                {
                    await vm.LoadRESTDataAsync();
                    bRet = true;
                }
                catch (Exception e)
                {
                    Utils.HandleError(e);
                }
                // This sits after the inner try/catch, so the busy indicator is cleared even when
                // the load throws.
                vm.ShowBusyIndicator = false;
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
            }
            return bRet;
        }

        #region Button Handlers

        private void btn_CallUs_Clicked(object sender, EventArgs e)
        {
            ContactUsPageViewModel vm = (ContactUsPageViewModel)this.BindingContext;

            // On devices without dialer support, the tap does nothing.
            if (PhoneDialer.Default.IsSupported)
                PhoneDialer.Default.Open(vm.ContactUsPhoneNumberLabel);
        }

        private async void btn_EmailUs_Clicked(object sender, EventArgs e)
        {
            ContactUsPageViewModel vm = (ContactUsPageViewModel)this.BindingContext;
            // The subject is localized, the body is empty and the recipient is the view model's
            // email label.
            await SendEmail(LocalizationResourceManager.Instance["SetupPage_01727"].ToString(), "", vm.ContactUsEmailLabel);
        }

        private async void btn_EmailSupport_Clicked(object sender, EventArgs e)
        {
            ContactUsPageViewModel vm = (ContactUsPageViewModel)this.BindingContext;
            await SendEmail(LocalizationResourceManager.Instance["SetupPage_01726"].ToString(), "", vm.SupportEmailLabel);
        }

        private void btn_SupportRequest_Clicked(object sender, EventArgs e)
        {
            contactUsDialog.Show();
        }

        private async Task SendEmail(string subject, string body, string destEmail)
        {
            try
            {
                ContactUsPageViewModel vm = (ContactUsPageViewModel)this.BindingContext;

                // If the device cannot compose email, no draft opens.
                if (Email.Default.IsComposeSupported)
                {
                    EmailMessage message = new EmailMessage
                    {
                        Subject = subject,
                        Body = body,
                        To = new List<string> { destEmail }
                    };

                    await Email.Default.ComposeAsync(message);
                }
            }
            catch (Exception ex)
            {
            }
        }

        private async void btn_SendSupportRequestMessage_Clicked(object sender, EventArgs e)
        {
            ContactUsPageViewModel vm = (ContactUsPageViewModel)this.BindingContext;

            // The previous error is cleared first, so an old message is not shown after a new
            // attempt.
            vm.SupportRequestError = "";
            if (vm.UserSupportRequestMessageTextOK())
            {
                // This flag stays true only while HandleSupportRequest is awaited.
                vm.WorkingSendingMessage = true;
                bool bRet = await vm.HandleSupportRequest();
                vm.WorkingSendingMessage = false;

                if (bRet)
                {
                    // On success, the alert is awaited before the popup is dismissed; on failure,
                    // the popup stays open and shows a localized error.
                    await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["SetupPage_01747"].ToString(), "Ok");
                    contactUsDialog.Dismiss();
                }
                else
                {
                    vm.SupportRequestError = LocalizationResourceManager.Instance["SetupPage_01746"].ToString();
                }
            }
        }

        private async void BtnClose_Clicked(object sender, EventArgs e)
        {
            // Removes this page from the Shell navigation stack, returning to the previous page.
            await Shell.Current.Navigation.PopAsync();
        }
        #endregion //Button Handlers

    }
}
