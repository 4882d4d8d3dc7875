/*
 * View model for choosing the bank account that receives a withdrawal. LoadRESTDataAsync fills
 * ListBankAccounts from the shared RestAPIService, and the page sets SelBankAccount.
 * ConfirmButtonEnabled is true once an account is chosen, and its change event is raised from the
 * SelBankAccount setter.
 */
using System.Collections.ObjectModel;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// Lists the user's bank accounts for choosing one to receive a withdrawal.
    /// </summary>
    public class BankAccountSelectListPageViewModel : BaseViewModel
    {
        private BankAccountModel _selBankAccount = null;
        private ObservableCollection<BankAccountModel> _listBankAccounts = new ObservableCollection<BankAccountModel>();

        /// <summary>
        /// Calls the parameterless base constructor and copies DataStore from the given view model,
        /// so it shares the same service instance.
        /// </summary>
        public BankAccountSelectListPageViewModel(BaseViewModel baseViewModel) : base()
        {
            DataStore = baseViewModel.DataStore;
            Title = LocalizationResourceManager.Instance["SetupPage_01735"].ToString();
        }

        public ObservableCollection<BankAccountModel> ListBankAccounts
        {
            get { return _listBankAccounts; }
            set
            {
                // A reference comparison: assigning the same collection instance raises no change.
                if (value != _listBankAccounts)
                {
                    _listBankAccounts = value;
                    OnPropertyChanged(nameof(ListBankAccounts));
                }
            }
        }

        /// <summary>
        /// Also raises ConfirmButtonEnabled, which is computed from it.
        /// </summary>
        public BankAccountModel SelBankAccount
        {
            get { return _selBankAccount; }
            set
            {
                // A reference comparison as well; choosing the account that is already selected
                // raises neither event.
                if (value != _selBankAccount)
                {
                    _selBankAccount = value;
                    OnPropertyChanged(nameof(SelBankAccount));
                    OnPropertyChanged(nameof(ConfirmButtonEnabled));
                }
            }
        }

        public bool ConfirmButtonEnabled
        {
            // False until an account is chosen, and false again if SelBankAccount is set back to
            // null.
            get { return SelBankAccount != null; }
        }

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                var operationResult = await DataStore.GetUserBankAccountsAsync();

                // An empty list counts as success; a failed reply keeps the previous list and the
                // current selection.
                if (await CheckWebAPIResponse(operationResult.Response) && operationResult.ReturnedData != null)
                {
                    ListBankAccounts = new ObservableCollection<BankAccountModel>(operationResult.ReturnedData);
                    bRes = true;
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported through Utils.HandleError and turned into false, so
                // callers only see the bool.
                Utils.HandleError(e);
                bRes = false;
            }

            return bRes;
        }
    }
}
