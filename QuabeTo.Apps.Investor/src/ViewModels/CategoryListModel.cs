/*
 * Binds one industry category row: its name, icons, inventory count and token price, with IsActive
 * true only while InventoryCount is above zero.
 */
using QuabeTo.Common.Entities.Models;
namespace QuabeTo.Apps.Investor.ViewModels
{
    public class CategoryListModel : BaseViewModel
    {
        string _name;
        string _icon;
        string _iconLarge;
        string _coinIcon;
        string _coinStackIcon;
        string _industryTypeDescription;
        int _categoryId;
        int _inventoryCount;
        TokenPriceModel? _tokenPriceModel;
        public CategoryListModel() : base(null) { }
        public int CategoryId { get { return _categoryId; } set { _categoryId = value; OnPropertyChanged(); } }
        public string Name { get { return _name; } set { _name = value; OnPropertyChanged(); } }
        public string Icon { get { return _icon; } set { _icon = value; OnPropertyChanged(); } }
        public string IconLarge { get { return _iconLarge; } set { _iconLarge = value; OnPropertyChanged(); } }
        public string CoinIcon { get { return _coinIcon; } set { _coinIcon = value; OnPropertyChanged(); } }
        public string CoinStackIcon { get { return _coinStackIcon; } set { _coinStackIcon = value; OnPropertyChanged(); } }
        public string IndustryTypeDescription { get { return _industryTypeDescription; } set { _industryTypeDescription = value; OnPropertyChanged(); } }
        public int InventoryCount { get { return _inventoryCount; } set { _inventoryCount = value; OnPropertyChanged(); } }
        /// <summary>
        /// Returns the same field as Name, exposed as a separate binding target.
        /// </summary>
        public string TitleLabel { get { return _name; } }
        public TokenPriceModel? TokenUnitPrice
        {
            get
            {
                return _tokenPriceModel;
            }
            set
            {
                // Setting the price also raises TokenUnitPriceLabel, because that label is read
                // from the same price model and has no field of its own.
                _tokenPriceModel = value;
                OnPropertyChanged();
                OnPropertyChanged("TokenUnitPriceLabel");
            }
        }
        /// <summary>
        /// The coin symbol and the price label are both read through the price model, so they need
        /// TokenUnitPrice assigned before they are bound.
        /// </summary>
        public string HTMLCoinSymbol { get { return _tokenPriceModel.HTMLCoinSymbol; } }
        public string TokenUnitPriceLabel { get { return _tokenPriceModel.PriceLabel; } }
        /// <summary>
        /// For example, an InventoryCount of 3 gives true, while 0 or a negative count gives false.
        /// </summary>
        public bool IsActive { get { return InventoryCount > 0; } }
    }
}
