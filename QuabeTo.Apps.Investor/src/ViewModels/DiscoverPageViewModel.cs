/*
 * Feeds the Discover tab with the user's financials and one row per industry category, both
 * fetched through the shared backend client. LoadRESTDataAsync runs the financials load first and
 * then the inventory load, and reports true only when both succeeded, though a failure in the
 * first does not stop the second. Each backend industry becomes a CategoryListModel through
 * ToCategoryListModel, and the pull-down refresh repeats the full load.
 */
using System.Collections.ObjectModel;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// The Discover tab: the industry categories with their token price and listing count, and the
    /// user's financials that a purchase starts from.
    /// </summary>
    public class DiscoverPageViewModel : BaseViewModel
    {
        private InvestorFinancialsModel _investorFinancials;
        private ObservableCollection<CategoryListModel> _listCategoriesCollection = new ObservableCollection<CategoryListModel>();

        public DiscoverPageViewModel(BaseViewModel baseViewModel)
            : base(null)
        {
            DataStore = baseViewModel.DataStore;

            Title = LocalizationResourceManager.Instance["DiscoverPage_01600"].ToString();
        }

        public InvestorFinancialsModel InvestorFinancials
        {
            get => _investorFinancials;
            set => SetProperty(ref _investorFinancials, value);
        }

        public ObservableCollection<CategoryListModel> ListCategoriesCollection
        {
            get => _listCategoriesCollection;
            set
            {
                _listCategoriesCollection = value;
                OnPropertyChanged(nameof(ListCategoriesCollection));
            }
        }

        /// <summary>
        /// Loads the financials, then the categories; true only when both loaded.
        /// </summary>
        public async Task<bool> LoadRESTDataAsync()
        {
            // Called outside the try because LoadFinanceDataAsync catches its own errors; its
            // false still lets the categories load but makes the whole result false.
            bool bRes = await LoadFinanceDataAsync();

            try
            {
                APIResult<List<IndustryInventoryModel>> operationResult = await DataStore.GetIndustryInventoryAsync();

                if (await CheckWebAPIResponse(operationResult.Response) && operationResult.ReturnedData != null)
                {
                    // The whole collection is replaced, so a failed refresh keeps the rows from
                    // the last successful one; a null IndustryType or Token in any item throws
                    // inside the mapping and lands in the catch.
                    ListCategoriesCollection = new ObservableCollection<CategoryListModel>(operationResult.ReturnedData.Select(ToCategoryListModel));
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

        public async Task<bool> LoadFinanceDataAsync()
        {
            bool bRes = false;

            try
            {
                APIResult<InvestorFinancialsModel> operationResult = await DataStore.GetInvestorFinancialsAsync();

                if (await CheckWebAPIResponse(operationResult.Response) && operationResult.ReturnedData != null)
                {
                    // SetProperty raises no change when the returned model equals the current one
                    // by its default equality.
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

        /// <summary>
        /// Not awaited by the page: the list refreshes when the load finishes.
        /// </summary>
        public async void LoadDataOnPullDownRefresh()
        {
            // Errors are already caught inside LoadRESTDataAsync, and its true or false result is
            // discarded here.
            await LoadRESTDataAsync();
        }

        /// <summary>
        /// A category row from the backend's industry, its token and its listing count; the
        /// category's id is the industry's id.
        /// </summary>
        internal static CategoryListModel ToCategoryListModel(IndustryInventoryModel industryInventory)
        {
            // Both Name and IndustryTypeDescription take the industry's name, and TokenUnitPrice
            // takes the token's Price as it came from the backend.
            return new CategoryListModel
            {
                CategoryId = industryInventory.IndustryType.Id,
                Name = industryInventory.IndustryType.Name,
                Icon = industryInventory.IndustryType.IconFileName,
                IconLarge = industryInventory.IndustryType.IconFileNameLarge,
                CoinIcon = industryInventory.Token.CoinFileName,
                CoinStackIcon = industryInventory.Token.CoinStackIcon,
                IndustryTypeDescription = industryInventory.IndustryType.Name,
                InventoryCount = industryInventory.InventoryCount,
                TokenUnitPrice = industryInventory.Token.Price
            };
        }
    }
}
