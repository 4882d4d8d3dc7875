/*
 * Runs the PayPal deposit page. One load step fetches the receiving PayPal account and a new
 * transaction reference number, then lets the deposit base class finish loading. The deposit
 * request reuses that stored reference number together with the payment type passed in at
 * construction, so the load must come first. Errors are handed to Utils.HandleError and turned
 * into false or FAILED.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;
using static QuabeTo.Common.Utils.Enums;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class PayPalDepositPageViewModel : DepositBaseViewModel
    {
        /// <summary>
        /// Backing storage for PayPalAccountModel; writing it directly raises no change
        /// notification.
        /// </summary>
        public PayPalAccountModel _payPalAccountModel { get; set; }

        /// <summary>
        /// The data store is taken from the calling view model, and the base class receives the
        /// financials and the ACC_FUNDS_DEP type.
        /// </summary>
        public PayPalDepositPageViewModel(InvestorFinancialsModel investorFinancialsModel, BaseViewModel baseViewModel, PaymentTypeModel paymentTypeModel)
                                     : base(investorFinancialsModel, InvestorTransactionTypeCode.ACC_FUNDS_DEP)
        {
            DataStore = baseViewModel.DataStore;
            Title = LocalizationResourceManager.Instance["DepositPayPalPage_05200"].ToString();
            PaymentTypeModel = paymentTypeModel;
        }

        public PayPalAccountModel PayPalAccountModel
        {
            get { return _payPalAccountModel; }
            set
            {
                // Compares references, so setting the same instance again does not notify.
                if (value != _payPalAccountModel)
                {
                    _payPalAccountModel = value;
                    OnPropertyChanged("PayPalAccountModel");
                }
            }
        }

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;
            try
            {
                var loadPayPalAccount = await DataStore.GetSCPayPalAccountAsync();
                var generateTransactionReferenceNumber = await DataStore.GenerateTransactionReferenceNumberAsync();

                // Both requests have already run. If the account response fails, the short-circuit
                // means the reference-number response is never checked.
                if (await CheckWebAPIResponse(loadPayPalAccount.Response) && await CheckWebAPIResponse(generateTransactionReferenceNumber.Response))
                {
                    if (loadPayPalAccount.ReturnedData != null)
                    {
                        // This is stored before the base load runs, so the account shows even if
                        // that load later returns false.
                        PayPalAccountModel = loadPayPalAccount.ReturnedData;

                        bRes = await base.LoadRESTDataAsync();

                        // The reference number is kept whatever the base load returned, as long as
                        // nothing threw.
                        TransactionReferenceNumber = generateTransactionReferenceNumber.ReturnedData;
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

        /// <summary>
        /// Falls back to FAILED on an exception or a failed response.
        /// </summary>
        public async Task<TransactionStatusCode> InitiateDepositAsync(decimal amount)
        {
            // These flags are set outside the try and cleared in the finally, so they reset on
            // every exit path.
            IsBusy = true;
            ShowBusyIndicator = true;
            TransactionStatusCode transactionStatus = TransactionStatusCode.FAILED;
            try
            {
                // If PaymentTypeModel is null this throws into the catch and the method returns
                // FAILED.
                InvestorTransactionInitiateModel investorTransactionInitiateModel = new()
                {
                    Amount = amount,
                    PaymentTypeCode = PaymentTypeModel.CodeEnum,
                    InvestorTransactionTypeCode = InvestorTransactionTypeCode.ACC_FUNDS_DEP,
                    ReferenceNumber = TransactionReferenceNumber,
                    DeviceInfo = App.UserDeviceInfo,
                    AppVersion = Constants.AppVersion,
                    IPNumber = App.IPNumber
                };

                APIResult<TransactionStatusCode> initiateDepositResult = await DataStore.InitiateDepositAsync(investorTransactionInitiateModel);

                if (await CheckWebAPIResponse(initiateDepositResult.Response))
                {
                    transactionStatus = initiateDepositResult.ReturnedData;
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
            }
            finally
            {
                IsBusy = false;
                ShowBusyIndicator = false;
            }
            return transactionStatus;
        }

        /// <summary>
        /// An empty result means valid. Only a DepositAmount of exactly zero adds a " - message"
        /// line, so negative amounts pass, and the argument of InitiateDepositAsync is not looked
        /// at.
        /// </summary>
        public string ValidateData()
        {
            StringBuilder sb = new(string.Empty);

            if (DepositAmount == decimal.Zero) sb.Append(" - " + LocalizationResourceManager.Instance["DepositGeneral_04302"].ToString() + Environment.NewLine);

            return sb.ToString();
        }
    }
}
