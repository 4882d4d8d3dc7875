/*
 * Builds the More page's view model, reusing the given view model's data store and setting a
 * localized title.
 */
using QuabeTo.Apps.Investor.Helpers;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class MorePageViewModel : BaseViewModel
    {
        public MorePageViewModel(BaseViewModel baseViewModel) : base(null)
        {
            this.DataStore = baseViewModel.DataStore;
            this.Title = LocalizationResourceManager.Instance["MorePage_01750"].ToString();
        }
    }
}
