using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Messaging;
#if LEFT_OUT
// Namespaces found nowhere in this project; only the constructor and handlers left out below use them.
using QuabeTo.Apps.Investor.Common.Constants;
using QuabeTo.Apps.Investor.Common.Enums;
using QuabeTo.Apps.Investor.Messages;
using QuabeTo.Apps.Investor.ViewModels.Wallet.Withdrawal;
using QuabeTo.Module.Entities.Address;
using QuabeTo.Module.Entities.Profile;
#endif
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Apps.Investor.Views.Controls;
using Syncfusion.Maui.Core;

namespace QuabeTo.Apps.Investor.Views;

public partial class CreateEditBankAccountPage : ContentPage
{
    private ScrollView mainScroll;
    private GeneralSelectViewControl selectBeneficiaryAddressControl;
    private GeneralSelectViewControl selectReceivingBankAddressControl;
    private SfBusyIndicator busyindicator;

#if LEFT_OUT
    // CreateEditBankAccountPageViewModel, StringLiteral and Address exist nowhere; the main file holds this page's constructor.
    /// <inheritdoc />
    public CreateEditBankAccountPage()
    {
        // The binding context is set before the view tree is built, so every binding created in
        // InitializeComponent resolves against this view model from the start.
        BindingContext = new CreateEditBankAccountPageViewModel();

        // This must run before the lines below, because it creates the two select controls that
        // they configure.
        InitializeComponent();

        selectBeneficiaryAddressControl.SelectAddressLabel = LocalizationResourceManager.Instance[StringLiteral.SELECT_ADDRESS];
        selectBeneficiaryAddressControl.SelectButtonLabel = LocalizationResourceManager.Instance[StringLiteral.SELECT];

        // When an address is already chosen, the selector is seeded with a one-item list holding
        // that address, so it opens with that address selected.
        if ((BindingContext as CreateEditBankAccountPageViewModel).IsRegisteredAddressSelected == true)
        {
            ObservableCollection<Address> allAddress = new ObservableCollection<Address> { (BindingContext as CreateEditBankAccountPageViewModel).SelBeneficiaryAddress };

            selectBeneficiaryAddressControl.Addresses = allAddress;
            selectBeneficiaryAddressControl.SelectedAddress = allAddress.FirstOrDefault();
        }

        selectReceivingBankAddressControl.SelectAddressLabel = LocalizationResourceManager.Instance[StringLiteral.SELECT_ADDRESS];
        selectReceivingBankAddressControl.SelectButtonLabel = LocalizationResourceManager.Instance[StringLiteral.SELECT];

        if ((BindingContext as CreateEditBankAccountPageViewModel).IsReceivingBankAddressSelected == true)
        {
            ObservableCollection<Address> allAddress = new ObservableCollection<Address> { (BindingContext as CreateEditBankAccountPageViewModel).SelReceivingBankAddress };

            selectReceivingBankAddressControl.Addresses = allAddress;
            selectReceivingBankAddressControl.SelectedAddress = allAddress.FirstOrDefault();
        }
    }
#endif

