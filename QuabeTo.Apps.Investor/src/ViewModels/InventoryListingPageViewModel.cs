/*
 * Drives the listing page of one category. It builds the list and map segment switch, loads the
 * user's financials, reads from the app settings for the user's country whether listing details
 * may be shown, and wraps each listing of the category in an InventoryItemViewModel for the rows
 * and markers. When a listing is tapped, LoadItemDetailRESTDataAsync fetches it again in the app's
 * language and keeps only its title-and-country label for the popup. Every load turns exceptions
 * into a false result after Utils.HandleError.
 */
using System.Collections.ObjectModel;
using Syncfusion.Maui.Buttons;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// The listings of one category, as a list or on the map, the details of a listing when the
    /// app settings allow them, and the user's financials that a purchase starts from.
    /// </summary>
    public class InventoryListingPageViewModel : BaseViewModel
    {
        private InvestorFinancialsModel _investorFinancials;
        private bool _displayInventoryDetails;
        private string _labelLocation;
        private List<SfSegmentItem> _segmentItems;
        private ObservableCollection<InventoryItemViewModel> _listInventoryCollection = new ObservableCollection<InventoryItemViewModel>();

        public InventoryListingPageViewModel(BaseViewModel baseViewModel, CategoryListModel categoryListModel)
            : base(null)
        {
            DataStore = baseViewModel.DataStore;
            // The category is fixed for the page's life: the property has no setter, and the
            // title, description and coin icon all read from it.
            CategoryListModel = categoryListModel;

            Title = categoryListModel.Name;
        }

        public CategoryListModel CategoryListModel { get; }

        public string IndustryTypeDescription => CategoryListModel.IndustryTypeDescription;

        public string CoinFileName => CategoryListModel.CoinIcon;

        /// <summary>
        /// Whether tapping a listing shows its details (the app settings' switch).
        /// </summary>
        public bool DisplayInventoryDetails
        {
            get => _displayInventoryDetails;
            set => SetProperty(ref _displayInventoryDetails, value);
        }

        public InvestorFinancialsModel InvestorFinancials
        {
            get => _investorFinancials;
            set => SetProperty(ref _investorFinancials, value);
        }

        public ObservableCollection<InventoryItemViewModel> ListInventoryCollection
        {
            get => _listInventoryCollection;
            set
            {
                // Always raises the change, so replacing the collection refreshes whatever binds
                // to it.
                _listInventoryCollection = value;
                OnPropertyChanged(nameof(ListInventoryCollection));
            }
        }

        /// <summary>
        /// The list and map segments of the mode switch.
        /// </summary>
        public List<SfSegmentItem> SegmentItems
        {
            get => _segmentItems;
            set
            {
                _segmentItems = value;
                OnPropertyChanged(nameof(SegmentItems));
            }
        }

        /// <summary>
        /// The title of the details popup: the listing last loaded and where it is.
        /// </summary>
        public string LabelLocation
        {
            get => _labelLocation;
            set => SetProperty(ref _labelLocation, value);
        }

        /// <summary>
        /// Loads the financials, the app settings and the category's listings; true only when all
        /// loaded.
        /// </summary>
        public async Task<bool> LoadRESTDataAsync(int industryCategoryId)
        {
            bool bRes = false;

            try
            {
                // Rebuilt on every load, so the segment texts follow the app's current language;
                // the segments appear in the order of this list.
                SegmentItems = new List<SfSegmentItem>
                {
                    new SfSegmentItem() { Text = LocalizationResourceManager.Instance["DiscoverPage_01616"].ToString() },
                    new SfSegmentItem() { Text = LocalizationResourceManager.Instance["DiscoverPage_01617"].ToString() }
                };

                // A failed financials load makes the result false, but the settings and listings
                // are still fetched.
                bRes = await LoadFinanceDataAsync();

                // Without a stored country code, the settings for "CA" are requested.
                APIResult<AppSettingsModel> operationResultSettings = await DataStore.GetAppSettingsAsync(!string.IsNullOrEmpty(Settings.CountryCode) ? Settings.CountryCode : "CA");
                if (await CheckWebAPIResponse(operationResultSettings.Response) && operationResultSettings.ReturnedData != null)
                {
                    // On failure DisplayInventoryDetails keeps its previous value, which is false
                    // on a fresh page.
                    DisplayInventoryDetails = operationResultSettings.ReturnedData.DisplayInventoryDetails;
                }
                else
                {
                    bRes = false;
                }

                // The listings are requested in the app's language and filtered by the category id
                // passed in.
                APIResult<List<InventoryListingModel>> operationResult = await DataStore.GetInventoryListingsAsync(new InventorySearchModel2
                {
                    IndustryId = industryCategoryId,
                    LanguageCode = Settings.LangCode
                });
                if (await CheckWebAPIResponse(operationResult.Response) && operationResult.ReturnedData != null)
                {
                    // Each listing is wrapped, not copied: the item view models read the listing
                    // model on demand, for example the yearly return label from its monthly rate.
                    ListInventoryCollection = new ObservableCollection<InventoryItemViewModel>(operationResult.ReturnedData.Select(c => new InventoryItemViewModel(c)));
                }
                else
                {
                    bRes = false;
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
        /// Loads one listing, in the app's language, for the details popup.
        /// </summary>
        public async Task<bool> LoadItemDetailRESTDataAsync(int listingId)
        {
            bool bRes = false;

            try
            {
                APIResult<InventoryListingModel> operationResult = await DataStore.GetInventoryListingAsync(new InventoryItemSearchModel
                {
                    ListingId = listingId,
                    LangCode = Settings.LangCode
                });

                // Only success with data changes the label; otherwise the popup keeps the last
                // loaded one.
                if (await CheckWebAPIResponse(operationResult.Response) && operationResult.ReturnedData != null)
                {
                    // A throwaway item view model is built only to reuse its title-and-country
                    // format, so the country name comes out localized the same way as in the rows.
                    LabelLocation = new InventoryItemViewModel(operationResult.ReturnedData).LabelLocation;
                    bRes = true;
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }

            return bRes;
        }

        public async Task<bool> LoadFinanceDataAsync()
        {
            bool bRes = false;

            try
            {
                APIResult<InvestorFinancialsModel> operationResult = await DataStore.GetInvestorFinancialsAsync();

                if (await CheckWebAPIResponse(operationResult.Response) && operationResult.ReturnedData != null)
                {
                    // On failure the previous financials stay, and so does anything bound to them.
                    InvestorFinancials = operationResult.ReturnedData;
                    bRes = true;
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }

            return bRes;
        }
    }
}
