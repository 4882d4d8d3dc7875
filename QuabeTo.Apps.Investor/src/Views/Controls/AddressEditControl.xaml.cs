/*
 * Groups the fields of an address into one reusable view: a country picker with its states, plus
 * city, street address, unit number and zip code entries. Each field is a bindable property that
 * the page binds to its view model. The constructor makes the control the binding context of its
 * own content, so the inner fields bind to those same properties. The chosen country, the chosen
 * state and the four text values are two-way by default, so user input is written back; hints,
 * placeholders, error flags and error texts are one-way, from the page in. A change of country is
 * forwarded as OnCountryChanged, and the control never fills States or CountryHasStates itself.
 */
using System.Collections.ObjectModel;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.Views.Controls;

/// <summary>
/// Country (with its states) and street address fields of an address; the values the user enters
/// or picks flow back to the bound properties.
/// </summary>
public partial class AddressEditControl : ContentView
{
    /// <summary>
    /// Hint text for the country field. Like every hint, placeholder and error text here, it
    /// defaults to null and uses BindableProperty's default one-way mode, so values flow only from
    /// the page into the control.
    /// </summary>
    public static readonly BindableProperty CountryHintProperty = BindableProperty.Create(
        "CountryHint",
        typeof(string),
        typeof(AddressEditControl),
        null);

    public static readonly BindableProperty CountryPlaceholderProperty = BindableProperty.Create(
        "CountryPlaceholder",
        typeof(string),
        typeof(AddressEditControl),
        null);

    /// <summary>
    /// Countries the picker offers. Because this is an ObservableCollection, items the view model
    /// adds or removes later can reach the picker without the property itself being replaced.
    /// </summary>
    public static readonly BindableProperty CountriesProperty = BindableProperty.Create(
        "Countries",
        typeof(ObservableCollection<CountryModel>),
        typeof(AddressEditControl),
        null);

