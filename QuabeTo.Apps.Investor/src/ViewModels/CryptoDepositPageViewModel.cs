/*
 * Drives a deposit paid in a cryptocurrency. It loads a crypto wallet for the chosen payment type,
 * shows its coin, exchange rate and QR code, and converts each fiat deposit amount into the coin
 * amount needed. Loading fetches the wallet and a reference number, fills the display properties,
 * then runs the base load. The wallet must be set before that base load, so the amount reset it
 * performs recomputes the coin amount. A zero exchange rate disables the operation and swaps in
 * its own reason message.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class CryptoDepositPageViewModel : DepositBaseViewModel
    {
        private CryptoWalletModel _cryptoWalletModel { get; set; }
        private string _cryptoExchangeRateLabel;
        private decimal _cryptoAmountNeeded;
        private string _coinIconFile;
        private string _coinSymbol;
        private string _coinName;
        private ImageSource _QRImageFile;

        public CryptoDepositPageViewModel(Common.Entities.Models.InvestorFinancialsModel investorFinancialsModel, BaseViewModel baseViewModel, Common.Entities.Models.PaymentTypeModel paymentTypeModel) : 
                                                        base(investorFinancialsModel, Common.Utils.Enums.InvestorTransactionTypeCode.ACC_FUNDS_DEP)
        {
            DataStore = baseViewModel.DataStore;            
            // The title puts the payment type name in front of a localized suffix.
            Title = paymentTypeModel.Name + " " + LocalizationResourceManager.Instance["DepositCryptoPage_04700"].ToString();

            PaymentTypeModel = paymentTypeModel;
        }

        public override decimal DepositAmount { 
            get => base.DepositAmount; 
            set {
                // Only a real change is stored. The coin amount is then recomputed, and it stays
                // as it was while no wallet is loaded or the rate is zero.
                if (value != base.DepositAmount)
                {
                    base.DepositAmount = value;
                    
                    // Update CryptoAmountNeeded to match the new DepositAmount
                    if (CryptoWalletModel != null && CryptoWalletModel.CryptoType.ExchangeRate != 0m)
                    {
                        // The coin amount is the fiat amount divided by the rate, kept to 8
                        // decimal places: with a rate of 25000 and a deposit of 500, 1/25000 =
                        // 0.00004, and times 500 gives 0.02.
                        CryptoAmountNeeded = Math.Round((1m / CryptoWalletModel.CryptoType.ExchangeRate) * DepositAmount, 8);
                    }
                }
                
            } 
        }
        public CryptoWalletModel CryptoWalletModel
        {
            get => _cryptoWalletModel;
            // The disable reason depends on the wallet's rate, so it is re-raised whenever the
            // wallet changes.
            set { if (value != _cryptoWalletModel) { _cryptoWalletModel = value; OnPropertyChanged(nameof(CryptoWalletModel)); OnPropertyChanged(nameof(OperationDisableReasonMessage));} }
        }
        public string CryptoExchangeRateLabel
        {
            get => _cryptoExchangeRateLabel;
            set
            {
                if (value != _cryptoExchangeRateLabel)
                {
                    _cryptoExchangeRateLabel = value; OnPropertyChanged(nameof(CryptoExchangeRateLabel));
                }
            }
        }
        public decimal CryptoAmountNeeded
        {
            get => _cryptoAmountNeeded;
            set
            {
                if (value != _cryptoAmountNeeded)
                {
                    _cryptoAmountNeeded = value; OnPropertyChanged(nameof(CryptoAmountNeeded));
                }
            }
        }
        public string CoinIconFile
        {
            get => _coinIconFile;
            set
            {
                if (value != _coinIconFile)
                {
                    _coinIconFile = value; OnPropertyChanged(nameof(CoinIconFile));
                }
            }
        }
        public string CoinSymbol
        {
            get => _coinSymbol;
            set
            {
                if (value != _coinSymbol)
                {
                    _coinSymbol = value; OnPropertyChanged(nameof(CoinSymbol));
                }
            }
        }

        public string CoinName
        {
            get => _coinName;
            set
            {
                if (value != _coinName)
                {
                    _coinName = value; OnPropertyChanged(nameof(CoinName));
                }
            }
        }
        public ImageSource QRImageFile
        {
            get => _QRImageFile;
            set { if (value != _QRImageFile) { _QRImageFile = value; OnPropertyChanged(nameof(QRImageFile)); } }
        }

        public override string OperationDisableReasonMessage
        {
            get
            {
                string message = "";
                // A zero rate takes precedence over the base reason about the transaction limit;
                // with no wallet loaded, the base message is used.
                if (CryptoWalletModel != null && CryptoWalletModel.CryptoType.ExchangeRate == 0m)
                {
                    message = LocalizationResourceManager.Instance["DepositGeneral_04308"].ToString();
                }
                else
                {
                    message = base.OperationDisableReasonMessage;
                }
                return message;
            }
        }

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                // Both requests are awaited one after the other before either reply is checked,
                // and the reference reply is checked only if the wallet reply passed.
                var operationResult1 = await DataStore.GetSCCryptoWalletAsync(PaymentTypeModel.Code);
                var operationResult2 = await DataStore.GenerateTransactionReferenceNumberAsync();

                bool bResultOK = await CheckWebAPIResponse(operationResult1.Response);

                if (bResultOK)
                {
                    bResultOK = await CheckWebAPIResponse(operationResult2.Response);
                }

                // If either check fails or no wallet came back, nothing is filled in and false is
                // returned.
                if (bResultOK && operationResult1.ReturnedData != null)
                {
                    CryptoWalletModel = operationResult1.ReturnedData;

                    
                    // The icon file name comes from the lower-cased coin code, so a code of ABC
                    // gives crypto_abc.png.
                    CoinIconFile = "crypto_" + CryptoWalletModel.CryptoType.Code.ToLower() + ".png";
                    CoinSymbol = CryptoWalletModel.CryptoType.Symbol;
                    CoinName = CryptoWalletModel.CryptoType.Name;

                    // The rate is formatted as currency using the current culture.
                    CryptoExchangeRateLabel = CryptoWalletModel.CryptoType.ExchangeRate.ToString("C");

                    QRImageFile = Utils.GetImageFromBytes(CryptoWalletModel.QRCode);

                    // The base load sets DepositAmount through the overridden setter and ends at
                    // 0. When that is a change and the rate is non-zero, CryptoAmountNeeded is
                    // recomputed as 0 as well. The result of this load becomes the method's
                    // result.
                    bResultOK = await base.LoadRESTDataAsync();

                    // Without a rate no amount can be converted, so the deposit is switched off
                    // and the reason shown. This follows the base load, which sets both from the limits.
                    if (CryptoWalletModel.CryptoType.ExchangeRate == 0m)
                    {
                        OperationEnabled = false;
                        DisplayOperationDisabledMessage = true;
                    }

                    bRes = bResultOK;

                    // The reference number is stored only on this path, after its reply passed the
                    // check.
                    TransactionReferenceNumber = operationResult2.ReturnedData;
                };
            }
            catch (Exception e) { Utils.HandleError(e); bRes = false; }

            return bRes;
        }

        public async Task<TransactionStatusCode> InitiateDepositAsync(decimal amount)
        {
            // FAILED is returned unless the reply passes the response check.
            TransactionStatusCode transactionStatusCode = TransactionStatusCode.FAILED;
            APIResult<TransactionStatusCode> operationResult;

            ShowBusyIndicator = true;

            try
            {
                // CryptoAmountNeeded is the value last derived from DepositAmount, not from the
                // amount argument. If no wallet was loaded, reading its Id throws inside the try,
                // so the error is handled and FAILED is returned.
                InvestorTransactionInitiateModel investorTransactionInitiateModel = new InvestorTransactionInitiateModel()
                {
                    Amount = amount,
                    PaymentTypeCode = PaymentTypeModel.CodeEnum,
                    CryptoWalletId = CryptoWalletModel.Id,
                    CryptoAmountNeeded = CryptoAmountNeeded,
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
            // Cleared after the catch too, so the busy indicator is off again whether the request
            // succeeded or failed.
            ShowBusyIndicator = false;
            return transactionStatusCode;
        }

        public string ValidateData()
        {
            // Only a zero amount is reported, and an empty string means nothing is missing.
            string tmp = string.Empty;

            if (DepositAmount == 0)
            {
                tmp += " - " + LocalizationResourceManager.Instance["DepositGeneral_04302"].ToString() + Environment.NewLine;
            }

            return tmp;
        }
    }
}
