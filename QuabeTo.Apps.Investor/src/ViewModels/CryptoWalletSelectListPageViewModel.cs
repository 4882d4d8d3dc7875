/*
 * Holds the crypto wallets a user can pick from and the one picked, for a page to bind to. It
 * reuses another view model's data store, and LoadRESTDataAsync fills the list from it.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Core;

using QuabeTo.Apps.Investor.Services;

using QuabeTo.Apps.Investor.Views;

using QuabeTo.Apps.Investor.Helpers;

using QuabeTo.Common.Entities.Models;


namespace QuabeTo.Apps.Investor.ViewModels
{
	public class CryptoWalletSelectListPageViewModel : BaseViewModel
	{
		private CryptoWalletModel? _selCryptoWallet = null;
		private ObservableCollection<CryptoWalletModel> _listCryptoWallets = new ObservableCollection<CryptoWalletModel>();

		public CryptoWalletSelectListPageViewModel(BaseViewModel baseViewModel) : base()
		{
			DataStore = baseViewModel.DataStore;
			Title = LocalizationResourceManager.Instance["WithdrawalPage_05016"].ToString();
		}

		public ObservableCollection<CryptoWalletModel> ListCryptoWallets
		{
			get { return _listCryptoWallets; }
			set
			{
				// Compares references, so assigning the same collection instance raises no change
				// notification.
				if (value != _listCryptoWallets)
				{
					_listCryptoWallets = value;
					OnPropertyChanged(nameof(ListCryptoWallets));
				}
			}
		}

		public CryptoWalletModel? SelCryptoWallet
		{
			get { return _selCryptoWallet; }
			set
			{
				if (value != _selCryptoWallet)
				{
					_selCryptoWallet = value;
					OnPropertyChanged(nameof(SelCryptoWallet));
				}
			}
		}

		public async Task<bool> LoadRESTDataAsync()
		{
			bool bRes = false;

			try
			{
				var operationResult = await DataStore.GetUserCryptoWalletsAsync();
				// The list is replaced only when the response check passes and data is present;
				// otherwise the old list stays and false is returned.
				if (await CheckWebAPIResponse(operationResult.Response) && operationResult.ReturnedData != null)
				{
					ListCryptoWallets = new ObservableCollection<CryptoWalletModel>(operationResult.ReturnedData);
					bRes = true;
				}
			}
			catch (Exception e)
			{
				// Any exception goes to Utils.HandleError and becomes a false result rather than
				// propagating.
				Utils.HandleError(e);
				bRes = false;
			}

			return bRes;
		}
	}
}