    private void InitializeComponent()
    {
        InverseBoolConverter inverter = new InverseBoolConverter();
        Resources = new ResourceDictionary { { "inverter", inverter } };

        Shell.SetNavBarIsVisible(this, true);
        this.SetBinding(TitleProperty, "Title");

        Grid formGrid = new Grid
        {
            Margin = new Thickness(10, 0, 10, 10),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            RowSpacing = 10,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(75)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(75))
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            }
        };

        AddToGrid(formGrid, CreateSectionLabel("WithdrawalPage_05043", "SectionHeadingStyle", FontAttributes.Bold), 0, 0, 3);
        AddToGrid(formGrid, CreateSectionLabel("WithdrawalPage_05044", "SubTexStyle", FontAttributes.Italic), 1, 0, 3);

        Image personImage = new Image
        {
            Source = ImageSource.FromFile("ic_person.png"),
            HeightRequest = 25,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };
        AddToGrid(formGrid, personImage, 2, 0, 1);

        SfTextInputLayout beneficiaryNameLayout = CreateInputLayout(null, "BeneficiaryName", 100);
        beneficiaryNameLayout.IsEnabled = true;
        AddToGrid(formGrid, beneficiaryNameLayout, 2, 1, 2);

        AddToGrid(formGrid, CreateInputLayout("WithdrawalPage_05019", "BeneficiaryAccountNumber", 30), 3, 0, 3);

        selectBeneficiaryAddressControl = new GeneralSelectViewControl { Margin = new Thickness(0, 8, 0, 0) };
        selectBeneficiaryAddressControl.SetBinding(IsVisibleProperty, new Binding("IsBeneficiaryAddressSelected", converter: inverter));
        selectBeneficiaryAddressControl.SetBinding(GeneralSelectViewControl.CaptionTextProperty, "BeneficiaryAddressSelectorLabel");
        selectBeneficiaryAddressControl.ItemTapped += SelectBeneficiaryAddressControl_ItemTapped;
        AddToGrid(formGrid, selectBeneficiaryAddressControl, 4, 0, 3);

        AddToGrid(formGrid, CreateAddressView("IsBeneficiaryAddressSelected", "SelBeneficiaryAddress", SelectBeneficiaryAddressControl_ItemTapped), 4, 0, 3);

        AddToGrid(formGrid, CreateSectionLabel("WithdrawalPage_05049", "SectionHeadingStyle", FontAttributes.Bold), 5, 0, 3);

        AddToGrid(formGrid, CreateInputLayout("WithdrawalPage_05031", "ReceivingBankName", 50), 6, 0, 3);
        AddToGrid(formGrid, CreateInputLayout("WithdrawalPage_05027", "ReceivingBankBICCode", 11), 7, 0, 3);
        AddToGrid(formGrid, CreateInputLayout("WithdrawalPage_05035", "ReceivingBankABARoutingNumber", 10), 8, 0, 3);
        AddToGrid(formGrid, CreateInputLayout("WithdrawalPage_05039", "ReceivingBankSWIFTCode", 11), 9, 0, 3);
        AddToGrid(formGrid, CreateInputLayout("WithdrawalPage_05023", "BeneficiaryIBANNumber", 34), 10, 0, 3);

        selectReceivingBankAddressControl = new GeneralSelectViewControl { Margin = new Thickness(0, 8, 0, 0) };
        selectReceivingBankAddressControl.SetBinding(IsVisibleProperty, new Binding("IsReceivingBankAddressSelected", converter: inverter));
        selectReceivingBankAddressControl.SetBinding(GeneralSelectViewControl.CaptionTextProperty, "ReceivingBankAddressSelectorLabel");
        selectReceivingBankAddressControl.ItemTapped += SelectReceivingBankAddressControl_ItemTapped;
        AddToGrid(formGrid, selectReceivingBankAddressControl, 11, 0, 3);

        AddToGrid(formGrid, CreateAddressView("IsReceivingBankAddressSelected", "SelReceivingBankAddress", SelectReceivingBankAddressControl_ItemTapped), 11, 0, 3);

        StackLayout scrollContent = new StackLayout
        {
            Orientation = StackOrientation.Vertical,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Margin = new Thickness(0),
            Padding = new Thickness(0),
            Children = { formGrid }
        };

        mainScroll = new ScrollView { Content = scrollContent };

        Frame mainFrame = new Frame
        {
            Style = (Style)GetStaticResource("MainPageFrameStyle"),
            Content = mainScroll
        };

        Button cancelButton = new Button
        {
            Margin = new Thickness(5, 0, 5, 5),
            Style = (Style)GetStaticResource("SecondaryButtonStyle"),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            IsEnabled = true
        };
        cancelButton.SetBinding(Button.TextProperty, LocalizedBinding("General_00112"));
        cancelButton.Clicked += BtnCancel_Clicked;

        Button confirmButton = new Button
        {
            Margin = new Thickness(0, 0, 5, 5),
            Style = (Style)GetStaticResource("MainButtonStyle"),
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        confirmButton.SetBinding(Button.TextProperty, LocalizedBinding("General_00113"));
        confirmButton.Clicked += BtnConfirm_Clicked;
        confirmButton.SetBinding(IsEnabledProperty, "ConfirmButtonEnabled");

        Grid buttonGrid = new Grid
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(50, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(50, GridUnitType.Star))
            }
        };
        buttonGrid.Add(cancelButton, 0, 0);
        buttonGrid.Add(confirmButton, 1, 0);

        StackLayout buttonStack = new StackLayout
        {
            VerticalOptions = LayoutOptions.End,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Orientation = StackOrientation.Vertical,
            Children = { buttonGrid }
        };
        buttonStack.SetBinding(IsVisibleProperty, new Binding("ShowBusyIndicator", converter: inverter));

        Grid pageGrid = new Grid
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            }
        };
        pageGrid.Add(new StackLayout(), 0, 0);
        pageGrid.Add(mainFrame, 0, 1);
        pageGrid.Add(buttonStack, 0, 2);

        StackLayout contentStack = new StackLayout
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Orientation = StackOrientation.Vertical,
            Children = { pageGrid }
        };
        contentStack.SetBinding(IsVisibleProperty, new Binding("ShowBusyIndicator", converter: inverter));

        busyindicator = new SfBusyIndicator
        {
            Style = (Style)GetStaticResource("BusyIndicatorStyle")
        };
        busyindicator.SetBinding(SfBusyIndicator.IsRunningProperty, "ShowBusyIndicator");

        Content = new Grid
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Children =
            {
                new BusyIndicatorShimmerControl
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                },
                contentStack,
                busyindicator
            }
        };
    }

    private object GetStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out object value))
        {
            return value;
        }

        // If the key is in neither dictionary, this returns null. Callers cast the result
        // directly.
        Application.Current?.Resources.TryGetValue(key, out value);
        return value;
    }

    private static Binding LocalizedBinding(string key)
    {
        // The path indexes into the binding context's LocalizationResourceManager by key. The text
        // follows the current culture only as far as that indexer reports changes.
        return new Binding($"LocalizationResourceManager[{key}]", BindingMode.OneWay);
    }

    private static void AddToGrid(Grid grid, View view, int row, int column, int columnSpan)
    {
        // Grid.Add takes the column before the row, while this helper takes the row first.
        grid.Add(view, column, row);
        Grid.SetColumnSpan(view, columnSpan);
    }

    private Label CreateSectionLabel(string textKey, string styleKey, FontAttributes fontAttributes)
    {
        Label label = new Label
        {
            Style = (Style)GetStaticResource(styleKey),
            Margin = new Thickness(0, 10, 0, 10),
            Padding = new Thickness(0),
            HorizontalOptions = LayoutOptions.Start,
            TextColor = (Color)GetStaticResource("VeryDarkGray"),
            FontAttributes = fontAttributes
        };
        label.SetBinding(Label.TextProperty, LocalizedBinding(textKey));
        return label;
    }

    private SfTextInputLayout CreateInputLayout(string hintKey, string valuePath, int maxLength)
    {
        SfTextInputLayout inputLayout = new SfTextInputLayout
        {
            Style = (Style)GetStaticResource("SfTextInputLayoutStyle"),
            HelperText = string.Empty
        };

        // A null hint key means no hint and no error display. Only the beneficiary name field uses
        // this.
        if (hintKey != null)
        {
            inputLayout.SetBinding(SfTextInputLayout.HintProperty, LocalizedBinding(hintKey));
            // The view model must expose the matching "<path>_HasError" and "<path>_ErrorText"
            // properties, or these bindings resolve to nothing.
            inputLayout.SetBinding(SfTextInputLayout.HasErrorProperty, valuePath + "_HasError");
            inputLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, valuePath + "_ErrorText");
        }

        inputLayout.HintLabelStyle = new LabelStyle { FontSize = (double)GetStaticResource("StandardFontSize") };

        Entry entry = new Entry
        {
            Style = (Style)GetStaticResource("MainEntryStyle"),
            Keyboard = Keyboard.Text,
            MaxLength = maxLength
        };
        entry.SetBinding(Entry.TextProperty, valuePath);

        inputLayout.Content = entry;
        return inputLayout;
    }

    /// <summary>
    /// This view shares its grid cell with a select control. It binds visibility to the same flag
    /// that the select control binds through the inverter, so only one of the two is visible at a
    /// time.
    /// </summary>
    private static AddressCompactViewControl CreateAddressView(string visiblePath, string addressPath, EventHandler tappedHandler)
    {
        AddressCompactViewControl addressView = new AddressCompactViewControl { Margin = new Thickness(0, 8, 0, 0) };
        addressView.SetBinding(IsVisibleProperty, visiblePath);
        addressView.SetValue(AddressCompactViewControl.RightArrowVisibleProperty, true);
        addressView.SetBinding(AddressCompactViewControl.AddressProperty, addressPath);
        addressView.SetValue(AddressCompactViewControl.BackGroundColorProperty, Colors.White);
        addressView.ItemTapped += tappedHandler;
        return addressView;
    }

