/*
 * Builds the settings screen: it creates its view model from two view models resolved from the
 * app's service provider, then starts loading REST data through that view model while a busy
 * indicator shows. Each settings row has a tap handler and a swipe handler, and both call one
 * helper. That helper sets the view model's busy flag, pushes the matching page through
 * App.PushAsync, and clears the flag once the push completes. The busy flag on the shared view
 * model is the only state these helpers change.
 */
namespace QuabeTo.Apps.Investor.Views
{
    public partial class SettingsPage : ContentPage
	{
		public SettingsPage()
		{
			InitializeComponent();
			// BindingContext must be set before LoadData runs, because LoadData and every
			// navigation helper read it back as SettingsPageViewModel.
			this.BindingContext = new ViewModels.SettingsPageViewModel(App.ServiceProvider.GetService<ViewModels.BaseViewModel>(), App.ServiceProvider.GetService<ViewModels.BaseRegistrationViewModel>());
            // The returned task is not awaited, so the constructor returns while loading
            // continues. The busy indicator stays on until the load finishes or throws.
            LoadData();
        }


		protected override void OnAppearing()
		{
			base.OnAppearing();

			// This runs on every appearance, including when a pushed page is popped, so the shell
			// bar shows this page's Title again.
			AppShell.SetNavBarTitle(this.Title);

			NavigationPage.SetHasBackButton(this, false);
		}
		
        /// <summary>
        /// Returns true only when LoadRESTDataAsync completes without throwing. Any exception is
        /// passed to Helpers.Utils.HandleError and the method returns false.
        /// </summary>
        private async Task<bool> LoadData()
        {
            bool bRet = false;

            ViewModels.SettingsPageViewModel vm = (BindingContext as ViewModels.SettingsPageViewModel);

            try
            {
                vm.ShowBusyIndicator = true;

                await vm.LoadRESTDataAsync();

                bRet = true;
            }
            catch (Exception ex)
            {
                Helpers.Utils.HandleError(ex);
            }
            finally
            {
                // Runs on both success and failure, so the indicator never stays on after the load
                // ends.
                vm.ShowBusyIndicator = false;
            }

			return bRet;
        }

		//
		// language
		//
		private void Language_Tapped(object sender, EventArgs e)
		{
            EditLanguage();
        }

        private void Language_Swiped(object sender, SwipedEventArgs e)
		{
            EditLanguage();
        }

		/// <summary>
		/// Tap and swipe both land here. The flag is cleared only after PushAsync's task completes,
		/// so the indicator covers the navigation itself.
		/// </summary>
		private async void EditLanguage()
		{
            ViewModels.SettingsPageViewModel vm = (BindingContext as ViewModels.SettingsPageViewModel);

            vm.ShowBusyIndicator = true;

            await App.PushAsync(new LanguagePage());

            vm.ShowBusyIndicator = false;
        }


		//
		// security
		//
		private void Security_Tapped(object sender, EventArgs e)
		{
            EditSecurity();
        }

        private void Security_Swiped(object sender, SwipedEventArgs e)
        {
            EditSecurity();
        }

		/// <summary>
		/// Follows the same pattern as EditLanguage, with SecurityPage as the target.
		/// </summary>
		private async void EditSecurity()
		{
              ViewModels.SettingsPageViewModel vm =  (BindingContext as  ViewModels.SettingsPageViewModel);

            vm.ShowBusyIndicator = true;

            await App.PushAsync(new SecurityPage());

            vm.ShowBusyIndicator = false;
        }

		//
		// profile
		//
		private void Profile_Tapped(object sender, EventArgs e)
		{
			EditProfile();
		}

		private void Profile_Swiped(object sender, SwipedEventArgs e)
		{
			EditProfile();
		}

		private async void EditProfile()
		{
            ViewModels.SettingsPageViewModel vm = (BindingContext as ViewModels.SettingsPageViewModel);

            vm.ShowBusyIndicator = true;

            // ProfilePage is the only target given a view model: the registration view model that
            // the constructor resolved.
            await App.PushAsync(new ProfilePage(vm.BaseRegistrationViewModel));

            vm.ShowBusyIndicator = false;
        }


		//
		// payment cards
		//
		private void PaymentCard_Tapped(object sender, EventArgs e)
		{
            ShowPaymentCards();
        }

        private void PaymentCard_Swiped(object sender, SwipedEventArgs e)
        {
            ShowPaymentCards();
		}

        /// <summary>
        /// Uses the same busy, push, clear sequence as the other helpers.
        /// </summary>
        private async void ShowPaymentCards()
		{
            ViewModels.SettingsPageViewModel vm = (BindingContext as ViewModels.SettingsPageViewModel);

            vm.ShowBusyIndicator = true;

            await App.PushAsync(new PaymentCardsListPage());

            vm.ShowBusyIndicator = false;
        }


		//
		// recipients
		//
		private void Recipient_Tapped(object sender, EventArgs e)
		{
			ShowRecipients();
        }

		private void Recipient_Swiped(object sender, SwipedEventArgs e)
		{
			ShowRecipients();
        }

		/// <summary>
		/// Uses the same sequence as ShowPaymentCards, opening the recipients list.
		/// </summary>
		private async void ShowRecipients()
		{
            ViewModels.SettingsPageViewModel vm = (BindingContext as ViewModels.SettingsPageViewModel);

            vm.ShowBusyIndicator = true;

            await App.PushAsync(new RecipientsListPage());

            vm.ShowBusyIndicator = false;
        }


		//
		// bank accounts
		//
		private void BankAccount_Tapped(object sender, EventArgs e)
		{
			ShowBankAccounts();
        }

		private void BankAccount_Swiped(object sender, SwipedEventArgs e)
		{
            ShowBankAccounts();
        }

		/// <summary>
		/// Uses the same sequence, opening the bank accounts list.
		/// </summary>
		private async void ShowBankAccounts()
		{
            ViewModels.SettingsPageViewModel vm = (BindingContext as ViewModels.SettingsPageViewModel);

            vm.ShowBusyIndicator = true;

            await App.PushAsync(new BankAccountsListPage());

            vm.ShowBusyIndicator = false;
        }


		//
		// crypto wallet
		//
		private void CryptoWallet_Tapped(object sender, EventArgs e)
		{
            ShowCryptoWallets();
        }

		private void CryptoWallet_Swiped(object sender, SwipedEventArgs e)
		{
			ShowCryptoWallets();
        }

		/// <summary>
		/// Uses the same sequence, opening the crypto wallets list.
		/// </summary>
		private async void ShowCryptoWallets()
		{
            ViewModels.SettingsPageViewModel vm = (BindingContext as ViewModels.SettingsPageViewModel);

            vm.ShowBusyIndicator = true;

            await App.PushAsync(new CryptoWalletsListPage());

            vm.ShowBusyIndicator = false;
        }


		//
		// addresses
		//
		private void Address_Tapped(object sender, TappedEventArgs e)
		{
			ShowAddresses();
        }

		private void Address_Swiped(object sender, SwipedEventArgs e)
		{
            ShowAddresses();
        }

		/// <summary>
		/// The last helper uses the same busy, push, clear sequence, opening the addresses list.
		/// </summary>
		private async void ShowAddresses()
		{
            ViewModels.SettingsPageViewModel vm = (BindingContext as ViewModels.SettingsPageViewModel);

            vm.ShowBusyIndicator = true;

            await App.PushAsync(new AddressesListPage());

            vm.ShowBusyIndicator = false;
        }


	}
}
