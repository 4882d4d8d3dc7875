/*
 * Shows one bank account's details as a reusable MAUI view, with localized field captions and an
 * edit button. The parent page sets the bindable properties, such as the account, the border
 * colour and which check image or edit button is shown. The XAML content binds to this control's
 * own properties. A tap on the edit button is raised again as EditButtonClicked for the page to
 * handle.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Apps.Investor.Helpers;

namespace QuabeTo.Apps.Investor.Views.Controls;

public partial class BankAccountViewControl : ContentView
{
    #region Event Handlers

    /// <summary>
    /// Starts with an empty handler, so the Invoke below works even when no page has subscribed.
    /// </summary>
    public event EventHandler EditButtonClicked = (e, a) => { };

    #endregion Event Handlers

    #region Constructor

    public BankAccountViewControl()
    {
        InitializeComponent();
        // Must run after InitializeComponent, which creates Content. Only the inner content is
        // bound to the control, so the XAML can read DataItem and the captions directly. The
        // control's own BindingContext stays inherited, so the parent page can still bind these
        // properties.
        Content.BindingContext = this;
    }

    #endregion Constructor

    #region Bindable Properties

    /// <summary>
    /// Each property reads and writes through its bindable property, so XAML bindings and code
    /// share one stored value.
    /// </summary>
    public BankAccountModel DataItem
    {
        get { return (BankAccountModel)GetValue(DataItemProperty); }
        set { SetValue(DataItemProperty, value); }
    }

    public Color BorderColor
    {
        get { return (Color)GetValue(BorderColorProperty); }
        set { SetValue(BorderColorProperty, value); }
    }

    public bool InactiveCheckImageVisible
    {
        get { return (bool)GetValue(InactiveCheckImageVisibleProperty); }
        set { SetValue(InactiveCheckImageVisibleProperty, value); }
    }

    public bool ActiveCheckImageVisible
    {
        get { return (bool)GetValue(ActiveCheckImageVisibleProperty); }
        set { SetValue(ActiveCheckImageVisibleProperty, value); }
    }

    public bool EditButtonVisible
    {
        get { return (bool)GetValue(EditButtonVisibleProperty); }
        set { SetValue(EditButtonVisibleProperty, value); }
    }


    #endregion Bindable Properties

    #region UI Properties

    /// <summary>
    /// Captions are looked up again on each read and raise no change notification, so a shown
    /// caption changes only when its binding reads it again.
    /// </summary>
    public string BankAccountHolderNameCaption
    {
        get
        {
            return LocalizationResourceManager.Instance["WithdrawalPage_05053"].ToString();
        }
    }

    public string BankAccountNumberCaption
    {
        get
        {
            return LocalizationResourceManager.Instance["WithdrawalPage_05019"].ToString();
        }
    }

    public string RecipientAddressCaption
    {
        get
        {
            return LocalizationResourceManager.Instance["WithdrawalPage_05045"].ToString();
        }
    }

    public string BankNameCaption
    {
        get
        {
            return LocalizationResourceManager.Instance["WithdrawalPage_05031"].ToString();

        }
    }

    public string BICCaption
    {
        get
        {
            return LocalizationResourceManager.Instance["WithdrawalPage_05027"].ToString();
        }
    }

    public string ABARoutingNumberCaption
    {
        get
        {
            return LocalizationResourceManager.Instance["WithdrawalPage_05035"].ToString();
        }
    }

    public string SWIFTCodeCaption
    {
        get
        {
            return LocalizationResourceManager.Instance["WithdrawalPage_05039"].ToString();
        }
    }

    public string IBANNumberCaption
    {
        get
        {
            return LocalizationResourceManager.Instance["WithdrawalPage_05023"].ToString();
        }
    }

    public string BankAddressCaption
    {
        get
        {
            return LocalizationResourceManager.Instance["WithdrawalPage_05046"].ToString();
        }
    }

    #endregion UI Properties

    #region UI Events

    /// <summary>
    /// Raised with the control as sender, so subscribers see which account view was tapped rather
    /// than the inner button.
    /// </summary>
    private void btnEdit_Clicked(object sender, EventArgs e)
    {
        EditButtonClicked.Invoke(this, EventArgs.Empty);
    }

    #endregion UI Events
}
