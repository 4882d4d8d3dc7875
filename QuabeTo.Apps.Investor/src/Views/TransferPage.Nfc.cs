/*
 * Drives the NFC transfer screen by turning callbacks from the view model's NFC service provider
 * into popups that open and close. The constructor binds a new TransferViewModel, keeps references
 * to the four popups, registers a Loaded handler and builds a banner helper that routes banner
 * taps to HandleBannerNavigation. Callback wiring waits until the page loads, and only happens
 * when NFC verification is provided. Otherwise NFC listening is stopped.
 */
using QuabeTo.Apps.Investor.Global.Enums;
using QuabeTo.Apps.Investor.Resources.Themes.Components.Buttons;
using QuabeTo.Apps.Investor.Utils;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Apps.Investor.Views.Components.Banners;
using QuabeTo.Apps.Investor.Views.Controls;
using Syncfusion.Maui.Popup;

namespace QuabeTo.Apps.Investor.Views;

public partial class TransferPage : ContentPage
{
	private TransferViewModel _ViewModel;
	private PopupNfcWaitingForAction _PopupNfcWaitingForAction;
	private PopupNfcConfirmation _PopupNfcConfirmation;
	private PopupNfcResult _PopupNfcResult;
	private PopupOTPValidation _PopupOTPValidation;
	private NFCBannerHelper _NFCBannerHelper;

	/// <summary>
	/// CTOR
	/// </summary>
	public TransferPage()
	{
		InitializeComponent();

		// The view model must exist before TransferPage_OnLoad and the banner helper run, because
		// both read it.
		_ViewModel = new TransferViewModel();
		BindingContext = _ViewModel;

		_PopupNfcWaitingForAction = PopupNfcWaitingForAction;
		_PopupNfcConfirmation = PopupNfcConfirmation;
		_PopupNfcResult = PopupNfcResult;
		_PopupOTPValidation = PopupOTPValidation;

		// Only subscribes to Loaded, so the provider callbacks are not set until the page actually
		// loads.
		TransferPage_OnLoad();

		// --------------------------------------------------
		// Init banner helper
		// --------------------------------------------------
		this._NFCBannerHelper = new NFCBannerHelper(_ViewModel.NFCBannerViewModel, HandleBannerNavigation);
	}

    /// <summary>
    /// On OnNfcSuccessfullPayment
    /// </summary>
    /// <param name="isSuccess"></param>
    private async void OnNfcSuccessfullPayment(bool isSuccess)
    {
        this._PopupNfcResult.IsOpen = true;
        this._PopupNfcWaitingForAction.IsOpen = false;
    }


    /// <summary>
    /// On OnNfcTransferAmountConfirmed
    /// </summary>
    /// <param name="amount"></param>
    private void OnNfcTransferAmountConfirmed(decimal amount)
    {
        this._PopupNfcConfirmation.IsOpen = true;
	}


	/// <summary>
	/// TransferPage_OnLoad
	/// </summary>
	private void TransferPage_OnLoad()
	{
		this.Loaded += async (sender, args) =>
		{
			BackwardButtonExtension.Setup(this, _ViewModel.GeneralNavigationCommand);
			RefreshBackwardButtonAppearance();

			// Each load reassigns the provider's actions, so repeated loads replace the handlers
			// rather than stacking them.
			if (_ViewModel.IsNfcVerificationProvided)
			{
				// --------------------------------------------------
				// References set up
				// --------------------------------------------------

				

				_ViewModel.NFCServiceProvider.OnConfirmationProceedingAction = OnNfcTransferAmountConfirmed;
				_ViewModel.NFCServiceProvider.OnPaymentListenedToAction = (result, amount) =>
				{
					// The waiting popup is closed first, so the result popup opens alone for
					// either value of result.
					this._PopupNfcWaitingForAction.IsOpen = false;

					if (result)
					{
						this._PopupNfcResult.IsOpen = true;
					}
					else
					{
						this._PopupNfcResult.IsOpen = true;

					}
				};
				_ViewModel.NFCServiceProvider.OnOtpRequestedAction = () =>
				{
					this._PopupOTPValidation.IsOpen = true;
				};
				_ViewModel.NFCServiceProvider.OnOtpVerificationProceedingAction = (isVerificationNeeded) =>
				{
					// The OTP popup closes whatever isVerificationNeeded holds.
					this._PopupOTPValidation.IsOpen = false;
				};
			}
			else
			{
				_ViewModel.NFCServiceProvider.StopNfcListening();
			}
		};
	}

	/// <summary>
	/// HandleBannerNavigation
	/// </summary>
	/// <param name="bannerActionType"></param>
	/// <returns></returns>
	private async Task HandleBannerNavigation(BannerActionType? bannerActionType)
	{
		// A null action type means no navigation happens.
		if (bannerActionType == null)
			return;

		// Only ClickHereToDownloadApk goes to AppStore; every other non-null value goes to
		// NfcPaymentInformation.
		NavigationRouteName destination =
			bannerActionType == BannerActionType.ClickHereToDownloadApk
				? NavigationRouteName.AppStore
				: NavigationRouteName.NfcPaymentInformation;

		await Shell.Current.GoToAsync(destination.RouteString());
	}
}
