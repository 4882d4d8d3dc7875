/*
 * Lets the user enter a user name as either an e-mail address or a phone number, with a country
 * picker for the phone case. Email, PhoneNumber and SelectedCountry bind two-way by default, so
 * input flows back to the page. Labels, hints, helper and error texts, error flags, and the
 * visibility and read-only switches flow one way from the page. The constructor makes the control
 * the binding context of its own content, so the inner fields bind to these properties. When a
 * radio button becomes checked, OnUserNameTypeChanged reports the chosen kind as
 * NotificationPreferenceType Email or SMS.
 */
using System.Collections.ObjectModel;
using QuabeTo.Common.Entities.Models;
using Syncfusion.Maui.Buttons;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Apps.Investor.Views.Controls;

/// <summary>
/// A user name given as an e-mail address or as a phone number (with its country's area code);
/// the radio buttons choose which, and the values entered flow back to the bound properties.
/// </summary>
public partial class UserNameEntryControl : ContentView
{
    /// <summary>
    /// False by default, so the country part stays off until the page turns it on; the control
    /// never changes it itself.
    /// </summary>
    public static readonly BindableProperty IsCountryVisibleProperty = BindableProperty.Create(
        "IsCountryVisible",
        typeof(bool),
        typeof(UserNameEntryControl),
        false);

    /// <summary>
    /// Countries for the phone-number case, supplied by the page.
    /// </summary>
    public static readonly BindableProperty CountriesProperty = BindableProperty.Create(
        "Countries",
        typeof(ObservableCollection<CountryModel>),
        typeof(UserNameEntryControl),
        null);