#if LEFT_OUT
    // Repeat the main file's handlers; FocusedEntryUnfocus, SelectAddressMessage and AddressKindEnum exist nowhere.
    private void SelectBeneficiaryAddressControl_ItemTapped(object sender, EventArgs e)
    {
        // Unfocusing first dismisses the keyboard before the address picker opens.
        this.FocusedEntryUnfocus(mainScroll);

        ObservableCollection<Address> allAddress = new ObservableCollection<Address> { (BindingContext as CreateEditBankAccountPageViewModel).SelBeneficiaryAddress };

        // The address kind tells the receiver which field the chosen address belongs to. The list
        // passed holds only the address currently in the view model.
        StrongReferenceMessenger.Default.Send(new SelectAddressMessage(allAddress, selectBeneficiaryAddressControl.SelectedAddress, AddressKindEnum.BankAccountBeneficiaryRegisteredAddress));
    }

    private void SelectReceivingBankAddressControl_ItemTapped(object sender, EventArgs e)
    {
        this.FocusedEntryUnfocus(mainScroll);

        ObservableCollection<Address> allAddress = new ObservableCollection<Address> { (BindingContext as CreateEditBankAccountPageViewModel).SelReceivingBankAddress };

        // Same flow as the beneficiary handler, tagged with the receiving bank kind.
        StrongReferenceMessenger.Default.Send(new SelectAddressMessage(allAddress, selectReceivingBankAddressControl.SelectedAddress, AddressKindEnum.BankAccountReceivingBankAddress));
    }

    private void BtnCancel_Clicked(System.Object sender, System.EventArgs e)
    {
        this.FocusedEntryUnfocus(mainScroll);
    }

    private void BtnConfirm_Clicked(System.Object sender, System.EventArgs e)
    {
        this.FocusedEntryUnfocus(mainScroll);
    }
#endif
}
