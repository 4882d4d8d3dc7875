/*
 * Keeps the signed-in user's payment cards as a bindable collection and removes one card at a time
 * by its id, calling the backend through the client borrowed from the base view model. Loading
 * swaps in a fresh collection only when the status is a success and data came back. Deleting
 * returns just the status check, and the list itself is changed only by the next load.
 */
using System.Collections.ObjectModel;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// Lists the user's payment cards and deletes them one at a time.
    /// </summary>
    public class PaymentCardListPageViewModel : BaseViewModel
    {
        private ObservableCollection<PaymentCardModel> _listPaymentCardsCollection = new ObservableCollection<PaymentCardModel>();

        public PaymentCardListPageViewModel(BaseViewModel baseViewModel)
            : base(null)
        {
            // Set after the base constructor, which received null, so DataStore is usable only
            // from here on.
            DataStore = baseViewModel.DataStore;

            Title = LocalizationResourceManager.Instance["WalletPage_01551"].ToString();
        }

        public ObservableCollection<PaymentCardModel> ListPaymentCardsCollection
        {
            get => _listPaymentCardsCollection;
            set
            {
                _listPaymentCardsCollection = value;
                OnPropertyChanged(nameof(ListPaymentCardsCollection));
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
                var serviceResult = await this.DataStore.GetUserPaymentCardsAsync();

                // Failure keeps the previously shown cards and returns false; exceptions, such as
                // a null result object, go to Utils.HandleError and also return false.
                if (await CheckWebAPIResponse(serviceResult.Response) && serviceResult.ReturnedData != null)
                {
                    ListPaymentCardsCollection = new ObservableCollection<PaymentCardModel>(serviceResult.ReturnedData);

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
        /// A null card is treated as success without calling the service; callers reload the
        /// list afterwards.
        /// </summary>
        public async Task<bool> DeleteSelectedCard(PaymentCardModel cardToDelete)
        {
            bool b = true;

            try
            {
                if (cardToDelete != null)
                {
                    var operationResult = await this.DataStore.DeletePaymentCardAsync(cardToDelete.Id);

                    // A deletion that reaches the backend counts as success only on a success
                    // status; any returned data is ignored.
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
