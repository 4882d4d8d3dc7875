/*
 * Drives a page that collects a new transfer recipient's details through a shared registration
 * view model and submits them to the data store. The constructor clears the registration form and
 * reuses its DataStore. LoadRESTDataAsync reloads that view model, clears its input again and
 * defaults the contact preference to SMS. CreateRecipientAsync builds the recipient from the form
 * fields, submits it and records the outcome in RecipientSucessfullyCreated.
 */
using System.Threading.Tasks;
using QuabeTo.Common.Entities;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class CreateRecipientPageModel : BaseViewModel
    {
        private InvestorTransferRecipientModel _newRecipientModel;
        private InvestorTransferRecipientModel _recipientBeingEdited;
        public BaseRegistrationViewModel BaseRegistrationViewModel { get; set; }
        public bool RecipientSucessfullyCreated { get; set; }

        public CreateRecipientPageModel(BaseRegistrationViewModel baseRegistrationViewModel, InvestorTransferRecipientModel recipientBeingEdited = null)
            : base(null)
        {
            // Assigned to the field directly, so no change notification is raised during
            // construction.
            _recipientBeingEdited = recipientBeingEdited;

            this.BaseRegistrationViewModel = baseRegistrationViewModel;
            this.BaseRegistrationViewModel.ClearUserData();

            // Shares the registration view model's store, so CreateRecipientAsync submits through
            // the same DataStore instance.
            DataStore = this.BaseRegistrationViewModel.DataStore;

            Title = $"{LocalizationResourceManager.Instance["WalletPage_01561"]}";
            RecipientSucessfullyCreated = false;
        }

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                await this.BaseRegistrationViewModel.LoadRESTDataAsync();
                // Clears user fields again after the reload, so the form starts empty.
                this.BaseRegistrationViewModel.ClearUserData();

                //Assume that the user wants to be contacted by SMS first
                this.BaseRegistrationViewModel.PreferedSignUpMethod = NotificationPreferenceType.SMS;

                bRes = true;
            }
            catch (System.Exception exc)
            {
                // Errors are reported through HandleError and turned into a false result instead
                // of propagating to the caller.
                Utils.HandleError(exc);
                bRes = false;
            }

            return bRes;
        }

        public InvestorTransferRecipientModel NewRecipient
        {
            get => _newRecipientModel;
            set
            {
                // Raises PropertyChanged only when a different value is assigned; reassigning the
                // same value is ignored.
                if (value != _newRecipientModel)
                {
                    _newRecipientModel = value;
                    OnPropertyChanged(nameof(NewRecipient));
                }
            }
        }

        public InvestorTransferRecipientModel RecipientBeingEdited
        {
            get => _recipientBeingEdited;
            set
            {
                if (value != _recipientBeingEdited)
                {
                    _recipientBeingEdited = value;
                    OnPropertyChanged(nameof(RecipientBeingEdited));
                }
            }
        }

        public async Task<InvestorTransferRecipientModel> CreateRecipientAsync()
        {
            try
            {
                ShowBusyIndicator = true;

                // Trim is called on Email, PhoneNumber, FirstName and LastName, so a null field
                // throws here; the catch below then makes the method return null.
                InvestorTransferRecipientModel newInvestorTransferRecipientModel = new InvestorTransferRecipientModel
                {
                    CountryId = this.BaseRegistrationViewModel.Country.Id,
                    Email = this.BaseRegistrationViewModel.Email.Trim(),
                    PhoneNumber = this.BaseRegistrationViewModel.PhoneNumber.Trim(),
                    NotificationPreferenceType = this.BaseRegistrationViewModel.PreferedSignUpMethod,
                    FirstName = QuabeTo.Common.Utils.Helpers.CapitalizeFirstLetter(this.BaseRegistrationViewModel.FirstName.Trim()),
                    LastName = QuabeTo.Common.Utils.Helpers.CapitalizeFirstLetter(this.BaseRegistrationViewModel.LastName.Trim()),
                    IsActive = true
                };

                APIResult<InvestorTransferRecipientModel> operationResult = await DataStore.CreateInvestorTransferRecipientAsync(newInvestorTransferRecipientModel);

                // Success needs both an accepted API response and non-null returned data; either
                // failing falls through to the failure path.
                if (await CheckWebAPIResponse(operationResult.Response) &&
                    operationResult.ReturnedData is not null)
                {
                    RecipientSucessfullyCreated = true;

                    return operationResult.ReturnedData;
                }
            }
            catch (System.Exception exc)
            {
                Utils.HandleError(exc);
            }
            finally
            {
                // Runs on every exit, including the early successful return, so the busy indicator
                // is always cleared.
                ShowBusyIndicator = false;
            }

            // Reached after a rejected response, missing data or an exception.
            RecipientSucessfullyCreated = false;

            return null;
        }

    }

}