    /// <summary>
    /// Two-way, so the country the user picks flows back to the page's bound property.
    /// </summary>
    public static readonly BindableProperty SelectedCountryProperty = BindableProperty.Create(
        "SelectedCountry",
        typeof(CountryModel),
        typeof(UserNameEntryControl),
        null,
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty CountryPlaceholderProperty = BindableProperty.Create(
        "CountryPlaceholder",
        typeof(string),
        typeof(UserNameEntryControl),
        null);

    public static readonly BindableProperty CountryHintProperty = BindableProperty.Create(
        "CountryHint",
        typeof(string),
        typeof(UserNameEntryControl),
        null);

    /// <summary>
    /// SelectedCountryAriaCode is one-way, and nothing here computes it from SelectedCountry, so
    /// the page must update it whenever the picked country changes.
    /// </summary>
    public static readonly BindableProperty SelectedCountryAriaCodeProperty = BindableProperty.Create(
        "SelectedCountryAriaCode",
        typeof(string),
        typeof(UserNameEntryControl),
        null);

    /// <summary>
    /// Lets the page lock the phone number; false by default.
    /// </summary>
    public static readonly BindableProperty IsPhoneNumberReadOnlyProperty = BindableProperty.Create(
        "IsPhoneNumberReadOnly",
        typeof(bool),
        typeof(UserNameEntryControl),
        false);

    /// <summary>
    /// Two-way e-mail text. It keeps its value when the user switches to phone number, since the
    /// control clears neither field.
    /// </summary>
    public static readonly BindableProperty EmailProperty = BindableProperty.Create(
        "Email",
        typeof(string),
        typeof(UserNameEntryControl),
        null,
        defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// The error flag and text for e-mail come from the page; the control runs no validation of its
    /// own.
    /// </summary>
    public static readonly BindableProperty EmailHasErrorProperty = BindableProperty.Create(
        "EmailHasError",
        typeof(bool),
        typeof(UserNameEntryControl),
        false);

    public static readonly BindableProperty EmailErrorTextProperty = BindableProperty.Create(
        "EmailErrorText",
        typeof(string),
        typeof(UserNameEntryControl),
        null);

    public static readonly BindableProperty EmailHelperTextProperty = BindableProperty.Create(
        "EmailHelperText",
        typeof(string),
        typeof(UserNameEntryControl),
        null);

    /// <summary>
    /// Caption of the e-mail radio button, supplied by the page like the phone-number one.
    /// </summary>
    public static readonly BindableProperty EmailRadioButtonLabelProperty = BindableProperty.Create(
        "EmailRadioButtonLabel",
        typeof(string),
        typeof(UserNameEntryControl),
        null);

    /// <summary>
    /// Two-way phone text holding only what the user types; this class does not join it with
    /// SelectedCountryAriaCode.
    /// </summary>
    public static readonly BindableProperty PhoneNumberProperty = BindableProperty.Create(
        "PhoneNumber",
        typeof(string),
        typeof(UserNameEntryControl),
        null,
        defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// The phone-number error state mirrors the e-mail trio of flag, text and helper, all one-way
    /// from the page.
    /// </summary>
    public static readonly BindableProperty PhoneNumberHasErrorProperty = BindableProperty.Create(
        "PhoneNumberHasError",
        typeof(bool),
        typeof(UserNameEntryControl),
        false);

    public static readonly BindableProperty PhoneNumberErrorTextProperty = BindableProperty.Create(
        "PhoneNumberErrorText",
        typeof(string),
        typeof(UserNameEntryControl),
        null);

    public static readonly BindableProperty PhoneNumberHelperTextProperty = BindableProperty.Create(
        "PhoneNumberHelperText",
        typeof(string),
        typeof(UserNameEntryControl),
        null);

    public static readonly BindableProperty PhoneNumberHintProperty = BindableProperty.Create(
        "PhoneNumberHint",
        typeof(string),
        typeof(UserNameEntryControl),
        null);

    public static readonly BindableProperty PhoneNumberRadioButtonLabelProperty = BindableProperty.Create(
        "PhoneNumberRadioButtonLabel",
        typeof(string),
        typeof(UserNameEntryControl),
        null);

    /// <summary>
    /// Raised when the user picks e-mail or phone number as the kind of user name.
    /// </summary>
    public event EventHandler<UserNameTypeEventArgs> OnUserNameTypeChanged = delegate { };

    public UserNameEntryControl()
    {
        InitializeComponent();
        // As in the address control, the context is set on Content, so the inner fields bind to
        // these properties while outer bindings on the control still reach the page's view model.
        Content.BindingContext = this;
    }

    /// <summary>
    /// Wrappers over the bindable properties: getters cast the stored value, and setters call
    /// SetValue so bindings see changes made from code.
    /// </summary>
    public bool IsCountryVisible
    {
        get => (bool)GetValue(IsCountryVisibleProperty);
        set => SetValue(IsCountryVisibleProperty, value);
    }

    public ObservableCollection<CountryModel> Countries
    {
        get => (ObservableCollection<CountryModel>)GetValue(CountriesProperty);
        set => SetValue(CountriesProperty, value);
    }

    public CountryModel SelectedCountry
    {
        get => (CountryModel)GetValue(SelectedCountryProperty);
        set => SetValue(SelectedCountryProperty, value);
    }

    public string CountryPlaceholder
    {
        get => (string)GetValue(CountryPlaceholderProperty);
        set => SetValue(CountryPlaceholderProperty, value);
    }

    public string CountryHint
    {
        get => (string)GetValue(CountryHintProperty);
        set => SetValue(CountryHintProperty, value);
    }

    public string SelectedCountryAriaCode
    {
        get => (string)GetValue(SelectedCountryAriaCodeProperty);
        set => SetValue(SelectedCountryAriaCodeProperty, value);
    }

    public bool IsPhoneNumberReadOnly
    {
        get => (bool)GetValue(IsPhoneNumberReadOnlyProperty);
        set => SetValue(IsPhoneNumberReadOnlyProperty, value);
    }

    public string Email
    {
        get => (string)GetValue(EmailProperty);
        set => SetValue(EmailProperty, value);
    }

    public bool EmailHasError
    {
        get => (bool)GetValue(EmailHasErrorProperty);
        set => SetValue(EmailHasErrorProperty, value);
    }

    public string EmailErrorText
    {
        get => (string)GetValue(EmailErrorTextProperty);
        set => SetValue(EmailErrorTextProperty, value);
    }

    public string EmailHelperText
    {
        get => (string)GetValue(EmailHelperTextProperty);
        set => SetValue(EmailHelperTextProperty, value);
    }

    public string EmailRadioButtonLabel
    {
        get => (string)GetValue(EmailRadioButtonLabelProperty);
        set => SetValue(EmailRadioButtonLabelProperty, value);
    }

    public string PhoneNumber
    {
        get => (string)GetValue(PhoneNumberProperty);
        set => SetValue(PhoneNumberProperty, value);
    }

    public bool PhoneNumberHasError
    {
        get => (bool)GetValue(PhoneNumberHasErrorProperty);
        set => SetValue(PhoneNumberHasErrorProperty, value);
    }

    public string PhoneNumberErrorText
    {
        get => (string)GetValue(PhoneNumberErrorTextProperty);
        set => SetValue(PhoneNumberErrorTextProperty, value);
    }

    public string PhoneNumberHelperText
    {
        get => (string)GetValue(PhoneNumberHelperTextProperty);
        set => SetValue(PhoneNumberHelperTextProperty, value);
    }

    public string PhoneNumberHint
    {
        get => (string)GetValue(PhoneNumberHintProperty);
        set => SetValue(PhoneNumberHintProperty, value);
    }

    public string PhoneNumberRadioButtonLabel
    {
        get => (string)GetValue(PhoneNumberRadioButtonLabelProperty);
        set => SetValue(PhoneNumberRadioButtonLabelProperty, value);
    }

    /// <summary>
    /// Handles either radio button, telling them apart by comparing sender with rbEmail.
    /// </summary>
    private void userNameTypeRadioBtn_StateChanged(object sender, StateChangedEventArgs e)
    {
        // Picking a button also unchecks the other one, so only the newly checked one is handled.
        if ((sender as SfRadioButton).IsChecked == true)
        {
            // Any button other than rbEmail maps to SMS. Example: checking the phone-number button
            // fires StateChanged on it (checked) and on rbEmail (unchecked), and only the checked
            // one passes the test, so one event with SMS is raised.
            OnUserNameTypeChanged?.Invoke(this, new UserNameTypeEventArgs
            {
                NotificationPreferenceType = sender == rbEmail ? NotificationPreferenceType.Email : NotificationPreferenceType.SMS
            });
        }
    }
}