    /// <summary>
    /// The picked country. It is two-way by default, so a pick in the picker is written back to the
    /// page's bound property even when the page's binding names no mode.
    /// </summary>
    public static readonly BindableProperty SelectedCountryProperty = BindableProperty.Create(
        "SelectedCountry",
        typeof(CountryModel),
        typeof(AddressEditControl),
        null,
        defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Validation state for the country field, false by default. Nothing in this class sets it, so
    /// whoever binds it decides when the field shows as in error.
    /// </summary>
    public static readonly BindableProperty CountryHasErrorProperty = BindableProperty.Create(
        "CountryHasError",
        typeof(bool),
        typeof(AddressEditControl),
        false);

    /// <summary>
    /// Message paired with CountryHasError; the page supplies it along with the flag.
    /// </summary>
    public static readonly BindableProperty CountryErrorTextProperty = BindableProperty.Create(
        "CountryErrorText",
        typeof(string),
        typeof(AddressEditControl),
        null);

    /// <summary>
    /// Lets the page lock the country field; false by default, so the field starts editable.
    /// </summary>
    public static readonly BindableProperty IsCountryReadOnlyProperty = BindableProperty.Create(
        "IsCountryReadOnly",
        typeof(bool),
        typeof(AddressEditControl),
        false);

    /// <summary>
    /// Whether the picked country has states. The class never derives it from States, so a page
    /// that reloads States in an OnCountryChanged handler must also set this to match.
    /// </summary>
    public static readonly BindableProperty CountryHasStatesProperty = BindableProperty.Create(
        "CountryHasStates",
        typeof(bool),
        typeof(AddressEditControl),
        false);

    /// <summary>
    /// States of the picked country; null until the page fills it, and never changed by this class.
    /// </summary>
    public static readonly BindableProperty StatesProperty = BindableProperty.Create(
        "States",
        typeof(ObservableCollection<StateModel>),
        typeof(AddressEditControl),
        null);

    /// <summary>
    /// The picked state, two-way like SelectedCountry. A country change does not clear it here;
    /// resetting it for the new country is left to the OnCountryChanged subscriber.
    /// </summary>
    public static readonly BindableProperty SelectedStateProperty = BindableProperty.Create(
        "SelectedState",
        typeof(StateModel),
        typeof(AddressEditControl),
        null,
        defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Error flag for the state picker, false by default and set only from outside.
    /// </summary>
    public static readonly BindableProperty StateHasErrorProperty = BindableProperty.Create(
        "StateHasError",
        typeof(bool),
        typeof(AddressEditControl),
        false);

    public static readonly BindableProperty StatePlaceholderProperty = BindableProperty.Create(
        "StatePlaceholder",
        typeof(string),
        typeof(AddressEditControl),
        null);

    /// <summary>
    /// City, street address, unit number and zip code each follow the same four-property pattern: a
    /// hint, an error flag, an error text, and a two-way text value.
    /// </summary>
    public static readonly BindableProperty CityHintProperty = BindableProperty.Create(
        "CityHint",
        typeof(string),
        typeof(AddressEditControl),
        null);

    public static readonly BindableProperty CityHasErrorProperty = BindableProperty.Create(
        "CityHasError",
        typeof(bool),
        typeof(AddressEditControl),
        false);

    public static readonly BindableProperty CityErrorTextProperty = BindableProperty.Create(
        "CityErrorText",
        typeof(string),
        typeof(AddressEditControl),
        null);

    /// <summary>
    /// The city text, two-way by default, so what the user types is pushed back to the bound
    /// view-model property.
    /// </summary>
    public static readonly BindableProperty CityProperty = BindableProperty.Create(
        "City",
        typeof(string),
        typeof(AddressEditControl),
        null,
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty StreetAddressHintProperty = BindableProperty.Create(
        "StreetAddressHint",
        typeof(string),
        typeof(AddressEditControl),
        null);

    public static readonly BindableProperty StreetAddressHasErrorProperty = BindableProperty.Create(
        "StreetAddressHasError",
        typeof(bool),
        typeof(AddressEditControl),
        false);

    public static readonly BindableProperty StreetAddressErrorTextProperty = BindableProperty.Create(
        "StreetAddressErrorText",
        typeof(string),
        typeof(AddressEditControl),
        null);

    public static readonly BindableProperty StreetAddressProperty = BindableProperty.Create(
        "StreetAddress",
        typeof(string),
        typeof(AddressEditControl),
        null,
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty UnitNumberHintProperty = BindableProperty.Create(
        "UnitNumberHint",
        typeof(string),
        typeof(AddressEditControl),
        null);

    public static readonly BindableProperty UnitNumberHasErrorProperty = BindableProperty.Create(
        "UnitNumberHasError",
        typeof(bool),
        typeof(AddressEditControl),
        false);

    public static readonly BindableProperty UnitNumberErrorTextProperty = BindableProperty.Create(
        "UnitNumberErrorText",
        typeof(string),
        typeof(AddressEditControl),
        null);

    public static readonly BindableProperty UnitNumberProperty = BindableProperty.Create(
        "UnitNumber",
        typeof(string),
        typeof(AddressEditControl),
        null,
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty ZipCodeHintProperty = BindableProperty.Create(
        "ZipCodeHint",
        typeof(string),
        typeof(AddressEditControl),
        null);

    public static readonly BindableProperty ZipCodeHasErrorProperty = BindableProperty.Create(
        "ZipCodeHasError",
        typeof(bool),
        typeof(AddressEditControl),
        false);

    public static readonly BindableProperty ZipCodeErrorTextProperty = BindableProperty.Create(
        "ZipCodeErrorText",
        typeof(string),
        typeof(AddressEditControl),
        null);

    /// <summary>
    /// The zip code is kept as a string and bound two-way, so leading zeros and letters survive;
    /// the control applies no format check.
    /// </summary>
    public static readonly BindableProperty ZipCodeProperty = BindableProperty.Create(
        "ZipCode",
        typeof(string),
        typeof(AddressEditControl),
        null,
        defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Raised when the country picked changes, so the page can load that country's states.
    /// </summary>
    public event EventHandler OnCountryChanged = delegate { };

    public AddressEditControl()
    {
        // Builds the content declared in the companion XAML. It must run first, because Content is
        // null until it does and the next line would throw.
        InitializeComponent();
        // The binding context goes on Content, not on the control. The inner fields therefore bind
        // to this control's own properties, while the control keeps the context inherited from its
        // page, so the page's bindings on SelectedCountry, City and the rest still resolve against
        // the page's view model.
        Content.BindingContext = this;
    }

    /// <summary>
    /// Each CLR property below wraps its bindable property: the getter casts the stored value and
    /// the setter calls SetValue, so a value set from code gets the same change notification as a
    /// bound one.
    /// </summary>
    public string CountryHint
    {
        get => (string)GetValue(CountryHintProperty);
        set => SetValue(CountryHintProperty, value);
    }

    public string CountryPlaceholder
    {
        get => (string)GetValue(CountryPlaceholderProperty);
        set => SetValue(CountryPlaceholderProperty, value);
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

    /// <summary>
    /// The bool cast is safe because the property's default is false rather than null.
    /// </summary>
    public bool CountryHasError
    {
        get => (bool)GetValue(CountryHasErrorProperty);
        set => SetValue(CountryHasErrorProperty, value);
    }

    public string CountryErrorText
    {
        get => (string)GetValue(CountryErrorTextProperty);
        set => SetValue(CountryErrorTextProperty, value);
    }

    public bool IsCountryReadOnly
    {
        get => (bool)GetValue(IsCountryReadOnlyProperty);
        set => SetValue(IsCountryReadOnlyProperty, value);
    }

    public bool CountryHasStates
    {
        get => (bool)GetValue(CountryHasStatesProperty);
        set => SetValue(CountryHasStatesProperty, value);
    }

    public ObservableCollection<StateModel> States
    {
        get => (ObservableCollection<StateModel>)GetValue(StatesProperty);
        set => SetValue(StatesProperty, value);
    }

    public StateModel SelectedState
    {
        get => (StateModel)GetValue(SelectedStateProperty);
        set => SetValue(SelectedStateProperty, value);
    }

    public bool StateHasError
    {
        get => (bool)GetValue(StateHasErrorProperty);
        set => SetValue(StateHasErrorProperty, value);
    }

    public string StatePlaceholder
    {
        get => (string)GetValue(StatePlaceholderProperty);
        set => SetValue(StatePlaceholderProperty, value);
    }

    public string CityHint
    {
        get => (string)GetValue(CityHintProperty);
        set => SetValue(CityHintProperty, value);
    }

    public bool CityHasError
    {
        get => (bool)GetValue(CityHasErrorProperty);
        set => SetValue(CityHasErrorProperty, value);
    }

    public string CityErrorText
    {
        get => (string)GetValue(CityErrorTextProperty);
        set => SetValue(CityErrorTextProperty, value);
    }

    /// <summary>
    /// Setting City from code also travels back through the two-way binding, so the page's view
    /// model receives the value as well.
    /// </summary>
    public string City
    {
        get => (string)GetValue(CityProperty);
        set => SetValue(CityProperty, value);
    }

    public string StreetAddressHint
    {
        get => (string)GetValue(StreetAddressHintProperty);
        set => SetValue(StreetAddressHintProperty, value);
    }

    public bool StreetAddressHasError
    {
        get => (bool)GetValue(StreetAddressHasErrorProperty);
        set => SetValue(StreetAddressHasErrorProperty, value);
    }

    public string StreetAddressErrorText
    {
        get => (string)GetValue(StreetAddressErrorTextProperty);
        set => SetValue(StreetAddressErrorTextProperty, value);
    }

    public string StreetAddress
    {
        get => (string)GetValue(StreetAddressProperty);
        set => SetValue(StreetAddressProperty, value);
    }

    public string UnitNumberHint
    {
        get => (string)GetValue(UnitNumberHintProperty);
        set => SetValue(UnitNumberHintProperty, value);
    }

    public bool UnitNumberHasError
    {
        get => (bool)GetValue(UnitNumberHasErrorProperty);
        set => SetValue(UnitNumberHasErrorProperty, value);
    }

    public string UnitNumberErrorText
    {
        get => (string)GetValue(UnitNumberErrorTextProperty);
        set => SetValue(UnitNumberErrorTextProperty, value);
    }

    public string UnitNumber
    {
        get => (string)GetValue(UnitNumberProperty);
        set => SetValue(UnitNumberProperty, value);
    }

    public string ZipCodeHint
    {
        get => (string)GetValue(ZipCodeHintProperty);
        set => SetValue(ZipCodeHintProperty, value);
    }

    public bool ZipCodeHasError
    {
        get => (bool)GetValue(ZipCodeHasErrorProperty);
        set => SetValue(ZipCodeHasErrorProperty, value);
    }

    public string ZipCodeErrorText
    {
        get => (string)GetValue(ZipCodeErrorTextProperty);
        set => SetValue(ZipCodeErrorTextProperty, value);
    }

    public string ZipCode
    {
        get => (string)GetValue(ZipCodeProperty);
        set => SetValue(ZipCodeProperty, value);
    }

    /// <summary>
    /// Handler for the country picker's selection change. It passes EventArgs.Empty, so the event
    /// only signals that the choice changed; subscribers must fetch the new country themselves.
    /// </summary>
    private void cmbCountry_SelectionChanged(object sender, Syncfusion.Maui.Inputs.SelectionChangedEventArgs e)
    {
        // OnCountryChanged starts with an empty delegate, so raising it with no subscriber does
        // nothing.
        OnCountryChanged?.Invoke(this, EventArgs.Empty);
    }
}
