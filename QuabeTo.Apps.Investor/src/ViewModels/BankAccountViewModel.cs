/*
 * Wraps a bank account model for display, exposing its receiving bank, beneficiary, account and
 * routing details as read-only properties that read through to the model on every access, next to
 * a small month and year pair type.
 */
using Microsoft.Maui.Controls;
using QuabeTo.Apps.Investor.Helpers;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class ExpDate
    {
        public int Month { get; set; }
        public int Year { get; set; }
    }

    public class BankAccountViewModel
    {
        private Common.Entities.Models.BankAccountModel _bankAccountModel;

        public BankAccountViewModel(Common.Entities.Models.BankAccountModel bankAccountModel)
        {
            _bankAccountModel = bankAccountModel;
        }

        /// <summary>
        /// A new image is built from the stored logo bytes on each read, and this class raises no
        /// change notifications, so views see model changes only when they read again.
        /// </summary>
        public ImageSource ReceivingBankLogo => Utils.GetImageFromBytes(_bankAccountModel.LogoPicture);
        public string ReceivingBankName => _bankAccountModel.ReceivingBankName;
        public string ReceivingBankAddressLabelCompact => _bankAccountModel.ReceivingBankAddress.AddressLabelCompact;
        public string BeneficiaryName => _bankAccountModel.BeneficiaryName;
        public string BeneficiaryAccountNumber => _bankAccountModel.BeneficiaryAccountNumber;
        public string ReceivingBankABARoutingNumber => _bankAccountModel.ReceivingBankABARoutingNumber;
        public string ReceivingBankSWIFTCode => _bankAccountModel.ReceivingBankSWIFTCode;
    }
}
