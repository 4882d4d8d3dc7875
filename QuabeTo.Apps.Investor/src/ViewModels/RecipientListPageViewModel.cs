/*
 * Fetches the user's transfer recipients from the data store, puts a country name in the app's
 * language on each one, and exposes them as a bindable collection; it also deletes one recipient
 * by its Id. Both methods return success as a bool and pass any exception to Utils.HandleError
 * rather than letting it reach the page.
 */
using System.Collections.ObjectModel;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// Lists the user's transfer recipients and deletes them one at a time.
    /// </summary>
    public class RecipientListPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts empty, so the list binding has a collection before the first load.
        /// </summary>
        private ObservableCollection<InvestorTransferRecipientModel> _listRecipientsCollection = new ObservableCollection<InvestorTransferRecipientModel>();

        public RecipientListPageViewModel(BaseViewModel baseViewModel)
            : base(null)
        {
            // The base is given null, and the data store comes from the passed view model, so this
            // page uses that view model's store.
            DataStore = baseViewModel.DataStore;

            Title = LocalizationResourceManager.Instance["SetupPage_01737"].ToString();
        }

        public ObservableCollection<InvestorTransferRecipientModel> ListRecipientsCollection
        {
            get => _listRecipientsCollection;
            set
            {
                // The load builds a new collection instead of editing this one, so the whole
                // collection is replaced and the change is raised here.
                _listRecipientsCollection = value;
                OnPropertyChanged(nameof(ListRecipientsCollection));
            }
        }

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                var serviceResult = await this.DataStore.GetInvestorTransferRecipientsAsync();

                // Succeeds only when the response check passes and data came back; an empty list
                // still counts as success and clears the shown list.
                if (await CheckWebAPIResponse(serviceResult.Response) && serviceResult.ReturnedData != null)
                {
                    var returnedResult = serviceResult.ReturnedData;

                    // The country's name is shown in the app's language, looked up by its code.
                    returnedResult.ForEach(c => c.Country.Name = LocalizationResourceManager.Instance[c.Country.Code].ToString());

                    // The names are rewritten before this assignment, so if a lookup throws, for
                    // example on a recipient with a null Country, the catch returns false and the
                    // shown list stays as it was.
                    ListRecipientsCollection = new ObservableCollection<InvestorTransferRecipientModel>(returnedResult);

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
        /// A null recipient is treated as success without calling the service; the local list is
        /// left unchanged, so callers reload it.
        /// </summary>
        public async Task<bool> DeleteSelectedRecipient(InvestorTransferRecipientModel recipientToDelete)
        {
            bool b = true;

            try
            {
                if (recipientToDelete != null)
                {
                    var operationResult = await this.DataStore.DeleteInvestorTransferRecipientAsync(recipientToDelete.Id);

                    // Only the response check decides the result; the data returned by the delete
                    // is not read.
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
