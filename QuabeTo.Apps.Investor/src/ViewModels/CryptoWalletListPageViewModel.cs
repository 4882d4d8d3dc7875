/*
 * Holds the crypto wallets that the backend returns for the signed-in user and deletes a wallet by
 * its id, using the backend client shared from the base view model. LoadRESTDataAsync replaces the
 * whole collection on success and leaves the previous one on failure. DeleteSelectedCryptoWallet
 * reports only whether the backend accepted the delete, so the page reloads the list to see the
 * change.
 */
using System.Collections.ObjectModel;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// Lists the user's crypto wallets and deletes them one at a time.
    /// </summary>
    public class CryptoWalletListPageViewModel : BaseViewModel
    {
        private ObservableCollection<CryptoWalletModel> _listCryptoWalletsCollection = new ObservableCollection<CryptoWalletModel>();

        public CryptoWalletListPageViewModel(BaseViewModel baseViewModel)
            : base(null)
        {
            // The client comes from the view model passed in, so every page built from the same
            // base view model calls through one client.
            DataStore = baseViewModel.DataStore;

            Title = LocalizationResourceManager.Instance["SetupPage_01736"].ToString();
        }

        public ObservableCollection<CryptoWalletModel> ListCryptoWalletsCollection
        {
            get => _listCryptoWalletsCollection;
            set
            {
                // The setter does not compare with the old value and always raises the change, so
                // bindings refresh even when the same collection is assigned again.
                _listCryptoWalletsCollection = value;
                OnPropertyChanged(nameof(ListCryptoWalletsCollection));
            }
        }

        /// <summary>
        /// The page's close button is always available.
        /// </summary>
        public bool ConfirmButtonEnabled => true;

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                var serviceResult = await this.DataStore.GetUserCryptoWalletsAsync();

                // A null response, a failed status or missing data all leave the current list
                // untouched and return false; a null result object throws and ends in the catch
                // below.
                if (await CheckWebAPIResponse(serviceResult.Response) && serviceResult.ReturnedData != null)
                {
                    ListCryptoWalletsCollection = new ObservableCollection<CryptoWalletModel>(serviceResult.ReturnedData);

                    bRes = true;
                }
            }
            catch (Exception e)
            {
                Utils.HandleError(e);
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// A null wallet is treated as success without calling the service; callers reload the
        /// list afterwards.
        /// </summary>
        public async Task<bool> DeleteSelectedCryptoWallet(CryptoWalletModel cryptoWalletToDelete)
        {
            bool b = true;

            try
            {
                if (cryptoWalletToDelete != null)
                {
                    var operationResult = await this.DataStore.DeleteCryptoWalletAsync(cryptoWalletToDelete.Id);

                    b = await CheckWebAPIResponse(operationResult.Response);
                }
            }
            catch (Exception e)
            {
                Utils.HandleError(e);
                b = false;
            }

            return b;
        }
    }
}
