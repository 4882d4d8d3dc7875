using Newtonsoft.Json;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Apps.Investor.Views;
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Tests.Backend;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Popup;

namespace QuabeTo.Tests.Jobs;

/// <summary>The More tab: contact the company, send a support request, read About us.</summary>
[Collection(BackendCollection.Name)]
public class MoreJobs
{
    [Fact]
    public async Task ContactUsShowsTheCompanysPhoneAndEmailsAndReachesDialerAndComposer()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await OpenMoreRow(app, "SetupPage_01706");
        await app.OnPage<ContactUsPage>();

        var call = await app.Named<SfButton>("btn_CallUs");
        await app.Tap(call);
        await app.Tap(await app.Named<SfButton>("btn_EmailUs"));
        await app.Tap(await app.Named<SfButton>("btn_Support"));

        Assert.Equal("+1 416 555 0101", call.Text);
        Assert.Equal(["+1 416 555 0101"], app.Phone.DialedNumbers);
        Assert.Equal(["info@investor.example.com", "support@investor.example.com"], app.Phone.Emails.Select(m => m.To.Single()));
    }

    [Fact]
    public async Task TheLimitsContactButtonOpensContactUs()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await app.OpenTab<WalletHomePage>("WalletPage");
        await app.Tap(await app.Find<SfButton>(b => b.Text == AppSession.Text("WalletPage_01505").ToUpper()));
        await app.OnPage<SelectPaymentTypeListPage>();
        var list = await app.Named<SfListView>("listViewPaymentTypes");
        var wire = await app.Find<View>(v => v.BindingContext is PaymentTypeModel { Code: "WIRETRANSFER" });
        await app.Do(() => list.TapItem(wire.BindingContext));
        await app.OnPage<WireTransferDepositPage>();
        var limits = await app.Find<TransactionLimitControl>(c => c.BindingContext is TransactionLimitControlViewModel { AreThereLimits: true });
        await app.TapGesture(limits);
        await app.Tap("SetupPage_01706");

        await app.OnPage<ContactUsPage>();
    }

    [Fact]
    public async Task SupportRequestIsSentAndStoredByTheBackend()
    {
        using var app = await OpenSupportRequestAsync();
        await app.Type(await app.Find<Editor>(), "Please call me about my deposit.");
        await app.Tap("SetupPage_01745");

        Assert.Equal(AppSession.Text("SetupPage_01747"), app.LastAlert);
        Assert.False((await app.Named<SfPopup>("contactUsDialog")).IsOpen);
        Assert.Contains($"{app.UserEmail}: Please call me about my deposit.", await SupportRequestsAsync());
    }

    [Fact]
    public async Task SupportRequestTooShortOrNotSentShowsItsError()
    {
        using var app = await OpenSupportRequestAsync();
        var editor = await app.Find<Editor>();
        var input = (SfTextInputLayout)editor.Parent;
        await app.Type(editor, "hi");
        await app.Tap("SetupPage_01745");
        Assert.True(input.HasError);
        Assert.Equal(AppSession.Text("SetupPage_01744"), input.ErrorText);

        // The session ends (the password changed on another device), so the send fails.
        await app.Api.UpdateUserPasswordAsync(new ChangeUserPasswordModel { CurrentPassword = BackendFixture.Password, NewPassword = "Changed#456" });
        await app.Type(editor, "Please call me about my deposit.");
        await app.Tap("SetupPage_01745");

        Assert.False(input.HasError);
        await app.Find<Label>(l => l.Text == AppSession.Text("SetupPage_01746"));
        Assert.Empty(app.Dialogs);
        Assert.DoesNotContain(await SupportRequestsAsync(), r => r.StartsWith(app.UserEmail));
    }

    [Fact]
    public async Task AboutUsShowsTheOfficesAndOpensTheLinksInTheBrowser()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await OpenMoreRow(app, "SetupPage_01729");
        await app.OnPage<AboutUsPage>();
        await app.Find<CorpOfficeViewControl>();
        var offices = (await app.Elements()).OfType<CorpOfficeViewControl>().Select(o => ((Label)o.FindByName("addressLabel")).Text).ToList();
        await app.Tap(await app.Find<SfButton>(b => b.Text == "https://investor.example.com"));
        await app.Tap("SetupPage_01731");
        await app.Tap("SetupPage_01732");

        Assert.Collection(offices, o => Assert.Contains("Toronto", o), o => Assert.Contains("Shenzhen", o), o => Assert.Contains("Budapest", o));
        Assert.Equal(["https://investor.example.com/", "https://investor.example.com/terms?lang=en", "https://investor.example.com/privacy?lang=en"],
            app.Phone.BrowserRequests.Select(u => u.ToString()));
    }

    /// <summary>Logs in, opens Contact us and its support request popup.</summary>
    private static async Task<AppSession> OpenSupportRequestAsync()
    {
        var app = await AppSession.StartLoggedInAsync();
        await OpenMoreRow(app, "SetupPage_01706");
        await app.OnPage<ContactUsPage>();
        await app.Tap(await app.Named<SfButton>("btn_SupportRequest"));
        return app;
    }

    /// <summary>The support requests the backend stored.</summary>
    private static async Task<List<string>> SupportRequestsAsync()
    {
        using var http = BackendFixture.Server();
        return JsonConvert.DeserializeObject<List<string>>(await http.GetStringAsync("test/supportrequests"));
    }

    /// <summary>Opens the More tab and taps the row that shows the key's text.</summary>
    private static async Task OpenMoreRow(AppSession app, string textKey)
    {
        await app.OpenTab<MorePage>("MorePage");
        await app.TapGesture(await app.Find<View>(v => v.GestureRecognizers.Count > 0
            && AppSession.Descendants(v).OfType<Label>().Any(l => l.Text == AppSession.Text(textKey))));
    }
}
