/*
 * Runs the Interac e-Transfer deposit page. LoadRESTDataAsync fetches the receiving account and a
 * new transaction reference number, passes further loading to the deposit base class, and keeps
 * both for display and submission. InitiateDepositAsync then sends the amount, the payment type
 * given to the constructor and the stored reference number, so loading must finish before a
 * deposit is started. Failures go to Utils.HandleError and come back as false or FAILED rather
 * than as exceptions.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;
using static QuabeTo.Common.Utils.Enums;
using System;
using System.Text;
using System.Threading.Tasks;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class InteracETransferDepositPageViewModel : DepositBaseViewModel
    {
        /// <summary>
        /// Backing storage for InteracETransferAccountModel; assigning it directly skips the change
        /// notification that the wrapper property raises.
        /// </summary>
        public InteracETransferAccountModel _interacETransferAccountModel { get; set; }

        /// <summary>
        /// Borrows the data store from the calling view model and tells the base class this is an
        /// ACC_FUNDS_DEP transaction.
        /// </summary>
        public InteracETransferDepositPageViewModel(InvestorFinancialsModel investorFinancialsModel, BaseViewModel baseViewModel, PaymentTypeModel paymentTypeModel)
                                     : base(investorFinancialsModel, InvestorTransactionTypeCode.ACC_FUNDS_DEP)
        {
            DataStore = baseViewModel.DataStore;
            Title = LocalizationResourceManager.Instance["DepositInteracETransferPage_04600"].ToString();
            PaymentTypeModel = paymentTypeModel;
        }

        public InteracETransferAccountModel InteracETransferAccountModel
        {
            get { return _interacETransferAccountModel; }
            set
            {
                // This is a reference comparison, so assigning the same instance again raises no
                // PropertyChanged.
                if (value != _interacETransferAccountModel)
                {
                    _interacETransferAccountModel = value;
                    OnPropertyChanged("InteracETransferAccountModel");
                }
            }
        }

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;
            try
            {
                var loadInteracETransferAccount = await DataStore.GetSCInteracETransferAccountAsync();
                var generateTransactionReferenceNumber = await DataStore.GenerateTransactionReferenceNumberAsync();

                // Both calls have already completed here. The && stops at the first failing check,
                // so the reference-number response is not checked when the account response fails.
                if (await CheckWebAPIResponse(loadInteracETransferAccount.Response) && await CheckWebAPIResponse(generateTransactionReferenceNumber.Response))
                {
                    if (loadInteracETransferAccount.ReturnedData != null)
                    {
                        InteracETransferAccountModel = loadInteracETransferAccount.ReturnedData;

                        // The page result is whatever the base load returns, yet the reference
                        // number below is stored even when that result is false.
                        bRes = await base.LoadRESTDataAsync();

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
        /// Returns FAILED when the call throws or the response check fails.
        /// </summary>
        public async Task<TransactionStatusCode> InitiateDepositAsync(decimal amount)
        {
            // Both flags are raised before the try so that the finally block always clears them,
            // even after an exception.
            IsBusy = true;
            ShowBusyIndicator = true;
            TransactionStatusCode transactionStatus = TransactionStatusCode.FAILED;
            try
            {
                // A null PaymentTypeModel throws here and lands in the catch, which leaves the
                // result at FAILED.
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
        /// Returns an empty string when the data is valid, otherwise one " - message" line per
        /// failed rule. Only DepositAmount is checked, not the amount later passed to
        /// InitiateDepositAsync, so any non-zero value passes, including a negative one.
        /// </summary>
        public string ValidateData()
        {
            StringBuilder sb = new(string.Empty);

            if (DepositAmount == decimal.Zero) sb.Append(" - " + LocalizationResourceManager.Instance["DepositGeneral_04302"].ToString() + Environment.NewLine);

            return sb.ToString();
        }
    }
}
