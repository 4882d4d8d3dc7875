/*
 * Fetches the active deposit payment types, replaces each type's name with its localized text, and
 * publishes the types as a bindable list that the user picks from into SelType. The same load also
 * records whether Interac e-Transfer is among the types, so the page can react to it. Errors go to
 * Utils.HandleError and make the load return false.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class SelectPaymentTypeListPageViewModel : BaseViewModel
    {
        private PaymentTypeModel _selType;
        private bool _bIsInteracETransferAvailable;
        private ObservableCollection<PaymentTypeModel> _listPaymentTypes = new ObservableCollection<PaymentTypeModel>();

        /// <summary>
        /// Uses the caller's data store and a localized page title.
        /// </summary>
        public SelectPaymentTypeListPageViewModel(BaseViewModel baseViewModel) : base()
        {
            DataStore = baseViewModel.DataStore;
            Title = LocalizationResourceManager.Instance["PaymentTypePage_04200"].ToString();
        }

        public ObservableCollection<PaymentTypeModel> ListPaymentTypes
        {
            get { return _listPaymentTypes; }
            set
            {
                if (value != _listPaymentTypes)
                {
                    _listPaymentTypes = value;
                    OnPropertyChanged("ListPaymentTypes");
                }
            }
        }

        public PaymentTypeModel SelType
        {
            get { return _selType; }
            set
            {
                if (value != _selType)
                {
                    _selType = value;
                    OnPropertyChanged("SelType");
                }
            }
        }

        public bool IsInteracETransferAvailable
        {
            get { return _bIsInteracETransferAvailable; }
            set
            {
                if (value != _bIsInteracETransferAvailable)
                {
                    _bIsInteracETransferAvailable = value;
                    OnPropertyChanged("IsInteracETransferAvailable");
                }
            }
        }

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;
            try
            {
                var operationResult = await DataStore.GetActiveDepositPaymentTypesAsync();

                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    // A null payload leaves the previous list and the availability flag unchanged
                    // and returns false.
                    if(operationResult.ReturnedData != null)
                    {
                        var listPaymentTypes = operationResult.ReturnedData;

                        // True when at least one returned type has CodeEnum INTERACETRANSFER; an
                        // empty list sets it to false.
                        IsInteracETransferAvailable = listPaymentTypes.Where(c => c.CodeEnum == PaymentTypeCode.INTERACETRANSFER).Any();

                        // Items are renamed in place before they are wrapped, so the published
                        // list already shows the localized names.
                        foreach (var item in listPaymentTypes)
                        {
                            // The type's Code serves as the localization key, and when the lookup
                            // gives null the name sent by the service is kept.
                            string sLocalization = LocalizationResourceManager.Instance[item.Code].ToString();
                            item.Name = sLocalization ?? item.Name;
                        }

                        // A new collection instance each time, so the setter's reference check
                        // always raises the change notification.
                        ListPaymentTypes = new ObservableCollection<PaymentTypeModel>(listPaymentTypes);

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
