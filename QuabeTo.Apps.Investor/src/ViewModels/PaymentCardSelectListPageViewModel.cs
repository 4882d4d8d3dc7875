/*
 * Loads the user's payment cards from the data store into a bindable list and tracks which card
 * the user selects, optionally keeping only debit cards. Title and IsDebit are set once in the
 * constructor. Each successful load replaces the whole collection rather than editing it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class PaymentCardSelectListPageViewModel : BaseViewModel
    {
        private PaymentCardModel _selCard;
        private bool _bIsDebit;
        private ObservableCollection<PaymentCardModel> _listPaymentCards = new ObservableCollection<PaymentCardModel>();

        public PaymentCardSelectListPageViewModel(BaseViewModel baseViewModel, string sTitle, bool bIsDebit) : base()
        {
            // Shares the calling view model's data store.
            DataStore = baseViewModel.DataStore;
            Title = sTitle;
            IsDebit = bIsDebit;
        }

        public bool IsDebit
        {
            get { return _bIsDebit; }
            set
            {
                if (value != _bIsDebit)
                {
                    _bIsDebit = value;
                    OnPropertyChanged("IsDebit");
                }
            }
        }

        public ObservableCollection<PaymentCardModel> ListPaymentCards
        {
            get { return _listPaymentCards; }
            set
            {
                if (value != _listPaymentCards)
                {
                    _listPaymentCards = value;
                    OnPropertyChanged("ListPaymentCards");
                }
            }
        }

        public PaymentCardModel SelCard
        {
            get { return _selCard; }
            set
            {
                // Compares references, so setting the same card object again does not notify.
                if (value != _selCard)
                {
                    _selCard = value;
                    OnPropertyChanged("SelCard");
                }
            }
        }

        /// <summary>
        /// The debit filter follows this argument, which defaults to false, and not the IsDebit
        /// property, so a caller that wants only debit cards must pass true. For example, card A
        /// (debit) and card B (credit) give [A] with true and [A, B] with false.
        /// </summary>
        public async Task<bool> LoadRESTDataAsync(bool bIsDebit = false)
        {
            bool bRes = false;
            try
            {
                var operationResult = await DataStore.GetUserPaymentCardsAsync();

                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    // A null payload keeps the current list and returns false, while an empty
                    // payload produces an empty list and returns true.
                    if(operationResult.ReturnedData != null)
                    {
                        var allCards = operationResult.ReturnedData;

                        // Building a new collection each time means the setter's reference check
                        // always fires the change notification.
                        if (bIsDebit)
                            ListPaymentCards = new ObservableCollection<PaymentCardModel>(allCards.Where(c => c.IsDebit));
                        else
                            ListPaymentCards = new ObservableCollection<PaymentCardModel>(allCards);

                        bRes = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }
            return bRes;
        }
    }
}
