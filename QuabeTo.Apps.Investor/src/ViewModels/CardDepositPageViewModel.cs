/*
 * Drives a deposit paid from a saved payment card, on top of the shared deposit base. Loading runs
 * the base load for limits and user info, then fetches a transaction reference number. The user
 * picks a card and an amount, ValidateData lists what is missing, and InitiateDepositAsync sends
 * the request with that reference number. The selected card joins the amount and the enabled flag
 * in deciding whether the confirm button is active.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class CardDepositPageViewModel : DepositBaseViewModel
    {
        PaymentCardModel _selCard;

        public CardDepositPageViewModel(Common.Entities.Models.InvestorFinancialsModel investorFinancialsModel,
                                        BaseViewModel baseViewModel,
                                        PaymentTypeModel paymentTypeModel) : base(investorFinancialsModel, Common.Utils.Enums.InvestorTransactionTypeCode.ACC_FUNDS_DEP)
        {
            // The data store is copied from the given view model, and every load and deposit call
            // below goes through it.
            DataStore = baseViewModel.DataStore;
            Title = LocalizationResourceManager.Instance["DepositCreditCardPage_04400"].ToString();

            PaymentTypeModel = paymentTypeModel;
        }

        public PaymentCardModel SelCard
        {
            get => _selCard;
            // Changing the card also re-raises ConfirmButtonEnabled and IsCardSelected, since both
            // are computed from it.
            set { if (value != _selCard) { _selCard = value; OnPropertyChanged(nameof(SelCard)); OnPropertyChanged(nameof(ConfirmButtonEnabled)); OnPropertyChanged(nameof(IsCardSelected)); } }
        }

        public bool IsCardSelected => SelCard != null;
        public override bool OperationEnabled
        {
            get => base.OperationEnabled; set
            {
                if (value != base.OperationEnabled)
                {
                    // Raising ConfirmButtonEnabled here keeps the button in step when the limits
                    // enable or disable the operation.
                    base.OperationEnabled = value; OnPropertyChanged(nameof(ConfirmButtonEnabled));
                }
            }
        }

        public override bool ConfirmButtonEnabled => DepositAmount > 0 && SelCard != null && OperationEnabled;

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                // The base load builds the limits and fetches user info. The reference number is
                // requested only if that load succeeded, and a failed or empty reference reply
                // leaves the returned flag as the base result.
                bRes = await base.LoadRESTDataAsync();

                if (bRes)
                {
                    // Transaction Reference Number
                    var operationResult = await DataStore.GenerateTransactionReferenceNumberAsync();

                    if (await CheckWebAPIResponse(operationResult.Response) && operationResult.ReturnedData != null)
                    {
                        TransactionReferenceNumber = operationResult.ReturnedData;
                    }
                }
            }
            catch (Exception e)
            {
                Utils.HandleError(e); bRes = false;
            }

            return bRes;
        }

        public async Task<TransactionStatusCode> InitiateDepositAsync(decimal amount, int cardId)
        {
            // Stays FAILED unless the reply passes the response check, including when an exception
            // is handled below.
            TransactionStatusCode transactionStatusCode = TransactionStatusCode.FAILED;
            APIResult<TransactionStatusCode> operationResult;

            ShowBusyIndicator = true;

            try
            {

                // The amount and card id come from the arguments, not from DepositAmount or
                // SelCard, and the reference number is the one fetched during load.
                InvestorTransactionInitiateModel investorTransactionInitiateModel = new InvestorTransactionInitiateModel()
                {
                    Amount = amount,
                    PaymentCardId = cardId,
                    PaymentTypeCode = PaymentTypeModel.CodeEnum,
                    InvestorTransactionTypeCode = Common.Utils.Enums.InvestorTransactionTypeCode.ACC_FUNDS_DEP,
                    ReferenceNumber = TransactionReferenceNumber,
                    DeviceInfo = App.UserDeviceInfo,
                    AppVersion = Constants.AppVersion,
                    IPNumber = App.IPNumber
                };

                operationResult = await DataStore.InitiateDepositAsync(investorTransactionInitiateModel);

                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    transactionStatusCode = operationResult.ReturnedData;
                }
            }
            catch (Exception e)
            {
                Utils.HandleError(e);
            }
            // Reached after the catch as well, so the busy indicator is cleared both on success
            // and on a handled error.
            ShowBusyIndicator = false;
            return transactionStatusCode;
        }

        public string ValidateData()
        {
            // Returns an empty string when both checks pass; otherwise it returns one line per
            // problem, each starting with a dash and ending with a newline.
            string tmp = string.Empty;

            if (SelCard == null)
            {
                tmp +=  " - " + LocalizationResourceManager.Instance["DepositCreditCardPage_04403"].ToString() + Environment.NewLine;
            }

            if (DepositAmount == 0)
            {
                tmp += " - " + LocalizationResourceManager.Instance["DepositGeneral_04302"].ToString() + Environment.NewLine;
            }

            return tmp;
        }

    }
}
