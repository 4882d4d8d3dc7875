/*
 * Checks the shared helpers every page relies on: the language switch, the web reply check and hex
 * colour parsing. The language test starts the phone host on a new temporary data folder, switches
 * LocalizationResourceManager to Japanese and checks the saved code, the UI culture and the change
 * notification. It also checks that a key still resolves to its English text. The test runs in the
 * "Phone" collection and puts both the language and the process cultures back afterwards, because
 * culture is process-wide state that other tests format against.
 */
using System.ComponentModel;
using System.Globalization;
using System.Net;
using MauiHost;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;

namespace QuabeTo.Tests.App;

/// <summary>The shared pieces every page rests on: the language switch, the reply check, colours.</summary>
[Collection("Phone")]
public class InfrastructureTests
{
    [Fact]
    public void SetLanguageSwitchesCultureSavesCodeAndRefreshesBindings()
    {
        var dataFolder = Path.Combine(Path.GetTempPath(), "quabeto-tests", Guid.NewGuid().ToString("N"));
        // Saves the process-wide default cultures before anything can change them, so the finally
        // block can restore both the defaults and the current thread's cultures.
        var (ui, culture) = (CultureInfo.DefaultThreadCurrentUICulture, CultureInfo.DefaultThreadCurrentCulture);
        using var phone = PhoneHost.Start(dataFolder);
        var raised = new List<string>();
        // A null PropertyName, which by the INotifyPropertyChanged convention means every property
        // changed, is recorded as "*"; Assert.Single only counts the notifications, whatever their
        // names.
        PropertyChangedEventHandler handler = (_, e) => raised.Add(e.PropertyName ?? "*");
        LocalizationResourceManager.Instance.PropertyChanged += handler;
        try
        {
            LocalizationResourceManager.Instance.SetLanguage("ja");

            Assert.Equal("ja", Settings.LangCode);
            Assert.Equal("ja", CultureInfo.CurrentUICulture.Name);
            Assert.Single(raised);
            // Japanese has no texts of its own, so the lookup falls back to the neutral English
            // "Close", as LocalizationTests shows for Hungarian.
            Assert.Equal("Close", LocalizationResourceManager.Instance["General_00110"].ToString());
        }
        finally
        {
            LocalizationResourceManager.Instance.PropertyChanged -= handler;
            // Switching back to "en" comes first; the saved cultures are then written back over
            // whatever SetLanguage set.
            LocalizationResourceManager.Instance.SetLanguage("en");
            (CultureInfo.DefaultThreadCurrentUICulture, CultureInfo.DefaultThreadCurrentCulture) = (ui, culture);
            // The saved defaults are null when they were never set, and the CurrentUICulture and
            // CurrentCulture setters reject null, so the invariant culture is used instead.
            CultureInfo.CurrentUICulture = ui ?? CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = culture ?? CultureInfo.InvariantCulture;
        }
    }

    [Fact]
    public async Task CheckWebAPIResponseIsTrueOnlyForSuccessReplies()
    {
        // Only the 200 reply counts as success; 401, 409 and a missing (null) reply all give
        // false.
        Assert.True(await BaseViewModel.CheckWebAPIResponse(new HttpResponseMessage(HttpStatusCode.OK)));
        Assert.False(await BaseViewModel.CheckWebAPIResponse(new HttpResponseMessage(HttpStatusCode.Unauthorized)));
        Assert.False(await BaseViewModel.CheckWebAPIResponse(new HttpResponseMessage(HttpStatusCode.Conflict)));
        Assert.False(await BaseViewModel.CheckWebAPIResponse(null));
    }

    [Fact]
    public void FromHexReadsSixDigitColoursWithOrWithoutHash()
    {
        // Each hex pair becomes a 0–1 component: 1A = 26, 2B = 43, 3C = 60, recovered by
        // multiplying by 255 and rounding.
        var colour = Utils.FromHex("#1A2B3C");
        Assert.Equal((26, 43, 60), ((int)Math.Round(colour.Red * 255), (int)Math.Round(colour.Green * 255), (int)Math.Round(colour.Blue * 255)));
        Assert.Equal(colour, Utils.FromHex("1A2B3C"));
        // Assert.Throws requires the exact type Exception, so three-digit shorthand must fail with
        // a plain Exception, not a subclass.
        Assert.Throws<Exception>(() => Utils.FromHex("#FFF"));
    }
}
