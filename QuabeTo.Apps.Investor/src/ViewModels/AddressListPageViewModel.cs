/*
 * Loads the investor's addresses from the data store for a list page, keeping only those not
 * flagged as the user's primary address, and deletes single addresses by id. The constructor
 * borrows the DataStore of the view model it is given, so both use the same data source.
 * LoadRESTDataAsync replaces the whole bound collection, while DeleteSelectedAddress only calls
 * the service and leaves the collection as it is.
 */
using System.Collections.ObjectModel;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class AddressListPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts empty so bindings see a valid collection before the first load completes.
        /// </summary>
        private ObservableCollection<AddressModel> _listAddressCollection = new ObservableCollection<AddressModel>();

        public AddressListPageViewModel(BaseViewModel baseViewModel)
            : base(null)
        {
            DataStore = baseViewModel.DataStore;

            Title = LocalizationResourceManager.Instance["SetupPage_01739"].ToString();
        }

        public ObservableCollection<AddressModel> ListAddressCollection
        {
            get => _listAddressCollection;
            set
            {
                _listAddressCollection = value;
                OnPropertyChanged(nameof(ListAddressCollection));
            }
        }

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                var serviceResult = await this.DataStore.GetInvestorAddressesAsync();

                if (await CheckWebAPIResponse(serviceResult.Response) && serviceResult.ReturnedData != null)
                {
                    var returnedResult = serviceResult.ReturnedData;

                    // Primary addresses are dropped, so three returned addresses with one primary
                    // give a list of two. A new collection is assigned so that the setter raises
                    // the change notification.
                    ListAddressCollection = new ObservableCollection<AddressModel>(returnedResult.Where(c => !c.IsUserPrimaryAddress));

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

        public async Task<bool> DeleteSelectedAddress(AddressModel addressToDelete)
        {
            bool b = true;

            try
            {
                // A null address skips the service call, and the method returns true.
                if (addressToDelete != null)
                {
                    var operationResult = await this.DataStore.DeleteUserAddressAsync(addressToDelete.Id);

                    b = await CheckWebAPIResponse(operationResult.Response);
                }
            }
            catch (Exception e)
            {
                Utils.HandleError(e);
                b = false;
            }

            return b;
        }
    }
}
