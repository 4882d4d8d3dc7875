/*
 * Creates an investor address from data the user entered into a shared registration view model.
 * The constructor clears that view model's user data and takes its data store, and
 * LoadRESTDataAsync asks it to load its own REST data. CreateAddressAsync then reads its country,
 * state, city, street, zip and unit fields, posts a new AddressModel through the store and records
 * the outcome in AddressSucessfullyCreated.
 */
using System;
using System.Threading.Tasks;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using System.Diagnostics.CodeAnalysis;
using QuabeTo.Common.Utils;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class CreateEditAddressPageModel : BaseViewModel
    {
        AddressModel? _newAddressModel;
        AddressModel? _addressBeingEdited;

        public BaseRegistrationViewModel BaseRegistrationViewModel { get; set; }

        public bool AddressSucessfullyCreated { get; set; }
        /// <summary>
        /// addressBeingEdited defaults to null; it is only stored here and exposed through
        /// AddressBeingEdited.
        /// </summary>
        public CreateEditAddressPageModel(BaseRegistrationViewModel baseRegistrationViewModel, AddressModel addressBeingEdited = null) : base(null)
        {
            _addressBeingEdited = addressBeingEdited;
            this.BaseRegistrationViewModel = baseRegistrationViewModel;
            this.BaseRegistrationViewModel.ClearUserData();
            
            this.DataStore = this.BaseRegistrationViewModel.DataStore;
            this.Title = LocalizationResourceManager.Instance["WalletPage_01549"].ToString();
            this.AddressSucessfullyCreated = false;
        }

        #region Public methods

        #region Load REST Data
        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;
            try
            {
                // Success here means only that the delegated load did not throw.
                await this.BaseRegistrationViewModel.LoadRESTDataAsync();
                bRes = true;
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }
            return bRes;
        }
        #endregion
        #endregion

        #region Properties
        public AddressModel? NewAddress
        {
            get { return _newAddressModel; }
            set
            {
                if (value != _newAddressModel)
                {
                    _newAddressModel = value;
                    OnPropertyChanged();
                }
            }
        }

        public AddressModel? AddressBeingEdited
        {
            get { return _addressBeingEdited; }
            set
            {
                if (value != _addressBeingEdited)
                {
                    _addressBeingEdited = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion


        /// <summary>
        /// Used to create a new address.
        /// </summary> 
        public async Task<AddressModel?> CreateAddressAsync()
        {
            try
            {
                // The busy flag is set before any work and cleared in finally, whatever the
                // outcome. In the model built next, Country, City, StreetAddress and ZipCode must
                // be non-null, while State and UnitNumber may be null. Text is trimmed and the zip
                // is upper-cased, so " ab1 2cd " is sent as "AB1 2CD".
                ShowBusyIndicator = true;
                // Create a new addressModel using the Base Model data and call the web api to create the address!
                AddressModel addressModel = new AddressModel() {
                    CountryId = this.BaseRegistrationViewModel.Country.Id
                    , City = this.BaseRegistrationViewModel.City.Trim()
                    , StateId = this.BaseRegistrationViewModel.State?.Id
                    , StreetAddress = this.BaseRegistrationViewModel.StreetAddress.Trim()
                    , ZipCode = this.BaseRegistrationViewModel.ZipCode.Trim().ToUpper()
                    , UnitNumber = this.BaseRegistrationViewModel.UnitNumber?.Trim()
                };
                var operationResult = await this.DataStore.CreateInvestorAddressAsync(addressModel);
                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    // Success requires both a passing response check and returned data. Only then
                    // is the flag set to true and the server's copy of the address returned.
                    if (operationResult.ReturnedData != null)
                    {
                        this.AddressSucessfullyCreated = true;
                        return operationResult.ReturnedData;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are handled here and fall through to the failure return below.
                Utils.HandleError(ex);
            }
            finally
            {
                ShowBusyIndicator = false;
            }
            // Reached on every failure path, including a handled exception, so the flag ends false
            // and the caller gets null.
            this.AddressSucessfullyCreated = false;
            return null;          
        }

    }
}
