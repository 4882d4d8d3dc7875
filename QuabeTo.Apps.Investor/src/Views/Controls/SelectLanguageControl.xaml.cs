/*
 * Shows a radio group of languages, keeps the checked button in step with a two-way bindable
 * language code matched against each button's ClassId, and restyles the buttons for dark mode. A
 * binding or code that sets SelLanguage re-checks the buttons while IsInitializing is raised, so
 * the StateChanged handler ignores those changes. A user's pick runs the same setter, then raises
 * OnLanguageSelected with the chosen code.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using QuabeTo.Apps.Investor.Resources.Localization;
using Syncfusion.Maui.Buttons;
using System;

namespace QuabeTo.Apps.Investor.Views.Controls;
public partial class SelectLanguageControl : ContentView
{

    public static readonly BindableProperty IsDarkModeProperty = BindableProperty.Create(
        "IsDarkMode",
        typeof(bool),
        typeof(SelectLanguageControl),
        false,
        defaultBindingMode: BindingMode.TwoWay,
        // A binding writes through SetValue and skips the setter, so its change runs the setter too.
        propertyChanged: (bindable, oldValue, newValue) => ((SelectLanguageControl)bindable).IsDarkMode = (bool)newValue);

    public static readonly BindableProperty SelLanguageProperty = BindableProperty.Create(
        "SelLanguage",
        typeof(string),
        typeof(SelectLanguageControl),
        null,
        defaultBindingMode: BindingMode.TwoWay,
        // A binding writes through SetValue and skips the setter, so its change runs the setter too.
        propertyChanged: (bindable, oldValue, newValue) => ((SelectLanguageControl)bindable).SelLanguage = (string)newValue);

    /// <summary>
    /// Starting with an empty delegate keeps the invoke from ever meeting a null list of handlers.
    /// </summary>
    public event EventHandler OnLanguageSelected = delegate { };

    private bool IsInitializing = false;

    public SelectLanguageControl()
    {
        InitializeComponent();
        // Binding only the inner content to this control lets its XAML reach these properties,
        // while the control's own BindingContext stays free for outside bindings.
        Content.BindingContext = this;        
    }

    public bool IsDarkMode
    {
        get => (bool)GetValue(IsDarkModeProperty);
        set
        {
            SetValue(IsDarkModeProperty, value);
            // Every button is restyled, with both style keys looked up in the application
            // resources.
            foreach (SfRadioButton btn in languagesRadioGroup.Children)
            {
                btn.Style = IsDarkMode ? (Style)Application.Current.Resources["SfRadioButtonStyleDarkTheme"] :
                    (Style)Application.Current.Resources["SfRadioButtonStyle"];
            }
        }
    }

    public string SelLanguage
    {
        get => (string)GetValue(SelLanguageProperty);
        set
        {
            SetValue(SelLanguageProperty, value);
            IsInitializing = true;
            // If SelLanguage is "en", only the button whose ClassId is "en" ends checked; a null
            // or unmatched code leaves none checked.
            foreach (SfRadioButton btn in languagesRadioGroup.Children)
            {
                btn.IsChecked = btn.ClassId == SelLanguage;
            }
            IsInitializing = false;
        }
    }

    private void selectLanguageRadioBtn_StateChanged(object sender, StateChangedEventArgs e)
    {
        // Unchecking the previous button also raises StateChanged, so only a button turning
        // checked outside the setter counts as a pick.
        if (IsInitializing == false && (sender as SfRadioButton).IsChecked == true)
        {
            SelLanguage = (sender as SfRadioButton).ClassId;
            OnLanguageSelected?.Invoke(this, new LanguageSelectedEventArgs(SelLanguage));
        }        
    }
}

public class LanguageSelectedEventArgs : EventArgs
{
    public string LangCode { get; set; }
    public LanguageSelectedEventArgs(string langCode)
    {
        LangCode = langCode;        
    }
}
