/*
 * Drives the final registration page. It asks the service whether any coupons are active to decide
 * whether to show a coupon form, and it lets the user redeem a token coupon. Redeeming first
 * obtains a transaction reference number, then sends a claim with the normalized code and the
 * device and app details. The returned transaction status is mapped to a localized message and a
 * success flag. DisplayEnterCouponForm, CouponRedeemWasSuccessful and OperationResultMessage are
 * the state the page reads after each call.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;
using static QuabeTo.Common.Utils.Enums;
using Utils = QuabeTo.Apps.Investor.Helpers.Utils;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class Register_FinalizePageViewModel : BaseViewModel
    {
        public BaseRegistrationViewModel BaseRegistrationViewModel { get; set; }

        private string _couponCodeEntered = "";
        private string _operationResultMessage = "";
        private bool _displayEnterCouponForm;
        private bool _couponRedeemWasSuccessful;

        public Register_FinalizePageViewModel(BaseViewModel baseViewModel)
            : base(null)
        {
            DataStore = baseViewModel.DataStore;

            Title = LocalizationResourceManager.Instance["RegisterPagesFinalizePage_00900"].ToString();

            StartInvestingCommand = new Command(async () =>
            {
                await App.Navigate("//HomePage");
            });
        }

        public Command StartInvestingCommand { get; }

        public string CouponCodeEntered
        {
            get { return _couponCodeEntered; }
            set
            {
                // The stored text is upper-cased, so typing "ab 12" stores "AB 12". The comparison
                // is made against the raw incoming value.
                if (value != _couponCodeEntered)
                {
                    _couponCodeEntered = value.ToUpper();
                    OnPropertyChanged(nameof(CouponCodeEntered));
                }
            }
        }

        public string OperationResultMessage
        {
            get => _operationResultMessage;
            set
            {
                if (value != _operationResultMessage)
                {
                    _operationResultMessage = value;
                    OnPropertyChanged(nameof(OperationResultMessage));
                }
            }
        }

        public bool DisplayEnterCouponForm
        {
            get => _displayEnterCouponForm;
            set
            {
                if (value != _displayEnterCouponForm)
                {
                    _displayEnterCouponForm = value;
                    OnPropertyChanged(nameof(DisplayEnterCouponForm));
                }
            }
        }

        public bool CouponRedeemWasSuccessful
        {
            get => _couponRedeemWasSuccessful;
            set
            {
                if (value != _couponRedeemWasSuccessful)
                {
                    _couponRedeemWasSuccessful = value;
                    OnPropertyChanged(nameof(CouponRedeemWasSuccessful));
                }
            }
        }

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                // ReturnedData is used directly as the show-form flag, so a successful check
                // returning false hides the form. A failed check leaves the flag unchanged and
                // returns false.
                var operationResult = await DataStore.AreThereActiveCoupons();

                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    DisplayEnterCouponForm = operationResult.ReturnedData;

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

        public async Task<bool> ClaimTokenCouponAsync()
        {
            // The busy flag and the message are reset before any call, so the page shows no stale
            // result while the claim runs.
            ShowBusyIndicator = true;
            OperationResultMessage = "";

            try
            {
                var operationResult = await DataStore.GenerateTransactionReferenceNumberAsync();

                // If this first check fails or no reference comes back, nothing is sent, and the
                // method returns whatever CouponRedeemWasSuccessful already held.
                if (await CheckWebAPIResponse(operationResult.Response) && operationResult.ReturnedData != null)
                {
                    var referenceNumber = operationResult.ReturnedData;

                    // Spaces are removed from the entered code, so " AB 12 " becomes "AB12". The
                    // reference number from the previous call is sent along with the code.
                    var investorTransactionInitiateModel = new InvestorTransactionInitiateModel
                    {
                        TokenCouponCode = CouponCodeEntered.Trim().Replace(" ", ""),
                        InvestorTransactionTypeCode = InvestorTransactionTypeCode.CLAIM_TOKEN_COUPON,
                        ReferenceNumber = referenceNumber,
                        DeviceInfo = App.UserDeviceInfo,
                        AppVersion = Constants.AppVersion,
                        IPNumber = App.IPNumber
                    };

                    var operationResult2 = await DataStore.ClaimTokenCouponAsync(investorTransactionInitiateModel);

                    if (await CheckWebAPIResponse(operationResult2.Response))
                    {
                        // SETTLED and PENDING both count as a successful redeem and hide the
                        // coupon form; they differ only in the message shown. Any other status
                        // keeps the form visible and reports failure.
                        switch (operationResult2.ReturnedData)
                        {
                            case TransactionStatusCode.SETTLED:
                                OperationResultMessage = LocalizationResourceManager.Instance["RegisterPagesFinalizePage_00909"].ToString();
                                CouponRedeemWasSuccessful = true;
                                DisplayEnterCouponForm = false;
                                break;

                            case TransactionStatusCode.PENDING:
                                OperationResultMessage = LocalizationResourceManager.Instance["RegisterPagesFinalizePage_00910"].ToString();
                                CouponRedeemWasSuccessful = true;
                                DisplayEnterCouponForm = false;
                                break;

                            default:
                                OperationResultMessage = LocalizationResourceManager.Instance["RegisterPagesFinalizePage_00908"].ToString();
                                CouponRedeemWasSuccessful = false;
                                break;
                        }
                    }
                    else
                    {
                        // When the response check on the claim itself fails, a general message is
                        // shown instead of a coupon-specific one.
                        OperationResultMessage = LocalizationResourceManager.Instance["General_00104"].ToString();
                        CouponRedeemWasSuccessful = false;

                    }

                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                // The flag reports failure, and no result message is set here.
                CouponRedeemWasSuccessful = false;
            }

            // This runs after the try/catch, so the busy indicator is cleared whether or not an
            // exception was caught.
            ShowBusyIndicator = false;

            // The return value is read from the property itself, so callers and bindings see the
            // same outcome.
            return CouponRedeemWasSuccessful;
        }
    }
}
