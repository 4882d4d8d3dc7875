/*
 * Holds the four characters of a PIN as separate bindable properties next to the registration view
 * model. The characters are not joined or checked anywhere in this class, and the title is the
 * only other thing the constructor sets.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class Register_SelectPINPageViewModel : BaseViewModel
    {
        public BaseRegistrationViewModel BaseRegistrationViewModel { get; set; }

        /// <summary>
        /// Each field holds one PIN position, first to fourth. They stay null until the page sets
        /// them.
        /// </summary>
        private string _char1;
        private string _char2;
        private string _char3;
        private string _char4;

        public Register_SelectPINPageViewModel(BaseRegistrationViewModel baseRegistrationViewModel)
            : base(null)
        {
            BaseRegistrationViewModel = baseRegistrationViewModel;
            Title = LocalizationResourceManager.Instance["RegisterPagesSelectPINPage_01302"].ToString();
        }

        public Command ResendCodeCommand { get; }

        public string Char1
        {
            get => _char1;
            set
            {
                // Like the other three setters, this one raises a notification only when the value
                // changes, so entering the same character again raises nothing.
                if (value != _char1)
                {
                    _char1 = value;
                    OnPropertyChanged(nameof(Char1));
                }
            }
        }

        public string Char2
        {
            get => _char2;
            set
            {
                if (value != _char2)
                {
                    _char2 = value;
                    OnPropertyChanged(nameof(Char2));
                }
            }
        }

        public string Char3
        {
            get => _char3;
            set
            {
                if (value != _char3)
                {
                    _char3 = value;
                    OnPropertyChanged(nameof(Char3));
                }
            }
        }

        public string Char4
        {
            get => _char4;
            set
            {
                if (value != _char4)
                {
                    _char4 = value;
                    OnPropertyChanged(nameof(Char4));
                }
            }
        }
    }
}
