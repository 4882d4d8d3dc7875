using System.Collections.ObjectModel;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// The Wallet tab: cash, the token holdings and their market value, the holdings chart, the
    /// user's payment cards and the categories whose tokens can be bought.
    /// </summary>
    public class WalletPageViewModel : BaseViewModel
    {
        private InvestorFinancialsModel _investorFinancials;
        private ObservableCollection<TokenHoldingListViewModel> _listTokenHoldingsCollection = new ObservableCollection<TokenHoldingListViewModel>();
        private TokenHoldingListViewModel _selectedTokenHoldingModel;
        private List<ChartHoldingPercentModel> _listChartHoldingPercents = new List<ChartHoldingPercentModel>();
        private ObservableCollection<CategoryListModel> _listCategoriesCollection = new ObservableCollection<CategoryListModel>();
        private ObservableCollection<PaymentCardModel> _listPaymentCardsCollection = new ObservableCollection<PaymentCardModel>();

        public WalletPageViewModel(BaseViewModel baseViewModel)
            : base(null)
        {
            DataStore = baseViewModel.DataStore;

            Title = LocalizationResourceManager.Instance["WalletPage_01500"].ToString();
        }

        /// <summary>
        /// The labels are read from the financials, so they are raised with them.
        /// </summary>
        public InvestorFinancialsModel InvestorFinancials
        {
            get => _investorFinancials;
            set
            {
                _investorFinancials = value;
                OnPropertyChanged(nameof(InvestorFinancials));
                OnPropertyChanged(nameof(CashOnHand));
                OnPropertyChanged(nameof(CashOnHandLabel));
                OnPropertyChanged(nameof(CashOnHandCaption));
                OnPropertyChanged(nameof(TokensMarketValueLabel));
            }
        }

        /// <summary>
        /// The cash balance before pending debits (InvestorFinancials.TradableCash is after them).
        /// </summary>
        public decimal CashOnHand => InvestorFinancials?.InvestorCashOnHandModel?.CashOnHand ?? 0;

        /// <summary>
        /// The balance with the currency's symbol, e.g. "$1,234.50"; the caption names the
        /// currency, e.g. "USD".
        /// </summary>
        public string CashOnHandLabel => InvestorFinancials?.InvestorCashOnHandModel?.Currency?.Symbol + CashOnHand.ToString("N2");

        public string CashOnHandCaption => InvestorFinancials?.InvestorCashOnHandModel?.Currency?.Code ?? "";

        public decimal TokensOnHand => ListTokenHoldingsCollection.Sum(c => c.NumberOfTokensHeld);

        public string TokensOnHandLabel => TokensOnHand.FormatTokenAmount();

        /// <summary>
        /// Below 2 the singular text is used, as on the trading pages.
        /// </summary>
        public string TokensOnHandCaption => LocalizationResourceManager.Instance[TokensOnHand < 2 ? "General_00124" : "General_00125"].ToString();

        public string TokensMarketValueLabel => (InvestorFinancials?.TokensMarketValue ?? 0).FormatForUSD();

        public ObservableCollection<TokenHoldingListViewModel> ListTokenHoldingsCollection
        {
            get => _listTokenHoldingsCollection;
            set
            {
                _listTokenHoldingsCollection = value;
                OnPropertyChanged(nameof(ListTokenHoldingsCollection));
                OnPropertyChanged(nameof(TokensOnHand));
                OnPropertyChanged(nameof(TokensOnHandLabel));
                OnPropertyChanged(nameof(TokensOnHandCaption));
            }
        }

        /// <summary>
        /// The holding tapped in the list, which the buy and sell buttons of the trade-type popup
        /// act on.
        /// </summary>
        public TokenHoldingListViewModel SelectedTokenHoldingModel
        {
            get => _selectedTokenHoldingModel;
            set => SetProperty(ref _selectedTokenHoldingModel, value);
        }

        /// <summary>
        /// Each holding's share of the tokens' market value, for the chart.
        /// </summary>
        public List<ChartHoldingPercentModel> ListChartHoldingPercents
        {
            get => _listChartHoldingPercents;
            set
            {
                _listChartHoldingPercents = value;
                OnPropertyChanged(nameof(ListChartHoldingPercents));
                OnPropertyChanged(nameof(IsThereAnythingInTheWallet));
            }
        }

        /// <summary>
        /// The chart is shown only when there is a share to show.
        /// </summary>
        public bool IsThereAnythingInTheWallet => ListChartHoldingPercents.Count > 0;

        /// <summary>
        /// The chart's slice colours: the app's colour resources chartColor1, chartColor2 … in
        /// order.
        /// </summary>
        public List<Brush> ListCustomBrushes
        {
            get
            {
                List<Brush> brushes = new List<Brush>();
                for (int i = 1; Application.Current != null && Application.Current.Resources.TryGetValue("chartColor" + i, out object color); i++)
                {
                    brushes.Add(new SolidColorBrush((Color)color));
                }
                return brushes;
            }
        }

        /// <summary>
        /// The categories offered in the buy-tokens popup.
        /// </summary>
        public ObservableCollection<CategoryListModel> ListCategoriesCollection
        {
            get => _listCategoriesCollection;
            set
            {
                _listCategoriesCollection = value;
                OnPropertyChanged(nameof(ListCategoriesCollection));
            }
        }

        public ObservableCollection<PaymentCardModel> ListPaymentCardsCollection
        {
            get => _listPaymentCardsCollection;
            set
            {
                _listPaymentCardsCollection = value;
                OnPropertyChanged(nameof(ListPaymentCardsCollection));
            }
        }

        /// <summary>
        /// Everything the wallet shows: the financials and the payment cards; true only when both
        /// loaded.
        /// </summary>
        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = await LoadFinanceDataAsync();

            bRes = await LoadCardListDataAsync() && bRes;

            return bRes;
        }

        /// <summary>
        /// The financials, and from them the holdings and the chart.
        /// </summary>
        public async Task<bool> LoadFinanceDataAsync()
        {
            bool bRes = false;

            try
            {
                APIResult<InvestorFinancialsModel> operationResult = await DataStore.GetInvestorFinancialsAsync();

                if (await CheckWebAPIResponse(operationResult.Response) && operationResult.ReturnedData != null)
                {
                    InvestorFinancialsModel financials = operationResult.ReturnedData;
                    InvestorTokenHoldingModel[] holdings = financials.Tokens ?? new InvestorTokenHoldingModel[0];

                    ListTokenHoldingsCollection = new ObservableCollection<TokenHoldingListViewModel>(holdings.Select(c => new TokenHoldingListViewModel
                    {
                        IndustryCategoryId = c.Token.IndustryType.Id,
                        TokenId = c.Token.Id,
                        IndustryName = c.Token.IndustryType.Name,
                        Icon = c.Token.IndustryType.IconFileName,
                        NumberOfTokensHeld = c.NumberOfTokensHeld
                    }));

                    // A holding's share is its value at the token's price over the market value of
                    // all tokens: 10 tokens at 2.50 of a market value of 100.00 give 25 %.
                    ListChartHoldingPercents = financials.TokensMarketValue > 0
                        ? holdings.Select(c => new ChartHoldingPercentModel
                        {
                            AssetType = c.Token.IndustryType.Name,
                            PercentHolding = c.NumberOfTokensHeld * c.Token.Price.Amount * 100 / financials.TokensMarketValue
                        }).ToList()
                        : new List<ChartHoldingPercentModel>();

                    InvestorFinancials = financials;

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

        public async Task<bool> LoadCardListDataAsync()
        {
            bool bRes = false;

            try
            {
                APIResult<List<PaymentCardModel>> operationResult = await DataStore.GetUserPaymentCardsAsync();

                if (await CheckWebAPIResponse(operationResult.Response) && operationResult.ReturnedData != null)
                {
                    ListPaymentCardsCollection = new ObservableCollection<PaymentCardModel>(operationResult.ReturnedData);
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
        /// The categories whose token is on sale.
        /// </summary>
        public async Task<bool> LoadAvailableTokenCategoriesToBuyDataAsync()
        {
            bool bRes = false;

            try
            {
                APIResult<List<IndustryInventoryModel>> operationResult = await DataStore.GetIndustryInventoryAsync();

                if (await CheckWebAPIResponse(operationResult.Response) && operationResult.ReturnedData != null)
                {
                    ListCategoriesCollection = new ObservableCollection<CategoryListModel>(operationResult.ReturnedData
                        .Where(c => c.Token.IsActive)
                        .Select(DiscoverPageViewModel.ToCategoryListModel));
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
        /// Not awaited by the page: the wallet refreshes when the load finishes.
        /// </summary>
        public async void LoadDataOnPullDownRefresh()
        {
            await LoadRESTDataAsync();
        }
    }

    /// <summary>
    /// A slice of the holdings chart.
    /// </summary>
    public class ChartHoldingPercentModel
    {
        public string AssetType { get; set; }
        public decimal PercentHolding { get; set; }
    }
}
