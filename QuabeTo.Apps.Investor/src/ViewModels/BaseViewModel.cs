using System.ComponentModel;
using System.Runtime.CompilerServices;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// Base of the app's view models: the backend client, the busy and operation flags, the
    /// localized texts for bindings, and property change notification.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        private string _title = string.Empty;
        private bool _isBusy;
        private bool _showBusyIndicator;
        private bool _operationEnabled = true;
        private bool _displayOperationDisabledMessage;

        public BaseViewModel()
        {
        }

        /// <summary>
        /// Derived view models pass null and set DataStore from the shared BaseViewModel.
        /// </summary>
        public BaseViewModel(RestAPIService dataStore)
        {
            DataStore = dataStore;
        }

        public RestAPIService DataStore { get; set; }

        /// <summary>
        /// Texts for bindings of the form LocalizationResourceManager[KEY].
        /// </summary>
        public LocalizationResourceManager LocalizationResourceManager => LocalizationResourceManager.Instance;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public bool ShowBusyIndicator
        {
            get => _showBusyIndicator;
            set => SetProperty(ref _showBusyIndicator, value);
        }

        public virtual bool OperationEnabled
        {
            get => _operationEnabled;
            set => SetProperty(ref _operationEnabled, value);
        }

        public bool DisplayOperationDisabledMessage
        {
            get => _displayOperationDisabledMessage;
            set => SetProperty(ref _displayOperationDisabledMessage, value);
        }

        /// <summary>
        /// True when the backend answered with a success status; callers show their own message
        /// otherwise.
        /// </summary>
        public static Task<bool> CheckWebAPIResponse(HttpResponseMessage response)
        {
            return Task.FromResult(response != null && response.IsSuccessStatusCode);
        }

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
