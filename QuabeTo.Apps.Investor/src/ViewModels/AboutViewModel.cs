/*
 * View model for the about page that sets its page title from a localized resource string when it
 * is constructed.
 */
using System.Windows.Input;
using QuabeTo.Apps.Investor.Helpers;
using Microsoft.Maui.Controls;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel() : base()
        {
            Title = LocalizationResourceManager.Instance["AboutPage_01800"].ToString();
        }

        public ICommand OpenWebCommand { get; }
    }
}
