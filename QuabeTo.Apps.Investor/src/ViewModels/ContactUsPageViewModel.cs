/*
 * Backs a contact page by loading corporate phone and email values from the data store into
 * bindable labels, and by sending a user's support message through the same store. The message
 * setter revalidates on every change, so IsSupportRequestMessageEmpty stays in step with the text
 * for binding. Both async calls report success as a bool and pass exceptions to Utils.HandleError
 * instead of throwing.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Entities;

namespace QuabeTo.Apps.Investor.ViewModels
{
  public class ContactUsPageViewModel : BaseViewModel
  {
    /// <summary>
    /// Passes null to the base and copies DataStore from the given view model, so this page uses
    /// that instance's store; baseViewModel must not be null.
    /// </summary>
    public ContactUsPageViewModel(BaseViewModel baseViewModel) : base(null)
    {
      this.DataStore = baseViewModel.DataStore;
      this.Title = LocalizationResourceManager.Instance["SetupPage_01706"].ToString();
    }

    string _sCorpPhoneNumber;

    public string ContactUsPhoneNumberLabel
    {
      get { return _sCorpPhoneNumber; }
      set
      {
        // Assigning an equal string raises no change notification.
        if (value != _sCorpPhoneNumber)
        {
          _sCorpPhoneNumber = value;
          OnPropertyChanged("ContactUsPhoneNumberLabel");
        }
      }
    }

    string _sInfoEmail;

    public string ContactUsEmailLabel
    {
      get { return _sInfoEmail; }
      set
      {
        if (value != _sInfoEmail)
        {
          _sInfoEmail = value;
          OnPropertyChanged("ContactUsEmailLabel");
        }
      }
    }

    string _sSupportEmail;

    public string SupportEmailLabel
    {
      get { return _sSupportEmail; }
      set
      {
        if (value != _sSupportEmail)
        {
          _sSupportEmail = value;
          OnPropertyChanged("SupportEmailLabel");
        }
      }
    }

    bool _isSupportRequestMessageEmpty = true;

    public bool IsSupportRequestMessageEmpty
    {
      get { return _isSupportRequestMessageEmpty; }
      set
      {
        SetProperty(ref _isSupportRequestMessageEmpty, value);
        OnPropertyChanged("IsSupportRequestMessageEmpty");
      }
    }

    string _supportRequestMessage = null;
    public string SupportRequestMessage
    {
      get => _supportRequestMessage;
      set
      {
        _supportRequestMessage = value;
        // Validation runs on every assignment, including null, which leaves the empty flag true.
        ValidateSupportRequestMessage();
      }
    }

    public bool ValidateSupportRequestMessage()
    {
      IsSupportRequestMessageEmpty = !UserSupportRequestMessageTextOK();
      return !IsSupportRequestMessageEmpty;
    }

    public bool UserSupportRequestMessageTextOK()
    {
      // A message needs at least five characters after trimming: "  hi  " trims to 2 and fails,
      // while "hello" passes. Null or empty fails before Trim is reached.
      if (string.IsNullOrEmpty(_supportRequestMessage) || (_supportRequestMessage.Trim().Length < 5))
        return false;
      return true;
    }

    string _supportRequestError;
    public string SupportRequestError
    {
      get => _supportRequestError;
      set => SetProperty(ref _supportRequestError, value);
    }

    bool _isWorkingSendingMessage = false;
    public bool WorkingSendingMessage
    {
      get => _isWorkingSendingMessage;
      set => SetProperty(ref _isWorkingSendingMessage, value);
    }

    public async Task<bool> LoadRESTDataAsync()
    {
      bool bRes = false;
      try
      {
        UserLocalizationModel m = new UserLocalizationModel()
        {
          CountryCode = Settings.CountryCode,
          LanguageCode = Settings.LangCode
        };
        APIResult<CorporateInfoModel> operationResult = await this.DataStore.GetCorporateInfo(m);
        // Labels change only when the response check passes and data is non-null; otherwise they
        // keep their earlier values and the method returns false.
        if (await CheckWebAPIResponse(operationResult.Response))
        {
          if (operationResult.ReturnedData != null)
          {
            ContactUsPhoneNumberLabel = operationResult.ReturnedData.ContactPhoneNumber;
            ContactUsEmailLabel = operationResult.ReturnedData.InfoEmail;
            SupportEmailLabel = operationResult.ReturnedData.SupportEmail;
            bRes = true;
          }
        }
      }
      catch (Exception ex)
      {
        Utils.HandleError(ex);
        bRes = false;
      }
      return bRes;
    }

    public async Task<bool> HandleSupportRequest()
    {
      bool bRes = false;
      try
      {
        // The message is sent as stored, untrimmed, and its length is not rechecked here.
        UserContactUsModel m = new UserContactUsModel()
        {
          Message = this.SupportRequestMessage
        };
        APIResult<bool> operationResult = await this.DataStore.HandleSupportRequest(m);
        if (await CheckWebAPIResponse(operationResult.Response))
        {
          // The result is the server's returned flag, so a passing response check can still yield
          // false.
          bRes = operationResult.ReturnedData;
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
