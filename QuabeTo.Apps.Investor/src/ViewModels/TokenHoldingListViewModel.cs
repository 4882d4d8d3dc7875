/*
 * Holds one row of an investor's token holdings for display: the industry category, token id,
 * industry name, icon and number of tokens held, with a formatted label for the count.
 */
using QuabeTo.Common.Utils;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class TokenHoldingListViewModel : BaseViewModel
    {
        private int _industryCategoryId;
        private int _tokenId;
        private string _industryName;
        private string _icon;
        private decimal _numberOfTokensHeld;

        public TokenHoldingListViewModel() : base(null)
        {
        }

        public int IndustryCategoryId
        {
            get
            {
                return _industryCategoryId;
            }

            set
            {
                _industryCategoryId = value;
                OnPropertyChanged();
            }
        }

        public int TokenId
        {
            get
            {
                return _tokenId;
            }

            set
            {
                _tokenId = value;
                OnPropertyChanged();
            }
        }

        public string IndustryName
        {
            get
            {
                return _industryName;
            }

            set
            {
                _industryName = value;
                OnPropertyChanged();
            }
        }

        public string Icon
        {
            get
            {
                return _icon;
            }

            set
            {
                _icon = value;
                OnPropertyChanged();
            }
        }

        public decimal NumberOfTokensHeld
        {
            get
            {
                return _numberOfTokensHeld;
            }

            set
            {
                _numberOfTokensHeld = value;
                OnPropertyChanged();
                // The label is computed from the count, so its change is raised here too.
                OnPropertyChanged("NumberOfTokensHeldLabel");
            }
        }

        /// <summary>
        /// The "#,#" format groups thousands and drops decimals with rounding: 1234567 gives
        /// "1,234,567" in a culture that uses commas, 12.6 gives "13", and 0 gives an empty string.
        /// </summary>
        public string NumberOfTokensHeldLabel { get { return _numberOfTokensHeld.ToString("#,#"); } }
        /// <summary>
        /// Wraps the shared token symbol constant in a span for HTML rendering.
        /// </summary>
        public string TokenIcon { get { return "<span>" + QuabeTo.Common.Utils.Constants.HTML_TOKEN_SYMBOL + "</span>"; } }
    }
}
