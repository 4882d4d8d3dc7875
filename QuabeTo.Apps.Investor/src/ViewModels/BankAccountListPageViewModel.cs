/*
 * View model for the bank account list page. LoadRESTDataAsync fetches the accounts through the
 * shared RestAPIService, checks the reply with CheckWebAPIResponse and replaces the whole
 * collection. DeleteSelectedBankAccount removes one account by id, and the caller reloads the list
 * afterwards. Both methods report success as a bool and pass exceptions to Utils.HandleError
 * instead of throwing.
 */
using System.Collections.ObjectModel;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// Lists the user's bank accounts and deletes them one at a time.
    /// </summary>
    public class BankAccountListPageViewModel : BaseViewModel
    {
        private ObservableCollection<BankAccountModel> _listBankAccountsCollection = new ObservableCollection<BankAccountModel>();

        public BankAccountListPageViewModel(BaseViewModel baseViewModel)
            : base(null)
        {
            // Takes the service from the given view model, so this page uses the same
            // RestAPIService instance.
            DataStore = baseViewModel.DataStore;

            // The title is read once here, so a later SetLanguage does not change it.
            Title = LocalizationResourceManager.Instance["SetupPage_01735"].ToString();
        }

        public ObservableCollection<BankAccountModel> ListBankAccountsCollection
        {
            get => _listBankAccountsCollection;
            set
            {
                _listBankAccountsCollection = value;
                // The setter always raises the change, with no equality check, so the bound list
                // rebinds on every load.
                OnPropertyChanged(nameof(ListBankAccountsCollection));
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
                var serviceResult = await this.DataStore.GetUserBankAccountsAsync();

                // Both a success status and non-null data are needed. An empty list still counts
                // as success and clears the view; on failure the previous list is kept.
                if (await CheckWebAPIResponse(serviceResult.Response) && serviceResult.ReturnedData != null)
                {
                    ListBankAccountsCollection = new ObservableCollection<BankAccountModel>(serviceResult.ReturnedData);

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
        /// A null account is treated as success without calling the service; callers reload the
        /// list afterwards.
        /// </summary>
        public async Task<bool> DeleteSelectedBankAccount(BankAccountModel bankAccountToDelete)
        {
            // Starts true so that a null account reports success.
            bool b = true;

            try
            {
                if (bankAccountToDelete != null)
                {
                    var operationResult = await this.DataStore.DeleteBankAccountAsync(bankAccountToDelete.Id);

                    // Only the status decides the result; the bool in ReturnedData is not used.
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
