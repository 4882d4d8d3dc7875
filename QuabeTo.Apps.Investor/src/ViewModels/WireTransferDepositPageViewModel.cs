/*
 * Runs the wire-transfer deposit page. LoadRESTDataAsync fetches the receiving bank account and a
 * new transaction reference number, wraps the account for display and lets the deposit base class
 * complete loading. InitiateDepositAsync sends the amount, the payment type from the constructor
 * and the stored reference number, so loading must finish first. Failures are passed to
 * Utils.HandleError and reported as false or FAILED.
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
    public class WireTransferDepositPageViewModel : DepositBaseViewModel
    {
        /// <summary>
        /// Backing storage for BankAccountViewModel; assigning it directly bypasses the change
        /// notification.
        /// </summary>
        public BankAccountViewModel _bankAccountViewModel { get; set; }

        /// <summary>
        /// Reuses the caller's data store and marks the base class as handling an ACC_FUNDS_DEP
        /// transaction.
        /// </summary>
        public WireTransferDepositPageViewModel(InvestorFinancialsModel investorFinancialsModel, BaseViewModel baseViewModel, PaymentTypeModel paymentTypeModel)
                                     : base(investorFinancialsModel, InvestorTransactionTypeCode.ACC_FUNDS_DEP)
        {
            DataStore = baseViewModel.DataStore;
            Title = LocalizationResourceManager.Instance["DepositWireTransferPage_04500"].ToString();
            PaymentTypeModel = paymentTypeModel;
        }

        public BankAccountViewModel BankAccountViewModel
        {
            get { return _bankAccountViewModel; }
            set
            {
                // A reference comparison, so reassigning the same wrapper raises nothing.
                if (value != _bankAccountViewModel)
                {
                    _bankAccountViewModel = value;
                    OnPropertyChanged("BankAccountViewModel");
                }
            }
        }

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;
            try
            {
                var loadBankAccount = await DataStore.GetSCBankAccountAsync();
                var generateTransactionReferenceNumber = await DataStore.GenerateTransactionReferenceNumberAsync();

                // Both requests are already complete. && skips the reference-number check once the
                // bank-account check fails.
                if (await CheckWebAPIResponse(loadBankAccount.Response) && await CheckWebAPIResponse(generateTransactionReferenceNumber.Response))
                {
                    if (loadBankAccount.ReturnedData != null)
                    {
                        // Each load creates a new wrapper, so the setter always sees a different
                        // instance and notifies the page.
                        BankAccountViewModel = new BankAccountViewModel(loadBankAccount.ReturnedData);

                        // The returned result comes from the base load, but the reference number
                        // below is still stored when that result is false.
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
        /// Returns FAILED when the request throws or the response check fails.
        /// </summary>
        public async Task<TransactionStatusCode> InitiateDepositAsync(decimal amount)
        {
            // Raised before the try so that the finally block always resets them, including after
            // an exception.
            IsBusy = true;
            ShowBusyIndicator = true;
            TransactionStatusCode transactionStatus = TransactionStatusCode.FAILED;
            try
            {
                // A null PaymentTypeModel throws here, and the catch then leaves the result at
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
        /// Returns an empty string when the data is valid. Only a zero DepositAmount adds a " -
        /// message" line, so negative amounts pass, and the amount passed to InitiateDepositAsync
        /// is not validated here.
        /// </summary>
        public string ValidateData()
        {
            StringBuilder sb = new(string.Empty);

            if (DepositAmount == decimal.Zero) sb.Append(" - " + LocalizationResourceManager.Instance["DepositGeneral_04302"].ToString() + Environment.NewLine);

            return sb.ToString();
        }
    }
}
